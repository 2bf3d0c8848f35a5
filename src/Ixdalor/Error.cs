using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ixdalor
{
	/// <summary>
	/// An error reported by the platform. From the editor it comes through Convert.toError, from the
	/// native plugin through Factory.
	/// </summary>
	public class Error
	{
		public System.IntPtr thisObj;
		
		public int code;
		public string localizedDescription;
		public string description;
		public string domain;
		
		public override string ToString()
		{
			return description;
		}
		
		[DllImport ("NDKPlugin")]
		public static extern void MBCRetainError(System.IntPtr obj);
		[DllImport ("NDKPlugin")]
		public static extern System.IntPtr MBCCopyConstructError_Array(System.IntPtr obj, short shouldCopyArrayElements);
		
		public static Error Factory(System.IntPtr cobj)
		{
			// cobj must point to native memory laid out as CError.
			CError tmp = (CError)Marshal.PtrToStructure(cobj, typeof(CError));
			Error csobj = new Error();
			csobj.thisObj = tmp.thisObj;
			csobj.code = Convert.toCS_Integer(tmp.code);
			csobj.localizedDescription = Convert.toCS_String(tmp.localizedDescription);
			csobj.description = Convert.toCS_String(tmp.description);
			csobj.domain = Convert.toCS_String(tmp.domain);
			return csobj;
		}
		
		/// <summary>
		/// A native array of error pointers: length entries at elements.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Error_Array
		{
			public int length;
			public System.IntPtr elements;
			
			public static List<Error> Factory(System.IntPtr cobj)
			{
				Error_Array tmp = (Error_Array)Marshal.PtrToStructure(cobj, typeof(Error_Array));
				List<Error> list = new List<Error>();
				for(int i = 0; i < tmp.length; i++) {
					list.Add(Error.Factory(Marshal.ReadIntPtr(tmp.elements, i * Marshal.SizeOf(typeof(System.IntPtr)))));
				}
				return list;
			}
		}
		
		/// <summary>
		/// Mirrors the native struct member for member.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct CError
		{
			public int __CAPI_REFCOUNT;
			
			public System.IntPtr thisObj;
			
			public int code;
			
			public System.IntPtr localizedDescription;
			
			public System.IntPtr description;
			
			public System.IntPtr domain;
		}
	}
}
