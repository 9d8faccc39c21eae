using UnityEngine;

/// <summary>
/// The "not enough" dialog: shows a description, for pieces as "have/cost" beside the piece
/// icon (a ninja or mount piece, or a sword piece), and closes on its button.
/// </summary>
public class CSDialog : MonoBehaviour
{
    public SpriteText STDescription;
    public Transform TrPiece;
    public CSReuseablePicture PSPiece;
    public CSReuseablePicture PSSwordPiece;

    public void ShowNotEnoughLv(string discription, bool isPiece, int pieceIndex, bool isSword)
    {
        if (STDescription != null)
        {
            STDescription.Text = discription;
        }
        if (TrPiece != null)
        {
            TrPiece.localScale = isPiece ? Vector3.one : Vector3.zero;
        }
        if (!isPiece)
        {
            return;
        }
        if (PSPiece != null)
        {
            PSPiece.gameObject.SetActive(!isSword);
            if (!isSword)
            {
                PSPiece.DoAnim(pieceIndex);
            }
        }
        if (PSSwordPiece != null)
        {
            PSSwordPiece.gameObject.SetActive(isSword);
            if (isSword)
            {
                PSSwordPiece.DoAnim(pieceIndex);
            }
        }
    }

    void ClickCloseBtn()
    {
        Destroy(gameObject);
    }
}
