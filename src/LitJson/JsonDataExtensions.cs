namespace LitJson
{
    /// <summary>
    /// The game's own addition to JsonData: JsonData.JsonDataAsDictionary() gives a new, empty
    /// JSON object to add keys to.
    /// </summary>
    public static class JsonDataExtensions
    {
        extension (JsonData)
        {
            public static JsonData JsonDataAsDictionary ()
            {
                return JsonMapper.ToObject ("{}");
            }
        }
    }
}
