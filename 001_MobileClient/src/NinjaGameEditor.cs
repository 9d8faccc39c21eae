/*
 * Game-sequence editor. It parses text of the form "levels@scenes" into pairs of level and scene
 * indexes and can write the pairs back out in the same form. It stores the text under the TestGame
 * key before loading the "Loading" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class NinjaGameEditor : MonoBehaviour {
    /// <summary>
    /// One step of the sequence: a level index and its scene index.
    /// </summary>
    [System.Serializable]
    public class LevelData 
    {
        public int levelIndex;
        public int sceneIndex;

        public LevelData(int _lindex,int sIndex) 
        {
            this.levelIndex = _lindex;
            this.sceneIndex = sIndex;
        }
    
    }
    public List<LevelData> GameData;
    public Button resolve;
    public Button create;
    public Button test;
    public InputField dataString;
    public void Resolve(string  data) 
    {
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        string[] levelinfo = data.Split('@');
        // Text without exactly one '@' is ignored, and the previous list is kept.
        if (levelinfo.Length==2)
        {
            string[] lindex = levelinfo[0].Split(',');
            string[] sindex = levelinfo[1].Split(',');
            GameData = new List<LevelData>();
            // Pairs are matched by position and counted by the level list; for example, "1,2@4,5"
            // gives (1,4) and (2,5).
            for (int i = 0; i < lindex.Length; i++)
            {
                int indexLevel = 0;
                if (!int.TryParse(lindex[i],out indexLevel))
                {
                    // A non-numeric entry stops parsing and leaves only the pairs read so far.
                    return;
                }
                int indexScene = 0;
                if (!int.TryParse(sindex[i], out indexScene))
                {
                    return;
                }
                LevelData date = new LevelData(indexLevel,indexScene);
                GameData.Add(date);
            }
        }
        
    }
    public void CreateData() 
    {
        if (GameData!= null&&GameData.Count>0)
        {
            string endValueLevel = string.Empty;

            string endValueS = string.Empty;
            for (int i = 0; i < GameData.Count; i++)
            {
                
                endValueLevel += GameData[i].levelIndex.ToString();
                endValueS += GameData[i].sceneIndex.ToString();
                // Commas go only between entries, so the pairs above write back as "1,2@4,5".
                if (i<GameData.Count-1)
                {
                    endValueLevel += ",";
                    endValueS += ",";
                }
            }
            dataString.text = endValueLevel + "@" + endValueS;
            
        }


    }
    public void TestGame() 
    {
        // The other two test keys are emptied so only the game sequence is stored.
        PlayerPrefs.SetString("TestScriptEnemy", string.Empty);
        //有数据。                                    
        PlayerPrefs.SetString("TestLevel", string.Empty);
        PlayerPrefs.SetString("TestGame", dataString.text);
        Application.LoadLevel("Loading");
    
    }
    void Start () {
        resolve.onClick.AddListener(() => { Resolve(dataString.text); });
        create.onClick.AddListener(() => { CreateData(); });
        test.onClick.AddListener(() => { TestGame(); });
        
	}
}
