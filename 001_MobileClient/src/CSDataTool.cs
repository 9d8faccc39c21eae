using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Local flags in PlayerPrefs, under their plain names (other code reads some of them straight
/// from PlayerPrefs). A value written with isCheck also gets a check code made with this tool's
/// key, and reading it with isCheck gives the default instead when the stored value does not
/// match its code (edited by hand). The last one made is Instance.
/// </summary>
public class CSDataTool
{
    public static CSDataTool Instance;

    string mKey;

    public CSDataTool(string _key)
    {
        mKey = _key;
        Instance = this;
    }

    string CheckCode(string _name, string _value)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(mKey + "|" + _name + "|" + _value));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public string GetString(string _name, string _default, bool isCheck = false)
    {
        if (!PlayerPrefs.HasKey(_name))
        {
            return _default;
        }
        string value = PlayerPrefs.GetString(_name, _default);
        if (isCheck && PlayerPrefs.GetString(_name + "_check", string.Empty) != CheckCode(_name, value))
        {
            return _default;
        }
        return value;
    }

    public void SetString(string _name, string _value, bool isCheck = false)
    {
        PlayerPrefs.SetString(_name, _value);
        if (isCheck)
        {
            PlayerPrefs.SetString(_name + "_check", CheckCode(_name, _value));
        }
        PlayerPrefs.Save();
    }

    public void SetInt(string _name, int _value, bool isCheck = false)
    {
        PlayerPrefs.SetInt(_name, _value);
        if (isCheck)
        {
            PlayerPrefs.SetString(_name + "_check", CheckCode(_name, _value.ToString()));
        }
        PlayerPrefs.Save();
    }
}
