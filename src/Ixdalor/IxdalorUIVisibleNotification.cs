using System;
using System.Runtime.InteropServices;

namespace Ixdalor
{
	/// <summary>
	/// Tells that the platform's own UI (bank, community, login) has come up or gone away. Mobage
	/// passes it on to MobageUIVisible subscribers.
	/// </summary>
	public class IxdalorUIVisibleNotification
	{
		public bool visible;
		
		public static IxdalorUIVisibleNotification Factory(System.IntPtr cobj)
		{
			// cobj must point to native memory laid out as CIxdalorUIVisibleNotification.
			CIxdalorUIVisibleNotification tmp = (CIxdalorUIVisibleNotification)Marshal.PtrToStructure(cobj, typeof(CIxdalorUIVisibleNotification));
			IxdalorUIVisibleNotification csobj = new IxdalorUIVisibleNotification();
			csobj.visible = Convert.toCS_Bool(tmp.visible);
			return csobj;
		}
		
		/// <summary>
		/// Mirrors the native struct member for member.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct CIxdalorUIVisibleNotification
		{
			public int __CAPI_REFCOUNT;
			
			public System.IntPtr thisObj;
			
			public short visible;
		}
	}
}
