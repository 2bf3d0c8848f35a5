using System;
using System.Runtime.InteropServices;

namespace Ixdalor
{
	/// <summary>
	/// Hands managed strings to the native plugin as zero-terminated UTF-8. The native side owns the
	/// memory it is given.
	/// </summary>
	public class MarshalPtrToUtf8
	{
		private static MarshalPtrToUtf8 instance = new MarshalPtrToUtf8();
		
		public static MarshalPtrToUtf8 GetInstance(string cookie)
		{
			return instance;
		}
		
		public System.IntPtr MarshalManagedToNative(object managedObj)
		{
			// A null string becomes IntPtr.Zero.
			return Marshal.StringToCoTaskMemUTF8((string)managedObj);
		}
	}
}
