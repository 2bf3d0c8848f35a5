/*
 * Forwards event strings unchanged to MobageEditor.Analytics.reportEvent, and declares an entry
 * point in the NDKPlugin native library.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class Analytics {
    private static int cbUidGenerator = 0;
    private static Dictionary<int, Delegate> pendingCallbacks = new Dictionary<int, Delegate>();

#region Public interface implementation

    public static void reportEvent(string eventString)
    {
        MobageEditor.Analytics.reportEvent(eventString);
    }

#endregion

#region NDK P/Invoke method prototypes

    /// <summary>
    /// The native prototype takes the event string and a context as raw pointers, so any caller
    /// must marshal both values to IntPtr first.
    /// </summary>
    [DllImport ("NDKPlugin")]
    static extern private void MBCAnalytics_reportEvent(
        System.IntPtr input_eventString,
        System.IntPtr context);

#endregion
}

} //namespace Mobage
