using UnityEngine;

/// <summary>
/// One named effect prefab in EffectManager's pools.
/// </summary>
[System.Serializable]
public class Effect
{
    public string name;
    public Transform effect;
}
