using System.Text;

public static class HashUtility
{
	/// <summary>
	/// The MD5 digest of bytes as 32 lowercase hex digits.
	/// </summary>
	public static string MD5(byte[] bytes)
	{
		byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(bytes);
		StringBuilder hex = new StringBuilder(hash.Length * 2);
		foreach(byte b in hash) {
			hex.Append(b.ToString("x2"));
		}
		return hex.ToString();
	}
}
