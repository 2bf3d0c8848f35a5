#region Header
/**
 * WrapperFactory.cs
 *   Delegate for IJsonWrapper factories.
 */
#endregion


namespace LitJson
{
    /// <summary>
    /// Creates a fresh wrapper for each value.
    /// </summary>
    public delegate IJsonWrapper WrapperFactory ();
}
