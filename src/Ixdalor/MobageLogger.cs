/*
 * Prints tagged log and exception messages through MonoBehaviour.print, and stays silent whenever
 * the static LoggingEnabled switch is false.
 */
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class MobageLogger : MonoBehaviour {
	public static bool LoggingEnabled = true;
	
	public static void exceptionLog(object message) {
		if (LoggingEnabled)
			print("MBUnityLogger[GameException]: " + message);
	}
	
	public static void log(object message) {
		if (LoggingEnabled)
			print("MBUnityLogger[Log]: " + message);
	}
}

} //namespace Mobage
