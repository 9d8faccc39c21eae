/*
 * Lazily created singleton holding resource path prefixes for material names, item pictures and
 * Renjie; the private constructor leaves Instance as the way to create it.
 */
using UnityEngine;

public class Restore
{
    public static Restore instance;
    public string materialName = "UI/material/Name/";
    public string materialPicture = "UI/material/Item/";
    public string renjiName = "Renjie/";

    private Restore()
    {
    }

    public static Restore Instance
    {
        get
        {
            if (instance == null)
                instance = new Restore();
            return instance;
        }
    }
}
