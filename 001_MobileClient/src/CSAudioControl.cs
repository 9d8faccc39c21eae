using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's sound board. Each sound is an AudioSource on a child named after its clip, made the
/// first time it is played. Sound effects play only while sound is on in the settings and music
/// only while music is on. Au_Main is the menu music, Au_BG the in-run music.
/// </summary>
public class CSAudioControl : MonoBehaviour
{
    public static CSAudioControl singleAudio;

    public AudioSource Au_Main;
    public AudioSource Au_BG;

    // Volume of every sound effect; lowered while the ninja rides the cloud.
    float flGameVolume = 1f;

    Dictionary<string, AudioSource> dicSounds = new Dictionary<string, AudioSource>();

    void Awake()
    {
        singleAudio = this;
        if (Au_Main == null)
        {
            Au_Main = GetSource("Au_Main");
        }
        if (Au_BG == null)
        {
            Au_BG = GetSource("Au_BG");
        }
        Au_Main.loop = true;
        Au_BG.loop = true;
    }

    void OnDestroy()
    {
        if (singleAudio == this)
        {
            singleAudio = null;
        }
    }

    /// <summary>
    /// The source for one clip name, made on first use as a child of this object.
    /// </summary>
    AudioSource GetSource(string clipName)
    {
        AudioSource source;
        if (dicSounds.TryGetValue(clipName, out source) && source != null)
        {
            return source;
        }
        GameObject obj = new GameObject(clipName);
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        source = obj.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = Resources.Load("Audio/" + clipName, typeof(AudioClip)) as AudioClip;
        dicSounds[clipName] = source;
        return source;
    }

    bool isSoundOn
    {
        get { return PublicHolder.Instance == null || PublicHolder.Instance.GlobalData == null || PublicHolder.Instance.GlobalData.isSoundEffect; }
    }

    bool isMusicOn
    {
        get { return PublicHolder.Instance == null || PublicHolder.Instance.GlobalData == null || PublicHolder.Instance.GlobalData.isMusicOn; }
    }

    /// <summary>
    /// Plays one sound effect from the start, at the game volume and normal pitch.
    /// </summary>
    void PlaySound(string clipName, float pitch = 1f)
    {
        if (!isSoundOn)
        {
            return;
        }
        AudioSource source = GetSource(clipName);
        source.volume = flGameVolume;
        source.pitch = pitch;
        source.Play();
    }

    void StopSound(string clipName)
    {
        AudioSource source;
        if (dicSounds.TryGetValue(clipName, out source) && source != null)
        {
            source.Stop();
        }
    }

    #region Music
    /// <summary>
    /// Menu music; the in-run music stops.
    /// </summary>
    public void PlayMenuMusic()
    {
        Au_BG.Stop();
        if (!isMusicOn)
        {
            return;
        }
        if (!Au_Main.isPlaying)
        {
            Au_Main.Play();
        }
    }

    public void StopMenuMusic()
    {
        Au_Main.Stop();
    }

    /// <summary>
    /// In-run music from the start; the menu music stops.
    /// </summary>
    public void PlayBGMusic()
    {
        Au_Main.Stop();
        StopSound("BGOver");
        if (!isMusicOn)
        {
            return;
        }
        Au_BG.volume = 1f;
        Au_BG.Play();
    }

    /// <summary>
    /// true stops the in-run music; false pauses it so that PlayBGWhenContinue goes on from there.
    /// </summary>
    public void StopBGMusic(bool isStop)
    {
        if (isStop)
        {
            Au_BG.Stop();
        }
        else
        {
            Au_BG.Pause();
        }
    }

    /// <summary>
    /// Goes on with the paused in-run music after a pause or a continue.
    /// </summary>
    public void PlayBGWhenContinue()
    {
        if (!isMusicOn)
        {
            return;
        }
        Au_BG.UnPause();
        if (!Au_BG.isPlaying)
        {
            Au_BG.Play();
        }
    }

    /// <summary>
    /// The game-over tune; the in-run music stops.
    /// </summary>
    public void PlayBGOver()
    {
        Au_BG.Stop();
        if (!isMusicOn)
        {
            return;
        }
        GetSource("BGOver").Play();
    }

    /// <summary>
    /// Sets the music and effect volume to _volume (0..1), e.g. 0.5 while on the cloud.
    /// </summary>
    public void ReduceGameAudio(float _volume)
    {
        flGameVolume = Mathf.Clamp01(_volume);
        Au_BG.volume = flGameVolume;
    }

    /// <summary>
    /// Brings the music and effect volume back up to _volume (0..1).
    /// </summary>
    public void IncreaseGameAudio(float _volume)
    {
        flGameVolume = Mathf.Clamp01(_volume);
        Au_BG.volume = flGameVolume;
    }
    #endregion

    #region Sound effects
    public void PlayAu_1jump()
    {
        PlaySound("Au_1jump");
    }

    public void PlayAu_2jump()
    {
        PlaySound("Au_2jump");
    }

    public void PlayAu_Applause()
    {
        PlaySound("Au_Applause");
    }

    public void PlayAu_BlackDragonSound()
    {
        PlaySound("Au_BlackDragonSound");
    }

    public void PlayAu_BloodHit()
    {
        PlaySound("Au_BloodHit");
    }

    public void PlayAu_BloodStab()
    {
        PlaySound("Au_BloodStab");
    }

    public void PlayAu_BombExp()
    {
        PlaySound("Au_BombExp");
    }

    public void PlayAu_Bonus()
    {
        PlaySound("Au_Bonus");
    }

    public void PlayAu_BoxShow()
    {
        PlaySound("Au_BoxShow");
    }

    public void PlayAu_ChangeWeapon()
    {
        PlaySound("Au_ChangeWeapon");
    }

    public void PlayAu_ClearScreen()
    {
        PlaySound("Au_ClearScreen");
    }

    public void PlayAu_ClockCick()
    {
        PlaySound("Au_ClockCick");
    }

    public void PlayAu_Cloud_passByWind()
    {
        PlaySound("Au_Cloud_passByWind");
    }

    public void PlayAu_ContinueGame()
    {
        PlaySound("Au_ContinueGame");
    }

    public void PlayAu_CuteDragonSound()
    {
        PlaySound("Au_CuteDragonSound");
    }

    public void PlayAu_EnBamGrow()
    {
        PlaySound("Au_EnBamGrow");
    }

    public void PlayAu_FireGet()
    {
        PlaySound("Au_FireGet");
    }

    public void PlayAu_GreenDragonSound()
    {
        PlaySound("Au_GreenDragonSound");
    }

    public void PlayAu_Horn()
    {
        PlaySound("Au_Horn");
    }

    public void PlayAu_MeetBone()
    {
        PlaySound("Au_MeetBone");
    }

    public void PlayAu_NewTitleFinish()
    {
        PlaySound("Au_NewTitleFinish");
    }

    public void PlayAu_NinjaGetSkillball()
    {
        PlaySound("Au_NinjaGetSkillball");
    }

    public void PlayAu_NinjaKillFriend()
    {
        PlaySound("Au_NinjaKillFriend");
    }

    public void PlayAu_NinjaUseToiletPaper()
    {
        PlaySound("Au_NinjaUseToiletPaper");
    }

    public void PlayAu_PerformReward()
    {
        PlaySound("Au_PerformReward");
    }

    public void PlayAu_PhenixSound()
    {
        PlaySound("Au_PhenixSound");
    }

    public void PlayAu_ResultGetScore()
    {
        PlaySound("Au_ResultGetScore");
    }

    public void PlayAu_Rotate0()
    {
        PlaySound("Au_Rotate0");
    }

    public void PlayAu_Rotate180()
    {
        PlaySound("Au_Rotate180");
    }

    public void PlayAu_RotateSky()
    {
        PlaySound("Au_RotateSky");
    }

    public void PlayAu_ShowSword()
    {
        PlaySound("Au_ShowSword");
    }

    public void PlayAu_Shutter()
    {
        PlaySound("Au_Shutter");
    }

    public void PlayAu_SkillGetDoubleDragon()
    {
        PlaySound("Au_SkillGetDoubleDragon");
    }

    public void PlayAu_SkillReady()
    {
        PlaySound("Au_SkillReady");
    }

    public void PlayAu_SkillShowSkillName()
    {
        PlaySound("Au_SkillShowSkillName");
    }

    public void PlayAu_SkillTrigger()
    {
        PlaySound("Au_SkillTrigger");
    }

    public void PlayAu_Spider_Normal()
    {
        PlaySound("Au_Spider_Normal");
    }

    public void PlayAu_Spider_Steel()
    {
        PlaySound("Au_Spider_Steel");
    }

    public void PlayAu_ThuGet()
    {
        PlaySound("Au_ThuGet");
    }

    public void PlayAu_ThuHit()
    {
        PlaySound("Au_ThuHit");
    }

    public void PlayAu_UIChangeRankTab()
    {
        PlaySound("Au_UIChangeRankTab");
    }

    public void PlayAu_UpgradeDragon()
    {
        PlaySound("Au_UpgradeDragon");
    }

    public void PlayAu_UpgradeNinja()
    {
        PlaySound("Au_UpgradeNinja");
    }

    public void PlayAu_UpgradeWep()
    {
        PlaySound("Au_UpgradeWep");
    }

    public void PlayAu_UseCoinJade()
    {
        PlaySound("Au_UseCoinJade");
    }

    public void PlayAu_WindGet()
    {
        PlaySound("Au_WindGet");
    }

    public void PlayAu_ZhenYuan()
    {
        PlaySound("Au_ZhenYuan");
    }

    public void PlayAu_ZhenYuanExp()
    {
        PlaySound("Au_ZhenYuanExp");
    }

    public void PlayAu_land()
    {
        PlaySound("Au_land");
    }

    public void PlayAu_magma_fire()
    {
        PlaySound("Au_magma_fire");
    }

    public void PlayAu_xg_fire()
    {
        PlaySound("Au_xg_fire");
    }

    public void PlayAU_OPFall()
    {
        PlaySound("AU_OPFall");
    }

    public void PlayAU_OPJump()
    {
        PlaySound("AU_OPJump");
    }

    public void PlayAU_Selected()
    {
        PlaySound("AU_Selected");
    }

    public void PlayAU_SpeedUp()
    {
        PlaySound("AU_SpeedUp");
    }

    public void PlayBatAppear()
    {
        PlaySound("BatAppear");
    }

    public void PlayBatRush()
    {
        PlaySound("BatRush");
    }

    public void PlayCat()
    {
        PlaySound("Cat");
    }

    public void PlayCrowAppear()
    {
        PlaySound("CrowAppear");
    }

    public void PlayCrowRush()
    {
        PlaySound("CrowRush");
    }

    public void PlayDart()
    {
        PlaySound("Dart");
    }

    public void PlayEnemyDead()
    {
        PlaySound("EnemyDead");
    }

    public void PlayFireHit()
    {
        PlaySound("FireHit");
    }

    public void PlayFireInit()
    {
        PlaySound("FireInit");
    }

    public void PlayFlyBamShot()
    {
        PlaySound("FlyBamShot");
    }

    public void PlayGiftBoxBig()
    {
        PlaySound("GiftBoxBig");
    }

    public void PlayGiftBoxSmall()
    {
        PlaySound("GiftBoxSmall");
    }

    public void PlayGiftEpic()
    {
        PlaySound("GiftEpic");
    }

    public void PlayGiftNormal()
    {
        PlaySound("GiftNormal");
    }

    public void PlayStoneFall()
    {
        PlaySound("StoneFall");
    }

    /// <summary>
    /// Each star of a new title plays the same clip a little higher; the animation passes the pitch.
    /// </summary>
    public void PlayAu_NewTitleStar(float _pitch)
    {
        PlaySound("Au_NewTitleStar", _pitch);
    }

    /// <summary>
    /// true is the normal coin clip, false the one for the low running lines.
    /// </summary>
    public void PlayCoinGet(bool isHigh)
    {
        PlaySound(isHigh ? "CoinGet" : "CoinGetLow");
    }

    public void StopAu_ResultGetScore()
    {
        StopSound("Au_ResultGetScore");
    }
    #endregion
}
