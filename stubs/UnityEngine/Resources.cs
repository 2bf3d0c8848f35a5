// Stand-in for the Unity engine's Resources and TextAsset (UnityEngine assembly): Load reads a text asset from the
// game's src/Resources folder (Player.ResourcesPath); the path may leave out the file's extension, as in Unity.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public override string ToString() { return text; }
	}

	public sealed class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(Player.ResourcesPath, path);
			if (!File.Exists(file))
			{
				string folder = Path.GetDirectoryName(file);
				if (!Directory.Exists(folder)) return null;
				string[] matches = Directory.GetFiles(folder, Path.GetFileName(file) + ".*");
				if (matches.Length == 0) return null;
				file = matches[0];
			}
			return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
