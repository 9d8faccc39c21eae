/// <summary>
/// One frame relayed from a server to the protocol that handles it.
/// </summary>
public class CSRelayFrame
{
}
