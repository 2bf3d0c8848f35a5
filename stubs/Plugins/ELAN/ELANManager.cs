// Stand-in for the ELAN local-notification plug-in (ELANManager). Nothing is shown on this machine:
// the notifications scheduled are kept in a list that can be read back, until cancelled.
using System.Collections.Generic;

public class ELANManager
{
	public class Notification
	{
		public string Title;
		public string Message;
		public long DelaySeconds;
	}

	public static readonly List<Notification> Scheduled = new List<Notification>();

	public static void SendNotification(string title, string message, long delaySeconds)
	{
		Scheduled.Add(new Notification { Title = title, Message = message, DelaySeconds = delaySeconds });
	}

	public static void CancelAllNotifications()
	{
		Scheduled.Clear();
	}
}
