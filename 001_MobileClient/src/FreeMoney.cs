/*
 * Level editor for level data strings. LevelEditor parses the input field's text into GroupinLevel
 * entries and can rebuild the text from them. It can load each group's definition into the group
 * editor, or store the text in PlayerPrefs and load the "Loading" scene to test it. The text is a
 * run of "count@id,id,...;" segments, and each count also encodes the group type.
 */
using UnityEngine;
using UnityEngine.UI;
using JsonFx;
using System.Collections.Generic;
using System;

/// <summary>
/// 郡内无线直接写表格数据 
/// </summary>
[System.Serializable]
public class GroupinLevel
{
    public GroupType _type;
    /// <summary>
    /// 普通怪数量
    /// </summary>
    public  int _repeatCount;
    public string[] _allGroups;
    public string[] _allnames;
    public string _useGroup;

    public GroupinLevel( GroupType type, int repeatcont, string[] allGroups, string[] names , string useGroup = "")
    {
        _type = type;
        _repeatCount = repeatcont;
        _allGroups = allGroups;
        _allnames = names;
        _useGroup = useGroup;
    }

    /// <summary>
    /// Serializes as "count@id1,id2;", so count 3 with groups {"5","7"} gives "3@5,7;". With no
    /// groups the result is just "3@", with no closing semicolon.
    /// </summary>
    public string GetValuesToLevel()
    {
       string str= string.Empty;
       
       str += _repeatCount.ToString() + "@";
       if (_allGroups!=null&&_allGroups.Length>0)
       {
           for (int i = 0; i < _allGroups.Length; i++)
           {
               if (i==_allGroups.Length-1)
               {
                   str += (_allGroups[i])+";";
               }
               else
               {
                   str += (_allGroups[i] + ",");
               }
           }
       }
       return str;

    }
}


public class LevelEditor : MonoBehaviour {
   
    public Button resolver;
    public Button build;
    public Button create;
    public Button test;
    public InputField currentData;

    /// <summary>
    /// Rebuilt from scratch by each resolve; CreateLevel and ClickBulit read it.
    /// </summary>
    public List<GroupinLevel> allGroup ;
    public string[] names;
    public CSLevelData date;
    void Start() {
        date = new CSLevelData();
        allGroup = new List<GroupinLevel>();
        names = CSLevelData.Instance.CreateNamesAndIndex();

        //Resolove.
        resolver.onClick.AddListener(() =>{ 
          
            ClickResolver();            
        });
        //bulild.
        build.onClick.AddListener(() => { ClickBulit(); });
        
        //Create.
        create.onClick.AddListener(() =>{ CreateLevel(); });
        ///testt.
        test.onClick.AddListener(() => { ClickTest(); });

    }

    void ClickResolver() {
        // Cleared first, so an empty input leaves no groups at all.
        allGroup.Clear();
        string currentDate = currentData.text;
        if (currentDate != string.Empty)
        {
            LevelResolver(currentDate);
        }
    }
    /// <summary>
    ///  创建关卡数据。
    /// </summary>
    void CreateLevel()
    {
        string currentDate = string.Empty;
        // Joining every group's segment reverses LevelResolver, so "3@5,7;-1@2;" round-trips
        // unchanged. The field is left untouched when there are no groups.
        if (allGroup!=null &&allGroup.Count>0)
        {
            for (int i = 0; i < allGroup.Count; i++)
            {
               string a=  allGroup[i].GetValuesToLevel();
                currentDate += a;
            }
            currentData.text = currentDate;
        }

    }
    /// <summary>
   /// 更新小怪组的所有的怪物数量（在小怪组中）
    /// </summary>
    void ClickBulit() {
        if (allGroup!=null&&allGroup.Count>0)
        {
           for (int i = 0; i < allGroup.Count; i++)
           {
               // Speed-up groups are skipped. Every other group loads the group whose index is in
               // _useGroup, or group 0 when that text is not a number.
               if (allGroup [i]._type!= GroupType.SPEEDUP)
               {
                   int groupNum=0;
                   //解析
                   if (!int.TryParse(allGroup[i]._useGroup,out groupNum))
                   {
                       groupNum = 0;
                       
                   }
                   string algroup=CSLevelData.Instance.GetGroup(groupNum);
                   GroupEditor.Instance.GroupResolver(algroup);
               }
               
                
           }

        }

    }
    void ClickTest() {
        // The enemy-script key is emptied so the test runs from the level text alone.
        PlayerPrefs.SetString("TestScriptEnemy", string.Empty);
        //有数据。                                    
        PlayerPrefs.SetString("TestLevel",currentData.text);
        Application.LoadLevel("Loading");
       
    }
   public void LevelResolver(string leveldata) {
        string[] groups;
        // A trailing ';' leaves an empty last segment, which fails the int parse and is skipped.
        groups=leveldata.Split(';');
        foreach (string g in groups)
        {
            string[] gval=g.Split('@');
            int num; 
            //枚举转化为对应int
            if (int.TryParse(gval[0], out num))
            {
                GroupType _cType = GroupType.NULL;

                // The leading number picks the type: 0, -1, -2 and -3 map to NULL, SPEEDUP, DRIVE
                // and INFINITI. Any other value means REPEAT, and that value is kept as the repeat
                // count.
                switch (num)
                {
                    case 0:
                        _cType = GroupType.NULL;
                        break;
                    case -1:
                        _cType = GroupType.SPEEDUP;
                      
                        break;
                    case -2:
                        _cType = GroupType.DRIVE;
                     
                        break;
                    case -3:
                        _cType = GroupType.INFINITI;
                       
                        break;
                    default:
                        _cType = GroupType.REPEAT;
                        
                        break;

                }
                //判断小怪组信息是否存在。
                if (gval.Length>1)
                {
                    string[] infos = gval[1].Split(',');
                    string[] infoNames = null;
                    if (_cType!= GroupType.SPEEDUP)
                    {
                        //小怪等级信息
                        int[] intval = new int[infos.Length];
                        infoNames = new string[infos.Length];
                        for (int i = 0; i < intval.Length; i++)
                        {
                            // Entries that are not numbers get index 0 and no name; numeric
                            // entries are looked up in names by that index.
                            if (!int.TryParse(infos[i], out intval[i]))
                            {
                                intval[i] = 0;
                                
                            }
                            else
                            {
                                infoNames[i] = names[intval[i]];
                            }

                        }

                    }
                   // The first listed entry becomes the group in use. For example, "3@5,7" gives a
                   // REPEAT group with count 3, ids {"5","7"}, names names[5] and names[7], and
                   // _useGroup "5". For SPEEDUP the names array stays null.
                   GroupinLevel newGroup = new GroupinLevel(_cType, num,infos, infoNames, infos[0]);
                   
                    allGroup.Add(newGroup);
                    

                }            

            }
               

        }

    }
}
