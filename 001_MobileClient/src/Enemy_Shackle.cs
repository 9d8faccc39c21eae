/*
 * Enemy that swings back and forth while scrolling past the camera. InitData parses its settings
 * from a string list, and InitPrefab, run from Start, applies them to position, scale, swing speed
 * and which shackle model is shown. Update then rotates and moves it each frame until it falls
 * behind the camera or the game ends.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class Enemy_Shackle : EnemyBase
{
    public int freq = 1;
    public int roMax;
    public float height;
    public int length;

    int stype;
    float roSpeed;
    float sinValue;

    public GameObject[] objshackle;
    public Transform TrFallPoint;

    public override void InitData(List<string> data)
    {        
        // Needs at least seven entries and reads indexes 2 to 6; on shorter or null input every
        // field keeps its default, so stype stays 0.
        if (data != null && data.Count>6)       
        {

            if (!float.TryParse(data[2], out height))
            {
                height = 0f;
            }

            if (!int.TryParse(data[3], out length))
            {
                length = 1;
            }

            if (!int.TryParse(data[4], out roMax))
            {
                roMax = 0;
            }
            if (!int.TryParse(data[5], out freq))
            {
                freq = 1;
            }
            if (!int.TryParse(data[6], out stype))
            {
                stype = 1;
            }
            
        }
    }

    public override void InitPrefab()
    {
        myTrans = transform;
        type = EnemyType.Shackle;

        if (freq > 0)
        {
            // freq is the half-swing time in seconds: freq 2 gives roSpeed 0.5, and a zero or
            // negative freq leaves roSpeed at 0, so the shackle never swings.
            roSpeed = 1 / (float)freq;
        }

        myTrans.position = new Vector3(myTrans.position.x, height, myTrans.position.z);

        // Height scale grows with length, e.g. length 3 gives 2.
        myTrans.localScale = new Vector3(1f, (1 + length)*0.5f, 1f);
        objshackle[stype].SetActive(true);
    }

    void Start()
    {
        InitPrefab();
        PublicHolder.Instance.GlobalData.AllEnemys.Add(gameObject);
    }

    void Update()
    {
        sinValue += roSpeed * Time.deltaTime;
        myTrans.localEulerAngles = new Vector3(0, 0, roMax * Mathf.Sin(sinValue * Mathf.PI));

        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
        {
            if (TrFallPoint != null)
            {
                if (myTrans.position.x > TrFallPoint.position.x)
                {
                    // Net speed is 100 minus the product of the two move rates, so a product above
                    // 100 moves it left; at or left of the fall point it also drops at 100.
                    myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100 - (PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate));
                }
                else
                {
                    myTrans.position += new Vector3((100 - (PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate)) * CSNinja.adjustDeltaTime,-100 * CSNinja.adjustDeltaTime, 0);
                }
            }

            if (myTrans.position.x < Camera.mainCamera.transform.position.x - 400)
            {
                RemoveFromList();
            }
        }

        if (PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver)
        {
            RemoveFromList();
        }
    }
}
