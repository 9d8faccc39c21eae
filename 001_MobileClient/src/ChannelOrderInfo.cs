using System.Globalization;

/// <summary>
/// One goods item as the pay server lists it (name, price, description, jade ratio, all as text)
/// and, for the order being paid, its ids and trading state.
/// </summary>
public class ChannelOrderInfo
{
    public string GoodsName = string.Empty;
    public string GoodsPrice = string.Empty;
    public string GoodsDescrp = string.Empty;
    public string Ratio = string.Empty;

    public string OrderID = string.Empty;
    public string OrderGUID = string.Empty;
    public string SerialID = string.Empty;
    public TradingState TradingState = TradingState.Trading_Preparing;

    /// <summary>
    /// The price as a number; 0 when the listed price is not a number.
    /// </summary>
    public float GoodsPriceValue
    {
        get
        {
            float value;
            if (!float.TryParse(GoodsPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                value = 0;
            }
            return value;
        }
    }

    /// <summary>
    /// The ratio as a number; 0 when the listed ratio is not a whole number.
    /// </summary>
    public int RatioValue
    {
        get
        {
            int value;
            if (!int.TryParse(Ratio, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                value = 0;
            }
            return value;
        }
    }
}
