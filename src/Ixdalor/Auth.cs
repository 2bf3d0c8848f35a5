/*
 * Gives game code static events for session re-establishment, login, logout and user-grade
 * upgrade, each backed by its own private list of handlers, and static Notify methods that walk
 * one list and call every handler in subscription order. Two of the notification types can also be
 * built from a native struct pointer through Factory. The remaining methods forward authorization
 * and user-upgrade requests to the IxdalorEditor layer, converting its Error and status values
 * into this namespace's types before calling the caller's completion callback.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using IxdalorEditor;

namespace Ixdalor
{
	public class Auth
	{
        public delegate void UserSessionReestablishedNotificationDelegate(UserSessionReestablishedNotification notification);
        public class UserSessionReestablishedNotification
        {
        }
        /// <summary>
        /// Handlers for UserSessionReestablished, kept in subscription order; List.Add keeps
        /// duplicates, so a handler added twice runs twice per notification, and one remove drops
        /// only its first occurrence.
        /// </summary>
        private static List<UserSessionReestablishedNotificationDelegate> userSessionReestablishedList = new List<UserSessionReestablishedNotificationDelegate>();
        public static event UserSessionReestablishedNotificationDelegate UserSessionReestablished
        {
            add
            {
                userSessionReestablishedList.Add(value);
            }

            remove
            {
                userSessionReestablishedList.Remove(value);
            }
        }
        public delegate void UserLoginNotificationDelegate(UserLoginNotification notification);
        public class UserLoginNotification
        {
        }
        private static List<UserLoginNotificationDelegate> userLoginList = new List<UserLoginNotificationDelegate>();
        public static event UserLoginNotificationDelegate UserLogin
        {
            add
            {
                userLoginList.Add(value);
            }

            remove
            {
                userLoginList.Remove(value);
            }
        }
        public delegate void UserLogoutNotificationDelegate(UserLogoutNotification notification);
        public class UserLogoutNotification
        {
            /// <summary>
            /// Copies the native struct at cobj into a managed CUserLogoutNotification with
            /// PtrToStructure, then hands it to the private overload; cobj must point at memory
            /// laid out like that struct.
            /// </summary>
            public static UserLogoutNotification Factory(System.IntPtr cobj)
            {
                CUserLogoutNotification tmp = (CUserLogoutNotification)System.Runtime.InteropServices.Marshal.PtrToStructure(cobj, typeof(CUserLogoutNotification));;
                return Factory(ref tmp);
            }
            
            /// <summary>
            /// Reads no field from the native copy: the logout notification carries no data, so an
            /// empty managed object is returned.
            /// </summary>
            private static UserLogoutNotification Factory(ref CUserLogoutNotification cobj)
            {
                UserLogoutNotification csobj = new UserLogoutNotification();
                return csobj;
            }
            
            /// <summary>
            /// Sequential layout makes field order match the native memory read by PtrToStructure,
            /// so fields here must not be reordered, inserted or removed.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct CUserLogoutNotification
            {
                public int __CAPI_REFCOUNT;
                
                public System.IntPtr thisObj;
                
            }
        }
        private static List<UserLogoutNotificationDelegate> userLogoutList = new List<UserLogoutNotificationDelegate>();
        public static event UserLogoutNotificationDelegate UserLogout
        {
            add
            {
                userLogoutList.Add(value);
            }

            remove
            {
                userLogoutList.Remove(value);
            }
        }
        public delegate void UserGradeUpgradeNotificationDelegate(UserGradeUpgradeNotification notification);
        public class UserGradeUpgradeNotification
        {
            public string previousNickname;
            public int previousGrade;
            public string currentNickname;
            public int currentGrade;
            public static UserGradeUpgradeNotification Factory(System.IntPtr cobj)
            {
                CUserGradeUpgradeNotification tmp = (CUserGradeUpgradeNotification)System.Runtime.InteropServices.Marshal.PtrToStructure(cobj, typeof(CUserGradeUpgradeNotification));;
                return Factory(ref tmp);
            }
            
            /// <summary>
            /// Builds the managed notification field by field: the two nickname pointers become
            /// strings through Convert.toCS_String, which reads them as null-terminated ANSI text,
            /// and the grades pass through unchanged.
            /// </summary>
            private static UserGradeUpgradeNotification Factory(ref CUserGradeUpgradeNotification cobj)
            {
                UserGradeUpgradeNotification csobj = new UserGradeUpgradeNotification();
                csobj.previousNickname = Convert.toCS_String(cobj.previousNickname);
                
                csobj.previousGrade = Convert.toCS_Integer(cobj.previousGrade);
                
                csobj.currentNickname = Convert.toCS_String(cobj.currentNickname);
                
                csobj.currentGrade = Convert.toCS_Integer(cobj.currentGrade);
                return csobj;
            }
            
            ~UserGradeUpgradeNotification()
            {
            }
            
            /// <summary>
            /// Field order mirrors native memory: reference count and object pointer first, then
            /// previous nickname and grade, then current nickname and grade; reordering would shift
            /// every offset PtrToStructure reads.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct CUserGradeUpgradeNotification
            {
                public int __CAPI_REFCOUNT;
                
                public System.IntPtr thisObj;
                
                public System.IntPtr previousNickname;
                
                public int previousGrade;
                
                public System.IntPtr currentNickname;
                
                public int currentGrade;
            }
        }
        private static List<UserGradeUpgradeNotificationDelegate> userGradeUpgradeList = new List<UserGradeUpgradeNotificationDelegate>();
        public static event UserGradeUpgradeNotificationDelegate UserGradeUpgrade
        {
            add
            {
                userGradeUpgradeList.Add(value);
            }

            remove
            {
                userGradeUpgradeList.Remove(value);
            }
        }
        public static void NotifySessionReestablished()
        {
            // Count is read on every pass, so a handler subscribed while this loop runs is also
            // called in this same pass; each handler gets its own fresh notification object.
            for (int i = 0; i < userSessionReestablishedList.Count; i++)
            {
                userSessionReestablishedList[i](new UserSessionReestablishedNotification());
            }
        }
        
        public static void NotifyLogin()
        {
            for (int i = 0; i < userLoginList.Count; i++)
            {
                userLoginList[i](new UserLoginNotification());
            }
        }
        
        public static void NotifyLogout()
        {
            for (int i = 0; i < userLogoutList.Count; i++)
            {
                userLogoutList[i](new UserLogoutNotification());
            }
        }
        
        /// <summary>
        /// Copies the editor notification into a new managed object for each handler, so one
        /// handler changing fields does not affect what the next one sees; with no handlers
        /// subscribed, notification is never read.
        /// </summary>
        public static void NotifyUserGradeUpgrade(IxdalorEditor.Auth.UserGradeUpgradeNotification notification)
        {
            for (int i = 0; i < userGradeUpgradeList.Count; i++)
            {
                UserGradeUpgradeNotification converted = new UserGradeUpgradeNotification();
                converted.previousNickname = notification.previousNickname;
                converted.previousGrade = notification.previousGrade;
                converted.currentNickname = notification.currentNickname;
                converted.currentGrade = notification.currentGrade;
                userGradeUpgradeList[i](converted);
            }
        }
		public delegate void authorizeToken_onCompleteCallback(SimpleAPIStatus status, Error error, string verifier);
		public static void authorizeToken(string token, authorizeToken_onCompleteCallback onComplete)
		{
			// The lambda runs whenever the editor layer reports completion; it passes status and
			// verifier through and turns the editor Error into this namespace's Error, keeping
			// null as null.
			IxdalorEditor.Auth.authorizeToken(token, delegate(SimpleAPIStatus status, IxdalorEditor.Error error, string verifier) {
				onComplete(status, Convert.toError(error), verifier);
			});
		}
		
		public delegate void executeUserUpgrade_onCompleteCallback(CancelableAPIStatus status, Error error);
		public static void executeUserUpgrade(executeUserUpgrade_onCompleteCallback onComplete)
		{
			// Forwards to IxdalorWeb rather than IxdalorEditor.Auth; only the error needs
			// converting because the editor callback already supplies a CancelableAPIStatus.
			IxdalorEditor.IxdalorWeb.executeUserUpgrade(delegate(CancelableAPIStatus status, IxdalorEditor.Error error) {
				onComplete(status, Convert.toError(error));
			});
		}
		
		public delegate void executeUserUpgradeWithParams_onCompleteCallback(CancelableAPIStatus status, Error error);
		public static void executeUserUpgradeWithParams(List<string> keys, List<string> values, executeUserUpgradeWithParams_onCompleteCallback onComplete)
		{
			// The editor reports a DismissableAPIStatus; the cast to CancelableAPIStatus keeps the
			// underlying integer, so each status maps to the member with the same numeric value.
			// keys and values are passed on unchanged.
			IxdalorEditor.IxdalorWeb.executeUserUpgradeWithParams(keys, values, delegate(DismissableAPIStatus status, IxdalorEditor.Error error) {
				onComplete((CancelableAPIStatus)status, Convert.toError(error));
			});
		}
	}
}
