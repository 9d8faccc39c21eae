using UnityEngine;

/// <summary>
/// Data shared by every label: the material of the dynamic font, which DynamicFontDirector puts on
/// each label it looks after.
/// </summary>
public static class ShareData
{
    public static Material DynamicMaterialData;
}
