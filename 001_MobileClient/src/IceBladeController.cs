/*
 * Spawns ice blades in mirrored pairs on a repeating timer and removes them when the skill ends.
 * Start spawns the first pair and schedules this controller's destruction. ShowIceBlade then
 * re-invokes itself every InvokeTime seconds, spending two from IceBladeNum per pair and moving
 * the spawn point closer by shrinking DistanceGrow. Every blade is recorded in ListIceBlade so
 * OnDestroy can remove any still alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceBladeController : MonoBehaviour 
{
    public GameObject ObjIceBlade;
    private GameObject TheIceBlade;

    public int BladeMaxHeight = 0;
    public int BladeMinHetght = 0;

    public int IceBladeNum = 0;
    public float InvokeTime;
    public float SkillTime;
    public Transform TrNinja;
    private int PicIndex = 0;

    public float DistanceGrow;
    public float IceBladeGap;
    public Transform TrFallPoint;
    List<GameObject> ListIceBlade = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        ShowIceBlade();
        // The extra 10 seconds let the last blades finish before OnDestroy removes whatever
        // remains in ListIceBlade.
        Destroy(this.gameObject, SkillTime + 10f);
    }


    void ShowIceBlade()
    {
        // Zero still spawns a pair, so IceBladeNum 4 gives pairs at 4, 2 and 0, then stops at -2.
        if (IceBladeNum >= 0)
        {

            TheIceBlade = (GameObject) Instantiate(ObjIceBlade);
            TheIceBlade.transform.position = new Vector3(CSNinja.singleNinja.csEnemy.TrFixTarget.transform.position.x - DistanceGrow, -53f, 0f);
            TheIceBlade.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
            TheIceBlade.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(-30f, 30f));
            // The int overload of Random.Range excludes the maximum, so BladeMaxHeight itself is
            // never chosen.
            TheIceBlade.GetComponent<CSIceBlade>().Height = Random.Range(BladeMinHetght, BladeMaxHeight);
            ListIceBlade.Add(TheIceBlade);


            TheIceBlade = (GameObject)Instantiate(ObjIceBlade);
            TheIceBlade.transform.position = new Vector3(CSNinja.singleNinja.csEnemy.TrFixTarget.transform.position.x - DistanceGrow, -53f, 0f);
            TheIceBlade.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
            // The range 150 to 210 is the first blade's range turned by 180 degrees, so this blade
            // points the opposite way.
            TheIceBlade.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(150f, 210f));
            TheIceBlade.GetComponent<CSIceBlade>().Height = Random.Range(BladeMinHetght, BladeMaxHeight);
            ListIceBlade.Add(TheIceBlade);
          

            // The spawn offset moves 5 closer per pair and settles at 100, for example 112, 107,
            // 102, then 100.
            if (DistanceGrow > 105f)
            {
                DistanceGrow -= 5;
            }
            else if(DistanceGrow>100f&&DistanceGrow<105f)
            {
                DistanceGrow = 100f;
            }

            IceBladeNum -= 2;
            Invoke("ShowIceBlade", InvokeTime);
        }
    }

    void OnDestroy()
    {
        foreach (GameObject go in ListIceBlade)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
    }
}
