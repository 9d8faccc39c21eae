using UnityEngine;
using JsonFx.Json;

[System.Serializable]
public partial class CSLevelData
{
    /// <summary>
    /// Single shared instance; static fields are skipped by Unity serialization.
    /// </summary>
    private static CSLevelData _instance;

    /// <summary>
    /// The level data the game ships, Resources/LevelData.txt.
    /// </summary>
    const string strDataPath = "LevelData";

    // Game strings per mode: "level ids@scene pairs", e.g. "0,1,2@0,0,1,0".
    public string[] NormalGames = new string[0];
    public string[] SpeedGames = new string[0];
    public string[] PurgatoryGames = new string[0];
    public string[] RealPvpGames = new string[0];
    // Tutorial rows: "name,jade,fame,scene,ninja,sword@level ids".
    public string[] TutorialGames = new string[0];
    // Level scripts by id: "count@group,group;" segments (count -1 speed, -2 horn, -4 marker).
    public string[] Levels = new string[0];
    // Enemy groups by id: "name@TYPE,offset,params;...?gap".
    public string[] Groups = new string[0];

    /// <summary>
    /// Created once when the global data starts (InitAllMembers); the data is read then.
    /// </summary>
    public CSLevelData()
    {
        LoadData();
        _instance = this;
    }

    public static CSLevelData Instance
    {
        get
        {
            if (_instance == null)
            {
                new CSLevelData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The file holds sections headed "[Name]"; every other non-empty line is the next entry of
    /// its section, numbered from 0, and lines starting with '#' are notes. A missing file leaves
    /// every list empty.
    /// </summary>
    private void LoadData()
    {
        TextAsset textAsset = Resources.Load<TextAsset>(strDataPath);
        if (textAsset == null)
        {
            Debug.LogError("level data " + strDataPath + " not found");
            return;
        }
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> sections =
            new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
        System.Collections.Generic.List<string> current = null;
        string[] lines = System.Text.Encoding.UTF8.GetString(textAsset.bytes).Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim().TrimStart('\uFEFF');
            if (line.Length == 0 || line[0] == '#') continue;
            if (line[0] == '[' && line[line.Length - 1] == ']')
            {
                string name = line.Substring(1, line.Length - 2).Trim();
                if (!sections.TryGetValue(name, out current))
                {
                    current = new System.Collections.Generic.List<string>();
                    sections[name] = current;
                }
                continue;
            }
            if (current != null) current.Add(line);
        }
        NormalGames = Section(sections, "NormalGame");
        SpeedGames = Section(sections, "SpeedGame");
        PurgatoryGames = Section(sections, "PurgatoryGame");
        RealPvpGames = Section(sections, "RealPvpGame");
        TutorialGames = Section(sections, "TutorialGame");
        Levels = Section(sections, "Level");
        Groups = Section(sections, "Group");
    }

    private static string[] Section(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> sections, string name)
    {
        System.Collections.Generic.List<string> list;
        return sections.TryGetValue(name, out list) ? list.ToArray() : new string[0];
    }

    /// <summary>
    /// An id outside the list gives an empty string, which the callers read as nothing to play.
    /// </summary>
    private static string Get(string[] list, int id)
    {
        return (id >= 0 && id < list.Length) ? list[id] : string.Empty;
    }

    public int NormalGameCount { get { return NormalGames.Length; } }

    public int SpeedGameCount { get { return SpeedGames.Length; } }

    public int TutorialGameCount { get { return TutorialGames.Length; } }

    public string GetNormalGame(int id) { return Get(NormalGames, id); }

    public string GetSpeedGame(int id) { return Get(SpeedGames, id); }

    public string GetPurgatoryGame(int id) { return Get(PurgatoryGames, id); }

    /// <summary>
    /// Both players of a live duel get the room's level number; it picks a game round the list,
    /// so any number plays.
    /// </summary>
    public string GetRealPvpGame(int id)
    {
        if (RealPvpGames.Length == 0) return string.Empty;
        return RealPvpGames[Mathf.Abs(id) % RealPvpGames.Length];
    }

    public string GetTutorialGame(int id) { return Get(TutorialGames, id); }

    public string GetLevel(int id) { return Get(Levels, id); }

    public string GetGroup(int id) { return Get(Groups, id); }

    /// <summary>
    /// The name of every group (the part before '@'), indexed by group id, for the level editor.
    /// </summary>
    public string[] CreateNamesAndIndex()
    {
        string[] names = new string[Groups.Length];
        for (int i = 0; i < Groups.Length; i++)
        {
            int at = Groups[i].IndexOf('@');
            names[i] = at >= 0 ? Groups[i].Substring(0, at) : Groups[i];
        }
        return names;
    }
}
