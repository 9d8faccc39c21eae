/// <summary>
/// The carrier SMS channels (telecom, unicom, mobile) as the channel handler names them: the
/// channel with SMS billing codes.
/// </summary>
public class ChannelSMS : ChannelWithSMS
{
}
