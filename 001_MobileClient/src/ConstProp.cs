/*
 * Holds the shared string keys and integer codes for SDK configuration, login state, order fields
 * and callback names. It also keeps at most one pending purchase receipt per player.
 * IAPPersistData holds these receipts in memory as OrderTag entries keyed by player ID and writes
 * them to PlayerPrefs under one key as hand-built JSON text. DeserializeData rebuilds the map from
 * that text. SaveOneTransaction and RemoveOneTransaction change one entry and then rewrite the
 * whole stored list through SerializeData, which uses ToJsonStr and ToJsonListStr.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Most string constants here are keys whose value equals their own name. The integer constants
/// group into code sets, such as orientation, login state, engine, listener thread and order check
/// status.
/// </summary>
public class ConstProp
{
	public const string SDK_NAME = "SDK_NAME";
	public const string APP_NAME = "APP_NAME";
	public const string APPID = "APPID";
	public const string APP_KEY = "APP_KEY";
	public const string CPID = "CPID";
	public const string SERVER_ID = "SERVER_ID";

	public const string SCR_ORIENTATION = "SCR_ORIENTATION";
	/// <summary>
	/// The orientation codes 1, 2 and 4 are distinct powers of two.
	/// </summary>
	public const int E_SO_PORTRAIT = 1;
	public const int E_SO_LANDSCAPE = 2;
	public const int E_SO_AUTO = 4;

	public const string PAY_CB_URL = "PAY_CB_URL";

	public const string LOGIN_STAT = "LOGIN_STAT";
	/// <summary>
	/// Login state codes run from 0, meaning not logged in, to 2, meaning a game-server
	/// confirmation is still needed.
	/// </summary>
	public const int E_LS_NOT_LOGIN = 0;
	public const int E_LS_LOGIN_OK = 1;
	public const int E_LS_NEED_GS_CONFIRM = 2;

	public const string S_NOT_LOGIN_SESSION = "not_login";
	public const string INVALID_DEVICE_ID = "unknown_device";

	public const float C_MAX_PRICE = 10000.0f;

	public const string ALLOW_CONTINUE_PAY = "ALLOW_CONTINUE_PAY";

	/// <summary>
	/// An empty string marks an invalid uid, while "0" marks a pseudo uid. string.IsNullOrEmpty
	/// catches the first but not the second.
	/// </summary>
	public const string INVALID_UID = "";/*different from H5GamePlatfrom value*/
	public const string PSEUDO_UID = "0";
	/// <summary>
	/// The values of UID and FULL_UID are "UIN" and "FULL_UIN", so lookups must use these exact
	/// strings.
	/// </summary>
	public const string UID = "UIN";
	public const string FULL_UID = "FULL_UIN";
	public const string GAME_UID = "GAME_UID";
	public const string GAME_NAME = "GAME_NAME";
	public const string DEVICE_ID = "DEVICE_ID";
	public const string RSA_PUBLIC = "RSA_PUBLIC";
	public const string RSA_PRIVATE = "RSA_PRIVATE";
	public const string USR_NAME = "USR_NAME";
	public const string SESSION = "SESSION";

	public const string LOGIN_CALLER_THREAD = "LOGIN_CALLER_THREAD";
	public const string LEAVE_SDK_CALLER_THREAD = "LEAVE_SDK_CALLER_THREAD";
	public const string LOGOUT_CALLER_THREAD = "LOGOUT_CALLER_THREAD";
	public const string ORDER_CALLER_THREAD = "ORDER_CALLER_THREAD";
	/// <summary>
	/// These three listener callback codes, 0 to 2, are separate from the *_CALLER_THREAD key names
	/// above.
	/// </summary>
	public const int LISTENER_CB_CALLER = 0;
	public const int LISTENER_CB_UI = 1;
	public const int LISTENER_CB_GL = 2;

	public const string MODE_HAS_LOGOUT = "MODE_HAS_LOGOUT";      //default:false
    public const string MODE_HAS_MANAGER = "MODE_HAS_MANAGER";    //default:false
    public const string MODE_NEED_UNITED_LOGIN = "MODE_NEED_UNITED_LOGIN";//default:false

	public const string GAME_ENGINE = "GAME_ENGINE";
	public const int ENGINE_COCOS   = 0;
	public const int ENGINE_UNITY3D = 1;
	public const int ENGINE_NEOX    = 2;

	/// <summary>
	/// The check status codes run from 0 to 7 through preparing, the SDK check and the game-server
	/// check, and end with a wrong-product code.
	/// </summary>
	public const int S_PREPARING = 0;
	public const int S_SDK_CHECKING = 1;
	public const int S_SDK_CHECK_OK = 2;
	public const int S_SDK_CHECK_ERR = 3;
	public const int S_GS_CHECKING = 4;
	public const int S_GS_CHECK_OK = 5;
	public const int S_GS_CHECK_ERR = 6;
	public const int S_WRONG_PRODUCT_ID = 7;

	/// <summary>
	/// The order field keys are camelCase field names, unlike the upper-case configuration keys.
	/// </summary>
	public const string ORDER_ID = "orderId";
	public const string ORDER_SDK_ID = "sdkOrderId";
	public const string ORDER_PRODUCT_ID = "productId";
	public const string ORDER_PRODUCT_PRICE = "productCurrentPrice";
	public const string ORDER_PRODUCT_COUNT = "productCount";
	public const string ORDER_DESC = "orderDesc";
	public const string ORDER_STATUS = "orderStatus";
	public const string ORDER_ERR_REASON = "orderErrReason";
	public const string ORDER_ETC = "orderEtc";

	public const string CALLBACKTYPE_OnFinishInit = "OnFinishInit";
	public const string CALLBACKTYPE_OnLoginDone = "OnLoginDone";
	/// <summary>
	/// This value starts with a lower-case "o", unlike the other callback names, so comparisons
	/// must match it exactly.
	/// </summary>
	public const string CALLBACKTYPE_OnLogoutDone = "onLogoutDone";
	public const string CALLBACKTYPE_OnLeaveSdk = "OnLeaveSdk";
	public const string CALLBACKTYPE_OnOrderCheck = "OnOrderCheck";
	public const string CALLBACKTYPE_OnContinue = "OnContinue";
	public const string CALLBACKTYPE_OnExitView = "OnExitView";
};



/// <summary>
/// Holds one purchase record: order ID, receipt, price and currency, all as strings. Both the
/// public fields and the properties read and write the same storage.
/// </summary>
public class OrderTag
{
	public string mReceiptData = string.Empty;	
	public string mOrderId = string.Empty;
	public string mPrice = string.Empty;
    public string mCurrency = string.Empty;

    /// <summary>
    /// The argument order is orderID, receiptData, price, currency, which is the order both
    /// DeserializeData and SaveOneTransaction use.
    /// </summary>
    public OrderTag(string orderID, string receiptData, string price, string currency)
	{
		mOrderId = orderID;
		mReceiptData = receiptData;
		mPrice = price;
        mCurrency = currency;
	}

	public string ReceiptData
	{
		get { return mReceiptData; }
		set {mReceiptData = value; }
	}

	public string OrderId
	{
		get {return mOrderId;}
		set {mOrderId = value; }
	}

	public string Price
	{
		get { return mPrice; }
		set { mPrice = value; }
	}

    public string Currency
    {
        get { return mCurrency; }
        set { mCurrency = value; }
    }
};

public class IAPPersistData
{
    /// <summary>
    /// Keyed by player ID, so each player has at most one stored order at a time.
    /// </summary>
    protected Dictionary<string, OrderTag> mIAPStoredHistory = new Dictionary<string, OrderTag>();

    public IAPPersistData()
    {
    }

    /// <summary>
    /// The map is replaced before anything is parsed, so earlier in-memory entries are dropped even
    /// when loading fails.
    /// </summary>
    public void DeserializeData()
    {
        mIAPStoredHistory = new Dictionary<string, OrderTag>();
        try
        {
            string originalData = PlayerPrefs.GetString(PersistDataKey, string.Empty);
            // A missing key reads as an empty string, which leaves the map empty.
            if (originalData == string.Empty)
            {
                return;
            }
            string jsonData = originalData;
            Debug.Log(jsonData);
            var jsonDataObj = SimpleJSON.JSON.Parse(jsonData);

            // Expects a top-level "list" array. Each child is turned back into text and parsed
            // again.
            foreach (var item in jsonDataObj["list"].Childs)
            {
                // "{\"PlayerID\":\"1\",\"IAP\":\"{\"OrderID\": \"111111111\", \"ReceiptData\": \"1111111111\"}\"}"
                //     "{ "PlayerID":"1",   "IAP":"{ "OrderID": "111111111", "ReceiptData": "1111111111"}"}"
                string iapPersistJson = item.ToString();
                // remove brackets if exist.
                if (iapPersistJson.StartsWith("["))
                {
                    // At most one leading "[" and one trailing "]" are removed from each item's
                    // text.
                    iapPersistJson = iapPersistJson.Remove(0, 1);
                    
                }
                if (iapPersistJson.EndsWith("]"))
                {
                    iapPersistJson = iapPersistJson.Remove(iapPersistJson.Length-1, 1);
                }
                var iapPersistJsonObj = SimpleJSON.JSON.Parse(iapPersistJson);

                // 解析json对象的IAP字段
                string playerID = iapPersistJsonObj["PlayerID"];
                string iapData = iapPersistJsonObj["IAP"];
                // The IAP field holds JSON stored as a string, so it goes through a second parse
                // to reach OrderID and the other fields.
                var iapObj = SimpleJSON.JSON.Parse(iapData);
                string orderID = iapObj["OrderID"];
                string receiptData = iapObj["ReceiptData"];
                string price = iapObj["Price"];
                // An entry without Price gets "6", and one without Currency gets "CNY".
                if (string.IsNullOrEmpty(price))
                {
                    price = "6";
                }
                string currency = iapObj["Currency"];
                if (string.IsNullOrEmpty(currency))
                {
                    currency = "CNY";
                }

                // If two items share a PlayerID, the later one replaces the earlier.
                mIAPStoredHistory[playerID] = new OrderTag(orderID, receiptData, price, currency);
            }
            
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
            // Any exception during parsing throws away entries read so far and leaves an empty
            // map.
            mIAPStoredHistory = new Dictionary<string, OrderTag>();
        }
    }

    /// <summary>
    /// Builds the stored text from the in-memory map in two layers. Each player's order fields
    /// first become one JSON string, and that string is then put into the player's object as its
    /// IAP value. Null entries are skipped.
    /// </summary>
    public void SerializeData()
    {
        // 外层维护的是玩家ID
        List<string> jsonDataList = new List<string>();
        foreach (var item in mIAPStoredHistory)
        {
           
            if (item.Value != null)
            {
                // 内层维护的是交易的订单
                Dictionary<string, string> iapData = new Dictionary<string, string>();
                iapData["OrderID"] = item.Value.OrderId;
                iapData["ReceiptData"] = item.Value.ReceiptData;
                iapData["Price"] = item.Value.Price;
                iapData["Currency"] = item.Value.Currency;
                string iapDataJson = ToJsonStr(iapData);
                
                Dictionary<string, string> singlePlayerIAPData = new Dictionary<string, string>();
                singlePlayerIAPData["PlayerID"] = item.Key;
                singlePlayerIAPData["IAP"] = iapDataJson;              
                string jsonData = ToJsonStr(singlePlayerIAPData);
                jsonDataList.Add(jsonData);
            }
        }

        string json = ToJsonListStr(jsonDataList);
        Debug.Log(json);
        // The whole list overwrites the previous value under the same key. An empty map is written
        // as an empty list.
        PlayerPrefs.SetString(PersistDataKey, json);
    }

    /// <summary>
	/// Saves the one transaction.
	/// </summary>
	/// <param name='orderId'>
	/// Order identifier.
	/// </param>
	/// <param name='receiptData'>
	/// Receipt data.
	/// </param>
    public void SaveOneTransaction(string playerID, string orderId, string receiptData, string price, string currency)
	{
        // If any of the five arguments is null or empty, the call returns without changing memory
        // or storage.
        if (string.IsNullOrEmpty(playerID) || string.IsNullOrEmpty(orderId) 
            || string.IsNullOrEmpty(receiptData) || string.IsNullOrEmpty(price) || string.IsNullOrEmpty(currency))
		{
			return;
		}
		// Replaces any earlier order for this player, then rewrites all of storage.
		mIAPStoredHistory[playerID] = new OrderTag(orderId, receiptData, price, currency);
		SerializeData();
	}

    public void RemoveOneTransaction(string playerID)
	{
		// playerID must not be null, because Dictionary.ContainsKey throws on a null key. Storage
		// is rewritten even when no entry was removed.
		if (mIAPStoredHistory.ContainsKey(playerID))
		{
            mIAPStoredHistory.Remove(playerID);
		}
		SerializeData();
	}

	/// <summary>
	/// Remainings the old.
	/// </summary>
	/// <param name='playerID'>
	/// 玩家ID
	/// </param>
	public bool RemainingOld(string playerID)
	{
		// Returns true only for a non-null stored entry. A null entry is removed from memory here
		// but not from PlayerPrefs.
		if (mIAPStoredHistory.ContainsKey(playerID))
		{
            if (mIAPStoredHistory[playerID] != null)
            {
                return true;
            }
            else
            {
                mIAPStoredHistory.Remove(playerID);
                return false;
            }
		}
		return false;
	}

    /// <summary>
    /// Puts each item, unchanged, inside {"list":[ ... ]}, one per line, with a comma after every
    /// item but the last. For items A and B the lines are "{", "\"list\":[", "A,", "B", "]", "}".
    /// An empty list gives an empty array.
    /// </summary>
    public static string ToJsonListStr(List<string> sourceData)
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("{");
		sb.AppendLine("\"list\":[");
		// let's process values
		int index = 0;
        foreach (var item in sourceData)
		{
			if (index < sourceData.Count - 1)
			{
                sb.AppendLine(item + ",");                
			}
			else
			{
                sb.AppendLine(item);
			}
			++index;
		}

		sb.AppendLine("]");
		sb.AppendLine("}");
		return sb.ToString();
	}

	/// <summary>
	/// Writes each pair as "key": "value" on its own line, in the dictionary's enumeration order,
	/// with a comma after every pair but the last. Keys and values go between the quotes as they
	/// are. For OrderID=1 and Price=6 the result is {"OrderID": "1", "Price": "6"}.
	/// </summary>
	public static string ToJsonStr(Dictionary<string,string> sourceData)
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("{");
		// let's process values
		int index = 0;
		foreach (var item in sourceData)
		{
			// Values.Count equals the dictionary's Count, so this test marks the last pair.
			if (index < sourceData.Values.Count - 1)
			{
				sb.AppendLine("\"" + item.Key + "\": \"" + item.Value + "\",");
			}
			else
			{
				sb.AppendLine("\"" + item.Key + "\": \"" + item.Value + "\"");
			}
			++index;
		}
		
		sb.AppendLine("}");
		return sb.ToString();
	}
    
    public Dictionary<string, OrderTag> IAPStoredHistory
    {
        get { return mIAPStoredHistory; }
    }

    /// <summary>
    /// The single PlayerPrefs key under which the whole purchase list is stored.
    /// </summary>
    public string PersistDataKey
    {
        get { return "IAPPD"; }
    }

    
}
