/*
 * Shows a progress bar for the distance left before the background changes. StartCountDown loads
 * the pictures, records the starting distance and slides the panel in. When that tween completes,
 * BeginCountDown lets Update advance the bar while the game is running and the ninja is not dying.
 * At full progress it changes the background, plays the animations, then slides out and destroys
 * itself.
 */
using UnityEngine;
using ClientProvider;

public class CSChangeBGCD : MonoBehaviour {

    public LoadSprite name;//load dragon picture into the change BG CD
    public LoadSprite background;//load dragon background picture into the change BG CD
    public Transform TrProgress;

    public Animation parent;
    public Animation bg;
    public float flFixDis;
    float fCurRate;
    public float fDistance;
    public bool isCountDown;

    public float flStartX;
    public float flDis;

    public Transform TrHornAnim;


    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
            return;
        //ready for changing BG
        if (isCountDown && PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming && !CSNinja.singleNinja.isDying)
        {
            // The fraction is the distance travelled since StartCountDown over the target; with a
            // start of 100, a target of 50 and the ninja at 125, it is 0.5.
            fCurRate = (CSNinja.singleNinja.flDistance - flFixDis) / fDistance;

            if (fCurRate >= 1f)
            {
                // Clamping to 1 and clearing isCountDown makes ChangeBG fire only once.
                fCurRate = 1f;
                isCountDown = false;
                CSNinja.singleNinja.ChangeBG();

                parent.Play();
                bg.Play();
                TrHornAnim.animation.Play();
                Invoke("HideChangeBGCountDown", 1.5f);
            }
            // The texture offset falls from 1 toward 0 as the bar fills, while x moves from
            // flStartX by flDis times the fraction.
            TrProgress.renderer.material.mainTextureOffset = new Vector2(1f - fCurRate, 0);
            TrProgress.localPosition = new Vector3(flStartX + flDis * fCurRate, TrProgress.localPosition.y, TrProgress.localPosition.z);
        }
    }

    public void StartCountDown(float distance,int _idragon)
    {
        string curDragonRive = _idragon.ToString();
        // The dragon list is indexed at _idragon + 1; an evolved dragon gets the "_1" name
        // picture, while the background always uses the plain id.
        if (PublicHolder.Instance.GlobalData.DragonList[_idragon + 1].isEvolve)
        {
            curDragonRive += "_1";
        }
        name.ShowPic(curDragonRive);
        background.ShowPic(_idragon.ToString());
        flFixDis = CSNinja.singleNinja.flDistance;
        fDistance = distance;
        TrProgress.localPosition = new Vector3(flStartX, TrProgress.localPosition.y, TrProgress.localPosition.z);

        iTween.MoveTo(gameObject, iTween.Hash("y", 98f, 
                                                "time", 0.5f,
                                                "islocal", true,
                                                "easetype", iTween.EaseType.easeOutBack,
                                                "oncomplete", "BeginCountDown",
                                                "oncompletetarget", gameObject));
        // An offset of 1 shows an empty bar, which matches a fraction of 0.
        TrProgress.renderer.material.mainTextureOffset = new Vector2(1f, 0f);

        if (CSNinja.singleNinja.csFollowDragon != null)
            CSNinja.singleNinja.csFollowDragon.EndFollowing();
    }

    void BeginCountDown()
    {
        isCountDown = true;
    }

    public void HideChangeBGCountDown()
    {
        // The string callbacks in these tweens and in Invoke must match the method names in this
        // class.
        iTween.MoveTo(gameObject,iTween.Hash("y",160,
                                                "time", 0.5f,
                                                "islocal", true,
                                                "oncomplete", "DestroySelf",
                                                "oncompletetarget", gameObject));
    }
    void DestroySelf()
    {
        Destroy(gameObject);
    }

   

}
