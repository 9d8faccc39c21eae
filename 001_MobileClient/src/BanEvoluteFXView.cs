/*
 * Shows the result of an evolution. Read loads the target weapon's picture and name and turns its
 * star value into a number of star icons plus an optional "+n" badge. It then starts SetStar,
 * which reveals the stars after f_StarDelayTime. Start pops the button in from zero scale after
 * f_ButtonDelayTime. Like the dialog view, the instance holds UIManager's camera slot 0 until it
 * is destroyed.
 */
using UnityEngine;
using System.Collections;

public class BanEvoluteFXView : MonoBehaviour {
    public static BanEvoluteFXView _Instance;
    public Camera uiCamera;

    public delegate void YesDelegate();
    private YesDelegate yesDelegate;

    public GameObject go_Button;

    public float f_ButtonDelayTime = 0.5f;
    public event YesDelegate myYesDelegate {
        add {
            yesDelegate += value;
        }
        remove {
            yesDelegate -= value;
        }
    }

    public BanResourceTexture texture_Weapon;
    public GameObject go_JinJieChengGong;
    public BanResourceTexture texture_WeaponName;

    public GameObject[] go_Stars;
    public CCNumericSprite number_Add;

    public float f_StarDelayTime;
    public float f_StarGap = 1f;
    public GameObject go_Star;

    public static bool InUse() {
        return _Instance != null;
    }
    void Awake() {
        // Set in Awake, so InUse is already true before Start runs.
        _Instance = this;
    }
    // Use this for initialization
    void Start() {
        if (Screen.width * 1.0f / Screen.height > 1.33f && Screen.width * 1.0f / Screen.height < 1.34f) {
            uiCamera.rect = new Rect(0, 0.13f, 1, 0.74f);
        }
        UIManager.instance.ReplaceCamera(0, uiCamera);
        go_Button.transform.localScale = Vector3.zero;
        MiniItween.ScaleTo(go_Button, Vector3.one, 0.5f, MiniItween.EasingType.EaseOutQuint).f_DelayTime = f_ButtonDelayTime;
    }

    void OnDestroy() {
        _Instance = null;
        UIManager.instance.ReplaceCamera(0, UIManager.instance.rayCamera);
    }
    /// <summary>
    /// Waits, then shows the star group, turns on the first count stars and hides the rest.
    /// </summary>
    public IEnumerator SetStar(int count) {
        yield return new WaitForSeconds(f_StarDelayTime);
        go_Star.SetActive(true);
        for (int i = 0; i < go_Stars.Length; i++) {
            if (i < count) {
                go_Stars[i].SetActive(true);
            }
            else {
                go_Stars[i].SetActive(false);
            }
        }
    }

    public void Read(int targetWeaponID) {
        // The same ID keys the item table, for the pictures, and the weapon table, for the star
        // value.
        MobileClient.Item weapon = BanDataManager.Instance.GetItem(targetWeaponID);

        texture_Weapon.Load(weapon.PictrueID);
        texture_WeaponName.Load(weapon.NamePictrue);
        int star = BanDataManager.Instance.GetWeapon(targetWeaponID).Star;
        // Stars above 4 become fewer icons plus a badge: 5–6 show 4 icons with "+1" or "+2", 7
        // shows 5 icons, and 8–10 show 5 icons with "+1" to "+3"; e.g. star 9 shows 5 icons and
        // "+2". Values above 10 only log a message and keep their star value.
        if (star <= 4) {
            number_Add.gameObject.SetActive(false);
        }
        else if (star <= 6) {
            number_Add.gameObject.SetActive(true);
            number_Add.Text = "+" + (star - 4);
            star = 4;
        }
        else if (star == 7) {
            number_Add.gameObject.SetActive(false);
            star = 5;
        }
        else if (star <= 10) {
            number_Add.gameObject.SetActive(true);
            number_Add.Text = "+" + (star - 7);
            star = 5;
        }
        else {
            Debug.Log("can not come here");
        }
        // Moves the star group left by star − 1 gaps from its current position; e.g. 5 stars with
        // f_StarGap 1 shift it 4 units.
        go_Star.transform.position += (star - 1) * Vector3.left * f_StarGap;
        go_Star.SetActive(false);
        for (int i = 0; i < go_Stars.Length; i++) {
            go_Stars[i].SetActive(false);
        }

        StartCoroutine(SetStar(star));
    }

    public void BtnYes() {
        if (yesDelegate != null) {
            yesDelegate();
        }
    }
}
