// Stands in for the Apache Thrift C# runtime (synchronous 0.9-era API), written from the callers in src/:
// the binary protocol (big-endian fixed-width values, type byte and i16 id per field, i32 sizes).
using System.Buffers.Binary;
using Thrift.Transport;

namespace Thrift.Protocol
{
	public class TBinaryProtocol : TProtocol
	{
		private readonly byte[] buf = new byte[8];

		public TBinaryProtocol(TTransport trans) : base(trans)
		{
		}

		#region Writing

		public override void WriteStructBegin(TStruct struc) { }

		public override void WriteStructEnd() { }

		public override void WriteFieldBegin(TField field)
		{
			WriteByte((sbyte)field.Type);
			WriteI16(field.ID);
		}

		public override void WriteFieldEnd() { }

		public override void WriteFieldStop()
		{
			WriteByte((sbyte)TType.Stop);
		}

		public override void WriteMapBegin(TMap map)
		{
			WriteByte((sbyte)map.KeyType);
			WriteByte((sbyte)map.ValueType);
			WriteI32(map.Count);
		}

		public override void WriteMapEnd() { }

		public override void WriteListBegin(TList list)
		{
			WriteByte((sbyte)list.ElementType);
			WriteI32(list.Count);
		}

		public override void WriteListEnd() { }

		public override void WriteSetBegin(TSet set)
		{
			WriteByte((sbyte)set.ElementType);
			WriteI32(set.Count);
		}

		public override void WriteSetEnd() { }

		public override void WriteBool(bool b)
		{
			WriteByte(b ? (sbyte)1 : (sbyte)0);
		}

		public override void WriteByte(sbyte b)
		{
			buf[0] = (byte)b;
			trans.Write(buf, 0, 1);
		}

		public override void WriteI16(short i16)
		{
			BinaryPrimitives.WriteInt16BigEndian(buf, i16);
			trans.Write(buf, 0, 2);
		}

		public override void WriteI32(int i32)
		{
			BinaryPrimitives.WriteInt32BigEndian(buf, i32);
			trans.Write(buf, 0, 4);
		}

		public override void WriteI64(long i64)
		{
			BinaryPrimitives.WriteInt64BigEndian(buf, i64);
			trans.Write(buf, 0, 8);
		}

		public override void WriteDouble(double d)
		{
			BinaryPrimitives.WriteDoubleBigEndian(buf, d);
			trans.Write(buf, 0, 8);
		}

		public override void WriteBinary(byte[] b)
		{
			WriteI32(b.Length);
			trans.Write(b, 0, b.Length);
		}

		#endregion

		#region Reading

		public override TStruct ReadStructBegin()
		{
			return new TStruct("");
		}

		public override void ReadStructEnd() { }

		public override TField ReadFieldBegin()
		{
			TType type = (TType)ReadByte();
			short id = type == TType.Stop ? (short)0 : ReadI16();
			return new TField("", type, id);
		}

		public override void ReadFieldEnd() { }

		public override TMap ReadMapBegin()
		{
			TType keyType = (TType)ReadByte();
			TType valueType = (TType)ReadByte();
			int size = ReadI32();
			CheckSize(size);
			return new TMap(keyType, valueType, size);
		}

		public override void ReadMapEnd() { }

		public override TList ReadListBegin()
		{
			TType elemType = (TType)ReadByte();
			int size = ReadI32();
			CheckSize(size);
			return new TList(elemType, size);
		}

		public override void ReadListEnd() { }

		public override TSet ReadSetBegin()
		{
			TType elemType = (TType)ReadByte();
			int size = ReadI32();
			CheckSize(size);
			return new TSet(elemType, size);
		}

		public override void ReadSetEnd() { }

		public override bool ReadBool()
		{
			return ReadByte() == 1;
		}

		public override sbyte ReadByte()
		{
			trans.ReadAll(buf, 0, 1);
			return (sbyte)buf[0];
		}

		public override short ReadI16()
		{
			trans.ReadAll(buf, 0, 2);
			return BinaryPrimitives.ReadInt16BigEndian(buf);
		}

		public override int ReadI32()
		{
			trans.ReadAll(buf, 0, 4);
			return BinaryPrimitives.ReadInt32BigEndian(buf);
		}

		public override long ReadI64()
		{
			trans.ReadAll(buf, 0, 8);
			return BinaryPrimitives.ReadInt64BigEndian(buf);
		}

		public override double ReadDouble()
		{
			trans.ReadAll(buf, 0, 8);
			return BinaryPrimitives.ReadDoubleBigEndian(buf);
		}

		public override byte[] ReadBinary()
		{
			return ReadBytes(ReadI32());
		}

		#endregion
	}
}
