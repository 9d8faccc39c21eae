/*
 * Yes/no dialog. While an instance lives, it is tracked in _Instance for InUse, and its camera
 * takes UIManager's slot 0; OnDestroy gives that slot back to rayCamera. Callers subscribe to
 * myYesDelegate and myNoDelegate, and the buttons invoke them only when something is subscribed.
 * SetMode shows either the single or the multiple button group.
 */
using UnityEngine;

public class BanDialogView : MonoBehaviour {
    public static BanDialogView _Instance;
    public SpriteText text_Info;
    public Camera uiCamera;
    public GameObject go_Mode_Multiple;
    public GameObject go_Mode_Single;

    public delegate void YesDelegate();
    public delegate void NoDelegate();

    private YesDelegate yesDelegate;
    public event YesDelegate myYesDelegate {
        add {
            yesDelegate += value;
        }
        remove {
            yesDelegate -= value;
        }
    }
    public static bool InUse() {
        return _Instance != null;
    }
    private NoDelegate noDelegate;
    public event NoDelegate myNoDelegate {
        add {
            noDelegate += value;
        }
        remove {
            noDelegate -= value;
        }
    }
    // Use this for initialization
    void Start() {
        // Only for aspect ratios between 1.33 and 1.34, such as 1024×768 (about 1.333), the
        // viewport shrinks to the middle 74% of the height, leaving 13% bands above and below.
        if (Screen.width * 1.0f / Screen.height > 1.33f && Screen.width * 1.0f / Screen.height < 1.34f) {
            uiCamera.rect = new Rect(0, 0.13f, 1, 0.74f);
        }
        // Set in Start, so InUse stays false until Start has run.
        _Instance = this;
        UIManager.instance.ReplaceCamera(0, uiCamera);
    }

    void OnDestroy() {
        _Instance = null;
        UIManager.instance.ReplaceCamera(0, UIManager.instance.rayCamera);
    }

    public void Read(string str) {
        text_Info.Text = str;
    }

    public void SetMode(bool isSingle) {
        if (isSingle) {
            go_Mode_Single.SetActive(true);
            go_Mode_Multiple.SetActive(false);
        }
        else {
            go_Mode_Single.SetActive(false);
            go_Mode_Multiple.SetActive(true);
        }
    }

    public void BtnYes() {
        if (yesDelegate != null) {
            yesDelegate();
        }
    }
    public void BtnNo() {
        if (noDelegate != null) {
            noDelegate();
        }
    }

}
