/*
 * Loads a texture from Resources at folderName plus textureName onto this renderer's material and
 * turns the renderer on; Start and OnEnable reload any saved name.
 */
using UnityEngine;
using System.Collections.Generic;

public class BanResourceTexture : MonoBehaviour {
    public string folderName = "Ban/WeaponName/";
    public string textureName;
    public Texture2D texture2D;
    /// <summary>
    /// Shared by all instances; each distinct loaded texture is added once, and
    /// BanAllWeapon.BtnBack unloads and clears them.
    /// </summary>
    public static List<Texture2D> list = new List<Texture2D>();


    public void Start() {
        if (textureName != string.Empty) {
            Load(textureName);
        }
    }
    void OnEnable() {
        if (textureName != string.Empty) {
            Load(textureName);
        }
    }
    public void Load(int id) {
        Load(string.Empty + id);
    }
    public void Load(string textureName) {
        this.textureName = textureName;
        texture2D = Resources.Load(folderName + textureName) as Texture2D;
        renderer.material.mainTexture = texture2D;
        if (!renderer.enabled) {
            renderer.enabled = true;
        }
        if (!list.Contains(texture2D)) {
            list.Add(texture2D);
        }
    }
}
