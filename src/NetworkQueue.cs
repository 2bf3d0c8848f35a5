/// <summary>
/// Runs the coroutines of the game server's request layer (GameRequestQueue is a plain object). It lives on its
/// own object, which survives scene loads.
/// </summary>
public class NetworkQueue : Singleton<NetworkQueue>
{
}
