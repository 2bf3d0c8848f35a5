/*
 * Copies catalogue items out of the native plugin's memory into managed objects. Factory reads one
 * native struct laid out as CItemData and converts each field through Convert, while
 * ItemData_Array.Factory reads a count and a block of pointers and runs Factory on each entry in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ixdalor
{
	/// <summary>
	/// An item of the platform bank's catalogue. From the editor it comes through
	/// Convert.toItemData, from the native plugin through Factory.
	/// </summary>
	public class ItemData
	{
		/// <summary>
		/// The native object's pointer, taken from the struct's thisObj field as it is.
		/// </summary>
		public System.IntPtr thisObj;
		
		public string itemId;
		public string name;
		public int price;
		public string longDescription;
		public string imageUrl;
		public string originPriceLabel;
		public string originCurrencyLabel;
		public bool itemForCash;
		public int originPrice;
		public string currency;
		
		[DllImport ("NDKPlugin")]
		public static extern void MBCRetainItemData(System.IntPtr obj);
		[DllImport ("NDKPlugin")]
		public static extern System.IntPtr MBCCopyConstructItemData_Array(System.IntPtr obj, short shouldCopyArrayElements);
		
		public static ItemData Factory(System.IntPtr cobj)
		{
			// cobj must point to native memory laid out as CItemData.
			CItemData tmp = (CItemData)Marshal.PtrToStructure(cobj, typeof(CItemData));
			ItemData csobj = new ItemData();
			csobj.thisObj = tmp.thisObj;
			csobj.itemId = Convert.toCS_String(tmp.itemId);
			csobj.name = Convert.toCS_String(tmp.name);
			csobj.price = Convert.toCS_Integer(tmp.price);
			csobj.longDescription = Convert.toCS_String(tmp.longDescription);
			csobj.imageUrl = Convert.toCS_String(tmp.imageUrl);
			csobj.originPriceLabel = Convert.toCS_String(tmp.originPriceLabel);
			csobj.originCurrencyLabel = Convert.toCS_String(tmp.originCurrencyLabel);
			// The native side stores this flag as a short; Convert.toCS_Bool turns it into a bool.
			csobj.itemForCash = Convert.toCS_Bool(tmp.itemForCash);
			csobj.originPrice = Convert.toCS_Integer(tmp.originPrice);
			csobj.currency = Convert.toCS_String(tmp.currency);
			return csobj;
		}
		
		/// <summary>
		/// A native array of item pointers: length entries at elements.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct ItemData_Array
		{
			public int length;
			public System.IntPtr elements;
			
			public static List<ItemData> Factory(System.IntPtr cobj)
			{
				ItemData_Array tmp = (ItemData_Array)Marshal.PtrToStructure(cobj, typeof(ItemData_Array));
				List<ItemData> list = new List<ItemData>();
				// A length of zero or less gives an empty list, and elements is then never read.
				for(int i = 0; i < tmp.length; i++) {
					// Entries are pointer-sized, so entry i lies at i times the pointer size; with
					// 8-byte pointers, entry 2 is read at byte 16.
					list.Add(ItemData.Factory(Marshal.ReadIntPtr(tmp.elements, i * Marshal.SizeOf(typeof(System.IntPtr)))));
				}
				return list;
			}
		}
		
		/// <summary>
		/// Mirrors the native struct member for member.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct CItemData
		{
			/// <summary>
			/// The fields are read in declaration order, so adding, removing or reordering one
			/// shifts every read after it.
			/// </summary>
			public int __CAPI_REFCOUNT;
			
			public System.IntPtr thisObj;
			
			public System.IntPtr itemId;
			
			public System.IntPtr name;
			
			public int price;
			
			public System.IntPtr longDescription;
			
			public System.IntPtr imageUrl;
			
			public System.IntPtr originPriceLabel;
			
			public System.IntPtr originCurrencyLabel;
			
			public short itemForCash;
			
			public int originPrice;
			
			public System.IntPtr currency;
		}
	}
}
