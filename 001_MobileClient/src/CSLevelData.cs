using UnityEngine;
using JsonFx.Json;

[System.Serializable]
public partial class CSLevelData
{
    /// <summary>
    /// Single shared instance; static fields are skipped by Unity serialization.
    /// </summary>
    private static CSLevelData _instance;
}
