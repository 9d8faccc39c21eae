/// <summary>
/// Base of the protocols a server connection speaks (see IGameServerProtocol).
/// </summary>
public abstract class IServerProtocol
{
}
