/*
 * Holds one bill line, an ItemData with a quantity and a native object pointer, plus a private
 * sequential struct mirroring the native layout of the same record.
 */
using System;
using System.Runtime.InteropServices;
using IxdalorEditor;


namespace Ixdalor
{
	public class BillingItem
	{
        public ItemData item;
        public int quantity;
        public System.IntPtr thisObj;
        
        [StructLayout(LayoutKind.Sequential)]
        private struct CBillingItem
        {
            public int __CAPI_REFCOUNT;
            
            public System.IntPtr thisObj;
            
            public System.IntPtr item;
            
            public int quantity;
        }
	}
}
