/// <summary>
/// Something a scene transition waits for; its owner sets Complete when the work is done.
/// </summary>
public class WaitObject
{
	public bool Complete { get; set; }
}
