using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class MobageLogger : MonoBehaviour {
	/// <summary>
	/// Clearing this silences both log methods. It is static, so it applies game-wide.
	/// </summary>
	public static bool LoggingEnabled = true;
	
	public static void exceptionLog(object obj) {
		if (LoggingEnabled)
			print("MBUnityLogger[GameException]: " + obj);
	}
	
	public static void log(object obj) {
		if (LoggingEnabled)
			print("MBUnityLogger[Log]: " + obj);
	}
}

} //namespace Mobage
