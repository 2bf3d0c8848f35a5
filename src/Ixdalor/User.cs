using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ixdalor
{
	/// <summary>
	/// A platform user. From the editor it comes through Convert.toUser, from the native plugin
	/// through Factory.
	/// </summary>
	public class User
	{
		public System.IntPtr thisObj;
		
		public string uid;
		public string nickname;
		public string displayName;
		public string thumbnailUrl;
		public string aboutMe;
		public int grade;
		
		[DllImport ("NDKPlugin")]
		public static extern void MBCRetainUser(System.IntPtr obj);
		[DllImport ("NDKPlugin")]
		public static extern System.IntPtr MBCCopyConstructUser_Array(System.IntPtr obj, short shouldCopyArrayElements);
		
		public static User Factory(System.IntPtr cobj)
		{
			// cobj must point to native memory laid out as CUser.
			CUser tmp = (CUser)Marshal.PtrToStructure(cobj, typeof(CUser));
			User csobj = new User();
			csobj.thisObj = tmp.thisObj;
			csobj.uid = Convert.toCS_String(tmp.uid);
			csobj.nickname = Convert.toCS_String(tmp.nickname);
			csobj.displayName = Convert.toCS_String(tmp.displayName);
			csobj.thumbnailUrl = Convert.toCS_String(tmp.thumbnailUrl);
			csobj.aboutMe = Convert.toCS_String(tmp.aboutMe);
			csobj.grade = Convert.toCS_Integer(tmp.grade);
			return csobj;
		}
		
		/// <summary>
		/// A native array of user pointers: length entries at elements.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct User_Array
		{
			public int length;
			public System.IntPtr elements;
			
			public static List<User> Factory(System.IntPtr cobj)
			{
				User_Array tmp = (User_Array)Marshal.PtrToStructure(cobj, typeof(User_Array));
				List<User> list = new List<User>();
				for(int i = 0; i < tmp.length; i++) {
					list.Add(User.Factory(Marshal.ReadIntPtr(tmp.elements, i * Marshal.SizeOf(typeof(System.IntPtr)))));
				}
				return list;
			}
		}
		
		/// <summary>
		/// Mirrors the native struct member for member.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct CUser
		{
			public int __CAPI_REFCOUNT;
			
			public System.IntPtr thisObj;
			
			public System.IntPtr uid;
			
			public System.IntPtr nickname;
			
			public System.IntPtr displayName;
			
			public System.IntPtr thumbnailUrl;
			
			public System.IntPtr aboutMe;
			
			public int grade;
		}
	}
}
