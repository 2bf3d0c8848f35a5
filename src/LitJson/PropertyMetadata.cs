#region Header
/**
 * PropertyMetadata.cs
 *   Stores information about properties and fields.
 */
#endregion


using System;

namespace LitJson
{
    internal struct PropertyMetadata
    {
        /// <summary>
        /// IsField tells a field apart from a property.
        /// </summary>
        public bool       IsField;
        public Type       Type;
    }
}
