/*
 * Converts values across three boundaries. Managed types in this namespace are copied field by
 * field to and from their IxdalorEditor counterparts, with most single-object conversions turning
 * null into null. Objects backed by native memory go to the NDKPlugin side as retained pointers,
 * lists as temporary pointer arrays handed to a native copy-constructor, and native pointers come
 * back as managed objects through each type's Factory. Enum helpers test an integer against an
 * inclusive code range and cast in both directions, and small helpers translate strings and
 * booleans for native calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ixdalor
{
    public class Convert
    {
        /// <summary>
        /// Imported from the native NDKPlugin library; the shouldCopyArrayElements flag is a short
        /// because booleans cross this boundary as 0 or 1 (see toC_Bool).
        /// </summary>
        [DllImport ("NDKPlugin")]
        private static extern System.IntPtr MBCCopyConstructString(System.IntPtr obj);
        [DllImport ("NDKPlugin")]
        private static extern System.IntPtr MBCCopyConstructString_Array(System.IntPtr obj, short shouldCopyArrayElements);
        
        /// <summary>
        /// Fresh BillingItem whose item goes through toItemData, so a null editor item gives a null
        /// item; obj itself must not be null.
        /// </summary>
        public static BillingItem toBillingItem(IxdalorEditor.BillingItem obj)
        {
            BillingItem converted = new BillingItem();
            converted.item = toItemData(obj.item);
            return converted;
        }
        
        public static IxdalorEditor.BillingItem toEditor_BillingItem(BillingItem obj)
        {
            IxdalorEditor.BillingItem converted = new IxdalorEditor.BillingItem();
            converted.item = toEditor_ItemData(obj.item);
            return converted;
        }
        
        /// <summary>
        /// description is the whole editor error serialized to JSON, with Regex.Unescape turning
        /// escape sequences such as \n or \" back into literal characters; code,
        /// localizedDescription and domain are copied as they are.
        /// </summary>
        public static Error toError(IxdalorEditor.Error err)
        {
            if (err == null) {
                return null;
            }
            
            Error converted = new Error();
            converted.code = err.code;
            converted.localizedDescription = err.localizedDescription;
            converted.description = System.Text.RegularExpressions.Regex.Unescape(IxdalorEditor.JsonMapper.ToJson(err));
            converted.domain = err.domain;
            return converted;
        }
        
        /// <summary>
        /// A null editor leaderboard maps to null; otherwise the six fields are copied as they are.
        /// </summary>
        public static GameLeaderboard toGameLeaderboard(IxdalorEditor.GameLeaderboard obj)
        {
            if (obj==null) {
                return null;
            }
            GameLeaderboard data = new GameLeaderboard();
            data.uid = obj.uid;
            data.appId = obj.appId;
            data.title = obj.title;
            data.scoreFormat = obj.scoreFormat;
            data.published = obj.published;
            data.defaultScore = obj.defaultScore;
            return data;
        }
        
        /// <summary>
        /// objs must not be null, since foreach dereferences it; a null element becomes a null
        /// entry because toGameLeaderboard maps null to null, and order is kept.
        /// </summary>
        public static List<GameLeaderboard> toGameLeaderboards(List<IxdalorEditor.GameLeaderboard> objs)
        {
            List<GameLeaderboard> output = new List<GameLeaderboard>();
            foreach(IxdalorEditor.GameLeaderboard item in objs) {
                output.Add(toGameLeaderboard(item));
            }
            return output;
        }
        
        /// <summary>
        /// A null obj throws NullReferenceException at the first field read.
        /// </summary>
        public static IxdalorEditor.GameLeaderboard toEditor_GameLeaderboard(GameLeaderboard obj)
        {
            IxdalorEditor.GameLeaderboard data = new IxdalorEditor.GameLeaderboard();
            data.uid = obj.uid;
            data.appId = obj.appId;
            data.title = obj.title;
            data.scoreFormat = obj.scoreFormat;
            data.published = obj.published;
            data.defaultScore = obj.defaultScore;
            return data;
        }
        
        /// <summary>
        /// Inclusive range test over standard error codes: 10001 and 10007 pass, 10008 does not.
        /// The Is* methods below follow the same pattern with their own bounds.
        /// </summary>
        public static bool IsStandardError(int intFlag)
        {
            if (intFlag >= 10001 && intFlag <= 10007) {
                return true;
            }
            return false;
        }
        
        public static int toC(StandardError enumValue)
        {
            return (int) enumValue;
        }
        
        /// <summary>
        /// Plain cast with no range check: an integer outside the enum's members still converts, so
        /// test it with IsStandardError first when its range is not known.
        /// </summary>
        public static StandardError toCS_StandardError(int enumValue)
        {
            return (StandardError) enumValue;
        }
        
        public static bool IsHTTPError(int intFlag)
        {
            // HTTP status codes from 109 through 599 count; for example 404 passes and 600 fails.
            if (intFlag >= 109 && intFlag <= 599) {
                return true;
            }
            return false;
        }
        
        public static int toC(HTTPError enumValue)
        {
            return (int) enumValue;
        }
        
        public static HTTPError toCS_HTTPError(int enumValue)
        {
            return (HTTPError) enumValue;
        }
        
        public static bool IsCommonAPIError(int intFlag)
        {
            if (intFlag >= 20001 && intFlag <= 20005) {
                return true;
            }
            return false;
        }
        
        public static int toC(CommonAPIError enumValue)
        {
            return (int) enumValue;
        }
        
        public static CommonAPIError toCS_CommonAPIError(int enumValue)
        {
            return (CommonAPIError) enumValue;
        }
        
        public static bool IsAnalyticsServerError(int intFlag)
        {
            if (intFlag >= 30001 && intFlag <= 30005) {
                return true;
            }
            return false;
        }
        
        public static int toC(AnalyticsServerError enumValue)
        {
            return (int) enumValue;
        }
        
        public static AnalyticsServerError toCS_AnalyticsServerError(int enumValue)
        {
            return (AnalyticsServerError) enumValue;
        }
        
        public static bool IsBankError(int intFlag)
        {
            // Both bounds are 40001, so that code is the only one accepted.
            if (intFlag >= 40001 && intFlag <= 40001) {
                return true;
            }
            return false;
        }
        
        public static int toC(BankError enumValue)
        {
            return (int) enumValue;
        }
        
        public static BankError toCS_BankError(int enumValue)
        {
            return (BankError) enumValue;
        }
        
        public static bool IsIxdalorAPIErrorType(int intFlag)
        {
            // This range spans the standard, HTTP, common API, analytics and bank ranges above, so
            // for example 20003 and 404 both pass; it reaches up to 100005.
            if (intFlag >= 109 && intFlag <= 100005) {
                return true;
            }
            return false;
        }
        
        public static int toC(IxdalorAPIErrorType enumValue)
        {
            return (int) enumValue;
        }
        
        public static IxdalorAPIErrorType toCS_IxdalorAPIErrorType(int enumValue)
        {
            return (IxdalorAPIErrorType) enumValue;
        }
        
        /// <summary>
        /// Retains the native object behind thisObj before returning that same pointer, so each
        /// call hands out a reference of its own; obj must not be null.
        /// </summary>
        public static System.IntPtr toC(Error obj)
        {
            Error.MBCRetainError(obj.thisObj);
            return obj.thisObj;
        }
        
        /// <summary>
        /// Builds a temporary Error_Array in unmanaged memory: one pointer-sized slot per element,
        /// each filled with a retained pointer from toC(Error). With three errors in a 64-bit
        /// process the buffer is 24 bytes and the slots sit at offsets 0, 8 and 16. The struct is
        /// pinned so the native copy-constructor can read it at a fixed address, and false tells it
        /// not to copy the elements themselves.
        /// </summary>
        public static System.IntPtr toC(List<Error> list)
        {
            Error.Error_Array array;
            array = new Error.Error_Array();
            array.length = list.Count;
            array.elements = Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.IntPtr)) * list.Count);
            for(int i = 0; i < array.length; i++) {
                Marshal.WriteIntPtr(array.elements, i * Marshal.SizeOf(typeof(System.IntPtr)), toC(list[i]));
            }
            GCHandle h = GCHandle.Alloc(array, GCHandleType.Pinned);
            System.IntPtr retVal = Error.MBCCopyConstructError_Array(h.AddrOfPinnedObject(), toC_Bool(false));
            // The pin and the element buffer last only for the native call; both are released
            // before the native array pointer is returned.
            h.Free();
            Marshal.FreeHGlobal(array.elements);
            return retVal;
        }
        
        /// <summary>
        /// Reverse direction: the Error type's Factory builds the managed object from the native
        /// pointer.
        /// </summary>
        public static Error toCS_Error(System.IntPtr obj)
        {
            return Error.Factory(obj);
        }
        
        public static List<Error> toCS_Error_Array(System.IntPtr obj)
        {
            return Error.Error_Array.Factory(obj);
        }
        
        public static System.IntPtr toC(ItemData obj)
        {
            ItemData.MBCRetainItemData(obj.thisObj);
            return obj.thisObj;
        }
        
        /// <summary>
        /// Same temporary pointer-array steps as toC(List&lt;Error&gt;), applied to ItemData with
        /// each element retained through toC(ItemData).
        /// </summary>
        public static System.IntPtr toC(List<ItemData> list)
        {
            ItemData.ItemData_Array array;
            array = new ItemData.ItemData_Array();
            array.length = list.Count;
            array.elements = Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.IntPtr)) * list.Count);
            for(int i = 0; i < array.length; i++) {
                Marshal.WriteIntPtr(array.elements, i * Marshal.SizeOf(typeof(System.IntPtr)), toC(list[i]));
            }
            GCHandle h = GCHandle.Alloc(array, GCHandleType.Pinned);
            System.IntPtr retVal = ItemData.MBCCopyConstructItemData_Array(h.AddrOfPinnedObject(), toC_Bool(false));
            h.Free();
            Marshal.FreeHGlobal(array.elements);
            return retVal;
        }
        
        public static ItemData toCS_ItemData(System.IntPtr obj)
        {
            return ItemData.Factory(obj);
        }
        
        public static List<ItemData> toCS_ItemData_Array(System.IntPtr obj)
        {
            return ItemData.ItemData_Array.Factory(obj);
        }
        
        public static bool IsServerEnvironment(int intFlag)
        {
            // Two environment values, 0 and 1, are valid.
            if (intFlag >= 0 && intFlag <= 1) {
                return true;
            }
            return false;
        }
        
        public static int toC(ServerEnvironment enumValue)
        {
            return (int) enumValue;
        }
        
        public static ServerEnvironment toCS_ServerEnvironment(int enumValue)
        {
            return (ServerEnvironment) enumValue;
        }
        
        /// <summary>
        /// Builds the managed visibility notification from a native pointer through its type's
        /// Factory.
        /// </summary>
        public static IxdalorUIVisibleNotification toCS_IxdalorUIVisibleNotification(System.IntPtr obj)
        {
            return IxdalorUIVisibleNotification.Factory(obj);
        }
        
        public static bool IsTransactionState(int intFlag)
        {
            // Transaction states run from 0 through 6 inclusive.
            if (intFlag >= 0 && intFlag <= 6) {
                return true;
            }
            return false;
        }
        
        public static int toC(TransactionState enumValue)
        {
            return (int) enumValue;
        }
        
        public static TransactionState toCS_TransactionState(int enumValue)
        {
            return (TransactionState) enumValue;
        }
        
        public static System.IntPtr toC(Transaction obj)
        {
            Transaction.MBCRetainTransaction(obj.thisObj);
            return obj.thisObj;
        }
        
        public static System.IntPtr toC(User obj)
        {
            User.MBCRetainUser(obj.thisObj);
            return obj.thisObj;
        }
        
        /// <summary>
        /// Same temporary pointer-array steps as toC(List&lt;Error&gt;), for users; each element is
        /// retained before its pointer is written.
        /// </summary>
        public static System.IntPtr toC(List<User> list)
        {
            User.User_Array array;
            array = new User.User_Array();
            array.length = list.Count;
            array.elements = Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.IntPtr)) * list.Count);
            for(int i = 0; i < array.length; i++) {
                Marshal.WriteIntPtr(array.elements, i * Marshal.SizeOf(typeof(System.IntPtr)), toC(list[i]));
            }
            GCHandle h = GCHandle.Alloc(array, GCHandleType.Pinned);
            System.IntPtr retVal = User.MBCCopyConstructUser_Array(h.AddrOfPinnedObject(), toC_Bool(false));
            h.Free();
            Marshal.FreeHGlobal(array.elements);
            return retVal;
        }
        
        /// <summary>
        /// Managed User built from the native pointer by User.Factory; the User_Array Factory below
        /// does the same for a native user array.
        /// </summary>
        public static User toCS_User(System.IntPtr obj)
        {
            return User.Factory(obj);
        }
        
        public static List<User> toCS_User_Array(System.IntPtr obj)
        {
            return User.User_Array.Factory(obj);
        }
        
        /// <summary>
        /// Field-by-field copy of the editor item; null maps to null, so a missing item stays
        /// missing in the round trip with toEditor_ItemData.
        /// </summary>
        public static ItemData toItemData(IxdalorEditor.ItemData obj)
        {
            if (obj==null) {
                return null;
            }
            ItemData data = new ItemData();
            data.itemId = obj.itemId;
            data.name = obj.name;
            data.price = obj.price;
            data.longDescription = obj.longDescription;
            data.imageUrl = obj.imageUrl;
            data.originPriceLabel = obj.originPriceLabel;
            data.originCurrencyLabel = obj.originCurrencyLabel;
            data.itemForCash = obj.itemForCash;
            data.originPrice = obj.originPrice;
            data.currency = obj.currency;
            return data;
        }
        
        public static IxdalorEditor.ItemData toEditor_ItemData(ItemData obj)
        {
            if (obj == null) {
                return null;
            }
            IxdalorEditor.ItemData data = new IxdalorEditor.ItemData();
            data.itemId = obj.itemId;
            data.name = obj.name;
            data.price = obj.price;
            data.longDescription = obj.longDescription;
            data.imageUrl = obj.imageUrl;
            data.originPriceLabel = obj.originPriceLabel;
            data.originCurrencyLabel = obj.originCurrencyLabel;
            data.itemForCash = obj.itemForCash;
            data.originPrice = obj.originPrice;
            data.currency = obj.currency;
            return data;
        }
        
        public static Score toScore(IxdalorEditor.Score obj)
        {
            if (obj==null) {
                return null;
            }
            Score data = new Score();
            // userId is stored in its ToString() form, whatever its type on the editor side.
            data.userId = obj.userId.ToString();
            data.scoreValue = obj.scoreValue;
            data.displayValue = obj.displayValue;
            data.rank = obj.rank;
            return data;
        }
        
        /// <summary>
        /// Like toGameLeaderboards: objs must not be null, null elements become null entries, and
        /// order is kept.
        /// </summary>
        public static List<Score> toScores(List<IxdalorEditor.Score> objs)
        {
            List<Score> output = new List<Score>();
            foreach(IxdalorEditor.Score item in objs) {
                output.Add(toScore(item));
            }
            return output;
        }
        
        public static Transaction toTransaction(IxdalorEditor.Transaction obj)
        {
            if (obj==null) {
                return null;
            }
            Transaction data = new Transaction();
            data.uid = obj.uid;
            data.updated = obj.updated;
            data.transactionId = obj.transactionId;
            // The editor's state lands in stateString. obj.items must not be null; each item goes
            // through toBillingItem in order.
            data.stateString = obj.state;
            data.items = new List<BillingItem>();
            foreach(IxdalorEditor.BillingItem item in obj.items) {
                data.items.Add(toBillingItem(item));
            }
            return data;
        }
        
        public static IxdalorEditor.Transaction toEditor_Transaction(Transaction obj)
        {
            if (obj == null) {
                return null;
            }
            IxdalorEditor.Transaction data = new IxdalorEditor.Transaction();
            data.uid = obj.uid;
            data.updated = obj.updated;
            data.transactionId = obj.transactionId;
            data.items = new List<IxdalorEditor.BillingItem>();
            // obj.items must not be null; each entry is converted with toEditor_BillingItem, which
            // reads its item field, so a null entry throws.
            foreach(BillingItem item in obj.items) {
                data.items.Add(toEditor_BillingItem(item));
            }
            return data;
        }
        
        /// <summary>
        /// Copies the six user fields; null maps to null, which lets toUsers keep null list entries
        /// as null.
        /// </summary>
        public static User toUser(IxdalorEditor.User obj)
        {
            if (obj==null) {
                return null;
            }
            User data = new User();
            data.uid = obj.uid;
            data.nickname = obj.nickname;
            data.displayName = obj.displayName;
            data.thumbnailUrl = obj.thumbnailUrl;
            data.aboutMe = obj.aboutMe;
            data.grade = obj.grade;
            return data;
        }
        
        public static IxdalorEditor.User toEditor_User(User obj)
        {
            if (obj == null) {
                return null;
            }
            IxdalorEditor.User data = new IxdalorEditor.User();
            data.uid = obj.uid;
            data.nickname = obj.nickname;
            return data;
        }
        
        /// <summary>
        /// Unlike the leaderboard and score list helpers, a null list returns null here; null users
        /// inside it become null entries.
        /// </summary>
        public static List<User> toUsers(List<IxdalorEditor.User> obj)
        {
            if(obj == null) {
                return null;
            }
            List<User> data = new List<User>();
            foreach(IxdalorEditor.User user in obj) {
                data.Add(toUser(user));
            }
            return data;
        }
        
        public static bool IsSimpleAPIStatus(int intFlag)
        {
            if (intFlag >= 0 && intFlag <= 1) {
                return true;
            }
            return false;
        }
        
        public static int toC(SimpleAPIStatus enumValue)
        {
            return (int) enumValue;
        }
        
        public static SimpleAPIStatus toCS_SimpleAPIStatus(int enumValue)
        {
            return (SimpleAPIStatus) enumValue;
        }
        
        public static bool IsDismissableAPIStatus(int intFlag)
        {
            // Dismissable and cancelable statuses both allow 0 through 2, so a cast between them
            // by value, as Auth does, stays within the checked range.
            if (intFlag >= 0 && intFlag <= 2) {
                return true;
            }
            return false;
        }
        
        public static int toC(DismissableAPIStatus enumValue)
        {
            return (int) enumValue;
        }
        
        public static DismissableAPIStatus toCS_DismissableAPIStatus(int enumValue)
        {
            return (DismissableAPIStatus) enumValue;
        }
        
        public static bool IsCancelableAPIStatus(int intFlag)
        {
            if (intFlag >= 0 && intFlag <= 2) {
                return true;
            }
            return false;
        }
        
        public static int toC(CancelableAPIStatus enumValue)
        {
            return (int) enumValue;
        }
        
        public static CancelableAPIStatus toCS_CancelableAPIStatus(int enumValue)
        {
            return (CancelableAPIStatus) enumValue;
        }
        
        public static System.IntPtr toC(string str)
        {
            // Turns the managed string into a native pointer through
            // MarshalPtrToUtf8.MarshalManagedToNative and returns that pointer; it is not freed
            // here.
            return MarshalPtrToUtf8.GetInstance("").MarshalManagedToNative(str);
        }

        public static string toCS_String(System.IntPtr obj)
        {
            // Reads a null-terminated string from native memory with the ANSI decoder; a zero
            // pointer gives null.
            return Marshal.PtrToStringAnsi(obj);
        }
        
        public static double toCS_Double(double obj)
        {
            return obj;
        }
        
        public static int toCS_Integer(int obj)
        {
            return obj;
        }
        
        public static bool toCS_Bool(short obj)
        {
            // Any nonzero short is true, so 2 or -1 both give true; only 0 gives false.
            return obj==0 ? false:true;
        }
        
        public static short toC_Bool(bool obj)
        {
            // Booleans cross into native code as 1 or 0 in a short, matching toCS_Bool.
            return (short) (obj ? 1:0);
        }
        
        
    }
}
