using UnityEngine;

/// <summary>
/// Finds the player's province, city and district for the ninja-wars domain. The device's
/// location plugin is asked and answers by calling OnGetLocation on this object with
/// "province|city|district"; located turns true then. Without a plugin (no device) nothing
/// answers and located stays false. The last place found is kept, and GetLocation(true) uses it
/// when there is one.
/// </summary>
public class CSLocationService : MonoBehaviour
{
    static CSLocationService mSingleLocation;

    public bool located;
    public string Province = string.Empty;
    public string City = string.Empty;
    public string District = string.Empty;

    bool isLocating;

    public static CSLocationService singleLocation
    {
        get
        {
            if (mSingleLocation == null)
            {
                GameObject obj = new GameObject("CSLocationService");
                DontDestroyOnLoad(obj);
                mSingleLocation = obj.AddComponent<CSLocationService>();
            }
            return mSingleLocation;
        }
    }

    void Awake()
    {
        mSingleLocation = this;
    }

    public void GetLocation(bool isUseLast)
    {
        if (isUseLast && PlayerPrefs.HasKey("LocationProvince"))
        {
            SetLocation(PlayerPrefs.GetString("LocationProvince"), PlayerPrefs.GetString("LocationCity"), PlayerPrefs.GetString("LocationDistrict"));
            return;
        }
        AndroidJavaObject plugin = PublishChannelHandler.Singleton != null ? PublishChannelHandler.Singleton.AnrdoidPlguinInstance : null;
        if (plugin == null)
        {
            PublicHolder.Instance.GlobalData.Logger("no location service on this device", false);
            return;
        }
        isLocating = true;
        plugin.Call("DoGetLocation", gameObject.name);
    }

    public void StopGetLocation()
    {
        if (!isLocating)
        {
            return;
        }
        isLocating = false;
        AndroidJavaObject plugin = PublishChannelHandler.Singleton != null ? PublishChannelHandler.Singleton.AnrdoidPlguinInstance : null;
        if (plugin != null)
        {
            plugin.Call("DoStopLocation");
        }
    }

    /// <summary>
    /// The plugin's answer: "province|city|district". An answer after StopGetLocation is dropped.
    /// </summary>
    void OnGetLocation(string _place)
    {
        if (!isLocating || string.IsNullOrEmpty(_place))
        {
            return;
        }
        isLocating = false;
        string[] parts = _place.Split('|');
        if (parts.Length < 3)
        {
            return;
        }
        PlayerPrefs.SetString("LocationProvince", parts[0]);
        PlayerPrefs.SetString("LocationCity", parts[1]);
        PlayerPrefs.SetString("LocationDistrict", parts[2]);
        SetLocation(parts[0], parts[1], parts[2]);
    }

    void SetLocation(string _province, string _city, string _district)
    {
        Province = _province;
        City = _city;
        District = _district;
        located = true;
    }
}
