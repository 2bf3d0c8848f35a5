// Stands in for the Apache Thrift C# runtime (synchronous 0.9-era API), written from the callers in src/:
// the compact protocol that the data-model file and the server messages are written in (zigzag varints,
// field-id deltas, bools carried in the field header, little-endian doubles).
using System.Buffers.Binary;
using System.Collections.Generic;
using Thrift.Transport;

namespace Thrift.Protocol
{
	/// <summary>
	/// Thrift's TCompactProtocol also writes and reads RPC message headers and single bytes; this
	/// stub has none of those calls, so it can only carry bare structs and their fields, not framed
	/// messages.
	/// </summary>
	public class TCompactProtocol : TProtocol
	{
		// Compact type ids as they appear on the wire.
		private const byte CT_STOP = 0;
		private const byte CT_BOOLEAN_TRUE = 1;
		private const byte CT_BOOLEAN_FALSE = 2;
		private const byte CT_BYTE = 3;
		private const byte CT_I16 = 4;
		private const byte CT_I32 = 5;
		private const byte CT_I64 = 6;
		private const byte CT_DOUBLE = 7;
		private const byte CT_BINARY = 8;
		private const byte CT_LIST = 9;
		private const byte CT_SET = 10;
		private const byte CT_MAP = 11;
		private const byte CT_STRUCT = 12;

		private readonly Stack<short> lastFieldStack = new Stack<short>();
		private short lastFieldId;

		// A bool field's header is written with its value, so WriteFieldBegin holds it back for WriteBool.
		private TField? booleanField;
		// The value of a bool field, known as soon as its header is read.
		private bool? boolValue;

		private readonly byte[] buf = new byte[10];

		public TCompactProtocol(TTransport trans) : base(trans)
		{
		}

		private static byte GetCompactType(TType type)
		{
			switch (type) {
			case TType.Stop: return CT_STOP;
			case TType.Bool: return CT_BOOLEAN_TRUE;
			case TType.Byte: return CT_BYTE;
			case TType.I16: return CT_I16;
			case TType.I32: return CT_I32;
			case TType.I64: return CT_I64;
			case TType.Double: return CT_DOUBLE;
			case TType.String: return CT_BINARY;
			case TType.List: return CT_LIST;
			case TType.Set: return CT_SET;
			case TType.Map: return CT_MAP;
			case TType.Struct: return CT_STRUCT;
			}
			throw new TProtocolException(TProtocolException.INVALID_DATA, "Cannot write type " + type);
		}

		private static TType GetTType(byte type)
		{
			switch (type) {
			case CT_STOP: return TType.Stop;
			case CT_BOOLEAN_TRUE:
			case CT_BOOLEAN_FALSE: return TType.Bool;
			case CT_BYTE: return TType.Byte;
			case CT_I16: return TType.I16;
			case CT_I32: return TType.I32;
			case CT_I64: return TType.I64;
			case CT_DOUBLE: return TType.Double;
			case CT_BINARY: return TType.String;
			case CT_LIST: return TType.List;
			case CT_SET: return TType.Set;
			case CT_MAP: return TType.Map;
			case CT_STRUCT: return TType.Struct;
			}
			throw new TProtocolException(TProtocolException.INVALID_DATA, "Unknown compact type " + type);
		}

		#region Writing

		private void WriteByteDirect(byte b)
		{
			buf[0] = b;
			trans.Write(buf, 0, 1);
		}

		private void WriteVarint32(uint n)
		{
			int i = 0;
			while ((n & ~0x7Fu) != 0) {
				buf[i++] = (byte)((n & 0x7F) | 0x80);
				n >>= 7;
			}
			buf[i++] = (byte)n;
			trans.Write(buf, 0, i);
		}

		private void WriteVarint64(ulong n)
		{
			int i = 0;
			while ((n & ~0x7FUL) != 0) {
				buf[i++] = (byte)((n & 0x7F) | 0x80);
				n >>= 7;
			}
			buf[i++] = (byte)n;
			trans.Write(buf, 0, i);
		}

		private static uint IntToZigzag(int n)
		{
			return (uint)((n << 1) ^ (n >> 31));
		}

		private static ulong LongToZigzag(long n)
		{
			return (ulong)((n << 1) ^ (n >> 63));
		}

		public override void WriteStructBegin(TStruct struc)
		{
			lastFieldStack.Push(lastFieldId);
			lastFieldId = 0;
		}

		public override void WriteStructEnd()
		{
			lastFieldId = lastFieldStack.Pop();
		}

		public override void WriteFieldBegin(TField field)
		{
			if (field.Type == TType.Bool)
				booleanField = field;
			else
				WriteFieldBeginInternal(field, GetCompactType(field.Type));
		}

		// A short header packs the id delta with the type; otherwise the type byte is followed by the id.
		private void WriteFieldBeginInternal(TField field, byte typeToWrite)
		{
			if (field.ID > lastFieldId && field.ID - lastFieldId <= 15) {
				WriteByteDirect((byte)((field.ID - lastFieldId) << 4 | typeToWrite));
			} else {
				WriteByteDirect(typeToWrite);
				WriteI16(field.ID);
			}
			lastFieldId = field.ID;
		}

		public override void WriteFieldEnd() { }

		public override void WriteFieldStop()
		{
			WriteByteDirect(CT_STOP);
		}

		public override void WriteMapBegin(TMap map)
		{
			if (map.Count == 0) {
				WriteByteDirect(0);
			} else {
				WriteVarint32((uint)map.Count);
				WriteByteDirect((byte)(GetCompactType(map.KeyType) << 4 | GetCompactType(map.ValueType)));
			}
		}

		public override void WriteMapEnd() { }

		public override void WriteListBegin(TList list)
		{
			WriteCollectionBegin(list.ElementType, list.Count);
		}

		public override void WriteListEnd() { }

		public override void WriteSetBegin(TSet set)
		{
			WriteCollectionBegin(set.ElementType, set.Count);
		}

		public override void WriteSetEnd() { }

		private void WriteCollectionBegin(TType elemType, int size)
		{
			if (size <= 14) {
				WriteByteDirect((byte)(size << 4 | GetCompactType(elemType)));
			} else {
				WriteByteDirect((byte)(0xF0 | GetCompactType(elemType)));
				WriteVarint32((uint)size);
			}
		}

		public override void WriteBool(bool b)
		{
			if (booleanField != null) {
				WriteFieldBeginInternal(booleanField.Value, b ? CT_BOOLEAN_TRUE : CT_BOOLEAN_FALSE);
				booleanField = null;
			} else {
				WriteByteDirect(b ? CT_BOOLEAN_TRUE : CT_BOOLEAN_FALSE);
			}
		}

		public override void WriteI16(short i16)
		{
			WriteVarint32(IntToZigzag(i16));
		}

		public override void WriteI32(int i32)
		{
			WriteVarint32(IntToZigzag(i32));
		}

		public override void WriteI64(long i64)
		{
			WriteVarint64(LongToZigzag(i64));
		}

		public override void WriteDouble(double d)
		{
			BinaryPrimitives.WriteDoubleLittleEndian(buf, d);
			trans.Write(buf, 0, 8);
		}

		public override void WriteBinary(byte[] b)
		{
			WriteVarint32((uint)b.Length);
			trans.Write(b, 0, b.Length);
		}

		#endregion

		#region Reading

		private byte ReadByteDirect()
		{
			trans.ReadAll(buf, 0, 1);
			return buf[0];
		}

		private uint ReadVarint32()
		{
			uint result = 0;
			int shift = 0;
			while (true) {
				byte b = ReadByteDirect();
				result |= (uint)(b & 0x7F) << shift;
				if ((b & 0x80) == 0)
					return result;
				shift += 7;
				if (shift > 28)
					throw new TProtocolException(TProtocolException.INVALID_DATA, "Varint too long");
			}
		}

		private ulong ReadVarint64()
		{
			ulong result = 0;
			int shift = 0;
			while (true) {
				byte b = ReadByteDirect();
				result |= (ulong)(b & 0x7F) << shift;
				if ((b & 0x80) == 0)
					return result;
				shift += 7;
				if (shift > 63)
					throw new TProtocolException(TProtocolException.INVALID_DATA, "Varint too long");
			}
		}

		private static int ZigzagToInt(uint n)
		{
			return (int)(n >> 1) ^ -(int)(n & 1);
		}

		private static long ZigzagToLong(ulong n)
		{
			return (long)(n >> 1) ^ -(long)(n & 1);
		}

		public override TStruct ReadStructBegin()
		{
			lastFieldStack.Push(lastFieldId);
			lastFieldId = 0;
			return new TStruct("");
		}

		public override void ReadStructEnd()
		{
			lastFieldId = lastFieldStack.Pop();
		}

		public override TField ReadFieldBegin()
		{
			byte type = ReadByteDirect();
			if (type == CT_STOP)
				return new TField("", TType.Stop, 0);
			short modifier = (short)((type & 0xF0) >> 4);
			short fieldId = modifier == 0 ? ReadI16() : (short)(lastFieldId + modifier);
			byte compactType = (byte)(type & 0x0F);
			TField field = new TField("", GetTType(compactType), fieldId);
			if (compactType == CT_BOOLEAN_TRUE || compactType == CT_BOOLEAN_FALSE)
				boolValue = compactType == CT_BOOLEAN_TRUE;
			lastFieldId = field.ID;
			return field;
		}

		public override void ReadFieldEnd() { }

		public override TMap ReadMapBegin()
		{
			int size = (int)ReadVarint32();
			CheckSize(size);
			if (size == 0)
				return new TMap(TType.Stop, TType.Stop, 0);
			byte keyAndValueType = ReadByteDirect();
			return new TMap(GetTType((byte)(keyAndValueType >> 4)), GetTType((byte)(keyAndValueType & 0x0F)), size);
		}

		public override void ReadMapEnd() { }

		public override TList ReadListBegin()
		{
			byte sizeAndType = ReadByteDirect();
			int size = (sizeAndType >> 4) & 0x0F;
			if (size == 15)
				size = (int)ReadVarint32();
			CheckSize(size);
			return new TList(GetTType((byte)(sizeAndType & 0x0F)), size);
		}

		public override void ReadListEnd() { }

		public override TSet ReadSetBegin()
		{
			TList list = ReadListBegin();
			return new TSet(list.ElementType, list.Count);
		}

		public override void ReadSetEnd() { }

		public override bool ReadBool()
		{
			if (boolValue != null) {
				bool result = boolValue.Value;
				boolValue = null;
				return result;
			}
			return ReadByteDirect() == CT_BOOLEAN_TRUE;
		}

		public override sbyte ReadByte()
		{
			return (sbyte)ReadByteDirect();
		}

		public override short ReadI16()
		{
			return (short)ZigzagToInt(ReadVarint32());
		}

		public override int ReadI32()
		{
			return ZigzagToInt(ReadVarint32());
		}

		public override long ReadI64()
		{
			return ZigzagToLong(ReadVarint64());
		}

		public override double ReadDouble()
		{
			trans.ReadAll(buf, 0, 8);
			return BinaryPrimitives.ReadDoubleLittleEndian(buf);
		}

		public override byte[] ReadBinary()
		{
			return ReadBytes((int)ReadVarint32());
		}

		#endregion
	}
}
