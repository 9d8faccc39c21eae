/// <summary>
/// A callback with no arguments, e.g. entering the game server after the platform login.
/// </summary>
public delegate void VoidDelegate();
