using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A picture that swaps its texture by name (an icon, a head, a ninja body ...), loaded from
/// Resources/folderName + name. DoAnim(int) shows the picture of that index. Textures loaded
/// with isReuse are kept in one cache shared by every picture, so a list of icons loads each
/// icon once; big one-off pictures pass false and are not kept.
/// </summary>
public class CSReuseablePicture : MonoBehaviour
{
    public string folderName = string.Empty;
    public string curName = string.Empty;

    static Dictionary<string, Texture> dicReuse = new Dictionary<string, Texture>();

    public void DoAnim(int _index)
    {
        DoAnim(_index.ToString(), true);
    }

    public void DoAnim(string _name, bool isReuse = true)
    {
        curName = _name;
        string path = folderName + _name;
        Texture tex = null;
        if (!isReuse || !dicReuse.TryGetValue(path, out tex) || tex == null)
        {
            tex = Resources.Load(path, typeof(Texture2D)) as Texture;
            if (isReuse)
            {
                dicReuse[path] = tex;
            }
        }
        if (renderer != null)
        {
            renderer.material.mainTexture = tex;
            renderer.enabled = true;
        }
    }
}
