#region Header
/**
 * ExporterFunc.cs
 *   Delegate for custom value exporters.
 */
#endregion

namespace LitJson
{
    internal delegate void
    ExporterFunc (object obj, JsonWriter writer);
    /// <summary>
    /// This is the typed form of the exporter.
    /// </summary>
    public delegate void
    ExporterFunc<T> (T obj, JsonWriter writer);
}
