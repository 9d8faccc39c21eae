using UnityEngine;

/// <summary>
/// The separate face of the skins that have one (DaSheng, YaoJi), shown over the head. Its frames
/// follow the head's: 0 normal, 1 happy, 2 dying, 3 howling; YaoJi also smiles (iSmileFrame).
/// </summary>
public class NinjaFace : MonoBehaviour
{
    public int iSmileFrame = 4;

    PackedSprite psFace;

    void Awake()
    {
        psFace = GetComponent<PackedSprite>();
    }

    public void ShowFace(int _idx = 0)
    {
        if (psFace != null)
        {
            psFace.DoAnim(_idx);
        }
    }

    public void YaojiSmile()
    {
        ShowFace(iSmileFrame);
    }
}
