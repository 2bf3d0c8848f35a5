/*
 * Visible only inside its assembly; five members numbered 0 to 4 by declaration order.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
