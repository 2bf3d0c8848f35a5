/*
 * Builds one fixed request and checks the server's echo of it field by field.
 * VerifyThriftTestResponse calls MakeThriftTestRequest again to get its expected values, so the
 * two methods stay in step, and Check throws on the first field that differs.
 */
using System.Collections.Generic;
using Thrift.Collections;
using ThriftProtocol;

/// <summary>
/// A known request with a value of every Thrift type, for the server to echo (/Debug/TestThrift), and the check
/// of the echo.
/// </summary>
public static class ThriftTest
{
	public static ThriftTestRequest MakeThriftTestRequest()
	{
		ThriftTestRequest request = new ThriftTestRequest();
		request.BoolValue = true;
		// Negative numbers and values at or near each type's limits (the bytes 127 and 128,
		// int.MaxValue in the list) check sign and width handling on the wire.
		request.I16Value = -12345;
		request.I32Value = -1234567890;
		request.I64Value = 1234567890123456789L;
		request.DoubleValue = -3.5e-7;
		request.StringValue = "Thrift \u00e9\u4e2d\u6587";
		request.BinaryValue = new byte[] { 0, 1, 127, 128, 255 };
		request.EnumValue = ItemType.RangedWeapon;
		request.ListValue = new List<int> { 1, -1, 300, int.MaxValue };
		request.SetValue = new THashSet<string> { "a", "b" };
		// An empty list sits beside one holding long.MinValue and long.MaxValue, so both an empty
		// container and the 64-bit extremes must survive.
		request.MapValue = new Dictionary<string, List<long>> { { "empty", new List<long>() }, { "big", new List<long> { long.MinValue, long.MaxValue } } };
		request.StructValue = new GachaExtraItem(7, 70000);
		request.OptionalValue = "optional";
		return request;
	}
	
	/// <summary>
	/// Throws unless the response echoes MakeThriftTestRequest's values exactly.
	/// </summary>
	public static void VerifyThriftTestResponse(ThriftTestResponse response)
	{
		ThriftTestRequest expected = MakeThriftTestRequest();
		ThriftTestRequest echo = response.Echo;
		
		Check("bool", echo.BoolValue == expected.BoolValue);
		Check("i16", echo.I16Value == expected.I16Value);
		Check("i32", echo.I32Value == expected.I32Value);
		Check("i64", echo.I64Value == expected.I64Value);
		Check("double", echo.DoubleValue == expected.DoubleValue);
		Check("string", echo.StringValue == expected.StringValue);
		Check("binary", System.Linq.Enumerable.SequenceEqual(echo.BinaryValue, expected.BinaryValue));
		Check("enum", echo.EnumValue == expected.EnumValue);
		Check("list", System.Linq.Enumerable.SequenceEqual(echo.ListValue, expected.ListValue));
		// Sets and maps are compared without regard to order. The map's count check, together with
		// one check for each expected key, also catches keys the echo added.
		Check("set", echo.SetValue.SetEquals(expected.SetValue));
		Check("map", echo.MapValue.Count == expected.MapValue.Count);
		foreach(KeyValuePair<string, List<long>> entry in expected.MapValue) {
			Check("map " + entry.Key, echo.MapValue.ContainsKey(entry.Key) && System.Linq.Enumerable.SequenceEqual(echo.MapValue[entry.Key], entry.Value));
		}
		Check("struct", echo.StructValue.ItemId == expected.StructValue.ItemId && echo.StructValue.Amount == expected.StructValue.Amount);
		// The __isset flag must also be true, so the optional field has to be present in the echo.
		Check("optional", echo.__isset.optionalValue && echo.OptionalValue == expected.OptionalValue);
	}
	
	private static void Check(string what, bool matches)
	{
		if(!matches) {
			throw new System.Exception("ThriftTest: the " + what + " value did not round-trip");
		}
	}
}
