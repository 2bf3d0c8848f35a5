using System.Collections.Generic;
using UnityEngine;

public class I18N
{
    public I18N()
    {
    }

    private static Dictionary<string, string> TextMap = new Dictionary<string, string>();
    public static void init()
    {
        // Each line is expected as "key,value", and a literal /n in the text becomes a newline.
        string table = Resources.Load("I18N.zhcn").ToString();
        string[] lines = table.Split("\n".ToCharArray());
        // The last split element is skipped, so the file is expected to end with a newline.
        for(int i=0;i<lines.Length-1;i++)
        {
            lines[i] = lines[i].Replace("/n","\n");
            string[] strKeyValue= lines[i].Split(",".ToCharArray(), 2);
            // A line without a comma (a blank line) holds no entry. Add throws on a duplicate key or
            // a second init call. The value keeps any further commas.
            if(strKeyValue.Length < 2) continue;
            TextMap.Add(strKeyValue[0], strKeyValue[1]);
        }
    }
    public static string text(string key)
    {
        // An unknown key falls back to the key itself.
        return TextMap.ContainsKey(key) ? TextMap[key] : key;
    }
}
