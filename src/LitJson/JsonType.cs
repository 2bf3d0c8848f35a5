#region Header
/**
 * JsonType.cs
 *   Enumerates the data types used in the implementation of
 *   LitJson's JsonData
 */
#endregion

namespace LitJson
{
    public enum JsonType
    {
        /// <summary>
        /// None marks data that has not been set yet.
        /// </summary>
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Float,
        Double,
        Boolean
    }
}
