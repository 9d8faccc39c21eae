/*
 * Sets up a distance marker. It passes its TrFallPos to the blades and bones it lists, shows
 * iJourney followed by "m", and destroys itself after 8 seconds or as soon as a 0.1 s poll sees
 * the Lobby state.
 */
using UnityEngine;

public class CSEnemy_RoadMark : MonoBehaviour
{
    public Transform[] TrBlade;
    public Transform[] TrBone;
    public Transform TrFallPos;

    public int iJourney;
    public SpriteText STJourney;


    void Start()
    {
        // A TrFallPos found by name is only stored; the loops that hand it to the children run
        // only when it was assigned in advance.
        if (TrFallPos == null)
        {
            TrFallPos = GameObject.Find("LineNotSeenPos").transform;
        }
        else
        {
            for (int i = 0; i < TrBlade.Length; i++)
            {
                // Each listed blade and bone must carry its matching component, or GetComponent
                // returns null here.
                TrBlade[i].GetComponent<CSEnemy_Blade>().TrFallPoint = TrFallPos;
            }
            for (int i = 0; i < TrBone.Length; i++)
            {
                TrBone[i].GetComponent<CSEnemy_RoadBone>().TrFallPoint = TrFallPos;
            }
        }


        STJourney.Text = iJourney.ToString() + "m";

        Destroy(gameObject, 8);

        InvokeRepeating("CheckGameState", 0.1f, 0.1f);
    }


    void Update()
    {

    }



    /// <summary>
    /// Polling every 0.1 s lets the marker leave at once on returning to Lobby, well before its 8 s
    /// timer ends.
    /// </summary>
    void CheckGameState()
    {
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Lobby)
        {
            Destroy(gameObject);
        }
    }
}
