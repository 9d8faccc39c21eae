using UnityEngine;

/// <summary>
/// A foot-smoke puff that is used again: it plays, and after flLifeTime hides itself and goes back
/// into CSNinja's queue of free puffs for the next step.
/// </summary>
public class CSResueableFootSmoke : MonoBehaviour
{
    public float flLifeTime = 0.5f;

    void Start()
    {
        PlayFootSmoke();
    }

    public void PlayFootSmoke()
    {
        gameObject.SetActive(true);
        CancelInvoke("BackToQueue");
        Invoke("BackToQueue", flLifeTime);
    }

    void BackToQueue()
    {
        gameObject.SetActive(false);
        if (CSNinja.qSmokeFoot != null && !CSNinja.qSmokeFoot.Contains(gameObject))
        {
            CSNinja.qSmokeFoot.Enqueue(gameObject);
        }
    }
}
