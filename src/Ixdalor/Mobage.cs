using System;
using System.Collections.Generic;

namespace Ixdalor
{
	/// <summary>
	/// Starts the SDK and tells subscribers when the platform's own UI comes up or goes away.
	/// </summary>
	public class Mobage
	{
		/// <summary>
		/// Called once at startup, before any other call into the SDK.
		/// </summary>
		public static void initializeMobageWithStandardParameters(ServerEnvironment serverEnvironment, string appId, string clientVersion, string oauthKey, string oauthKeySecret)
		{
			MobageEditor.Mobage.initializeMobageWithStandardParameters(serverEnvironment, appId, clientVersion, oauthKey, oauthKeySecret);
		}
		
        public delegate void MobageUIVisibleNotificationDelegate(MobageUIVisibleNotification notification);
        public class MobageUIVisibleNotification
        {
            public bool visible;
        }
        /// <summary>
        /// Handlers run in the order they were added; Remove drops the first matching entry.
        /// </summary>
        private static List<MobageUIVisibleNotificationDelegate> mobageUIVisibleList = new List<MobageUIVisibleNotificationDelegate>();
        public static event MobageUIVisibleNotificationDelegate MobageUIVisible
        {
            add
            {
                mobageUIVisibleList.Add(value);
            }

            remove
            {
                mobageUIVisibleList.Remove(value);
            }
        }
        
        public static void NotifyMobageUIVisible(IxdalorUIVisibleNotification notification)
        {
            for (int i = 0; i < mobageUIVisibleList.Count; i++)
            {
                // Each handler gets its own copy.
                MobageUIVisibleNotification converted = new MobageUIVisibleNotification();
                converted.visible = notification.visible;
                mobageUIVisibleList[i](converted);
            }
        }
	}
}
