using UnityEngine;

/// <summary>
/// The short notice that pops up over every screen ("received ...", "not enough ...") and hides
/// itself after the given time. One lives in the game scene; Instance is set in Awake.
/// </summary>
public class CSReceiveRewardDialog : MonoBehaviour
{
    public static CSReceiveRewardDialog Instance;

    public Transform TrBoard;
    public SpriteText STWords;

    void Awake()
    {
        Instance = this;
        if (TrBoard == null)
        {
            TrBoard = transform;
        }
        // With nothing wired in the editor the label is made here, so the words can still be shown.
        if (STWords == null)
        {
            STWords = TrBoard.GetComponentInChildren<SpriteText>();
        }
        if (STWords == null)
        {
            GameObject objWords = new GameObject("STWords");
            objWords.transform.parent = TrBoard;
            objWords.transform.localPosition = Vector3.zero;
            STWords = objWords.AddComponent<SpriteText>();
        }
        HideReceivedWord();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Shows _words for _time seconds. A new call replaces the words still shown and starts the
    /// time again.
    /// </summary>
    public void ShowReceivedWord(string _words, float _time)
    {
        CancelInvoke("HideReceivedWord");
        STWords.Text = _words;
        STWords.gameObject.SetActive(true);
        TrBoard.localScale = Vector3.one;
        Invoke("HideReceivedWord", _time);
    }

    void HideReceivedWord()
    {
        STWords.Text = string.Empty;
        STWords.gameObject.SetActive(false);
        if (TrBoard != transform)
        {
            TrBoard.localScale = Vector3.zero;
        }
    }
}
