using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ixdalor
{
	/// <summary>
	/// A bank transaction: the items bought and the state the platform last reported.
	/// </summary>
	public class Transaction
	{
		public System.IntPtr thisObj;
		
		public string uid;
		public string updated;
		public string transactionId;
		public string stateString;
		public List<BillingItem> items;
		
		[DllImport ("NDKPlugin")]
		public static extern void MBCRetainTransaction(System.IntPtr obj);
	}
}
