#region Header
/**
 * ImporterFunc.cs
 *   Delegate for custom value importers.
 */
#endregion


namespace LitJson
{
    internal delegate object ImporterFunc (object input);
    /// <summary>
    /// Converts one JSON value into a TValue.
    /// </summary>
    public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
