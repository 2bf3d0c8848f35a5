// Stands in for the Apache Thrift C# runtime (synchronous 0.9-era API), written from the callers in src/:
// the struct interfaces, wire types, header records, protocol base class, skipping and protocol errors that
// the generated classes in src/ThriftProtocol and src/ThriftDataModel call.
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
	public interface TAbstractBase
	{
		void Write(TProtocol oprot);
	}

	public interface TBase : TAbstractBase
	{
		void Read(TProtocol iprot);
	}

	/// <summary>
	/// Thrift's own TType also has Void = 1; this stub leaves that value out, so the enum has no
	/// member for it.
	/// </summary>
	public enum TType : byte
	{
		Stop = 0,
		Bool = 2,
		Byte = 3,
		Double = 4,
		I16 = 6,
		I32 = 8,
		I64 = 10,
		String = 11,
		Struct = 12,
		Map = 13,
		Set = 14,
		List = 15
	}

	public struct TField
	{
		public TField(string name, TType type, short id)
		{
			Name = name;
			Type = type;
			ID = id;
		}

		public string Name { get; set; }

		public TType Type { get; set; }

		public short ID { get; set; }
	}

	public struct TStruct
	{
		public TStruct(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
	}

	public struct TList
	{
		public TList(TType elementType, int count)
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }

		public int Count { get; set; }
	}

	public struct TSet
	{
		public TSet(TType elementType, int count)
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }

		public int Count { get; set; }
	}

	public struct TMap
	{
		public TMap(TType keyType, TType valueType, int count)
		{
			KeyType = keyType;
			ValueType = valueType;
			Count = count;
		}

		public TType KeyType { get; set; }

		public TType ValueType { get; set; }

		public int Count { get; set; }
	}

	/// <summary>
	/// Unlike Thrift's TProtocol, this stub declares no WriteByte and no message calls
	/// (WriteMessageBegin, ReadMessageBegin and their ends), so a subclass can read single bytes
	/// but not write them.
	/// </summary>
	public abstract class TProtocol
	{
		protected TTransport trans;

		protected TProtocol(TTransport trans)
		{
			this.trans = trans;
		}

		public abstract void WriteStructBegin(TStruct struc);
		public abstract void WriteStructEnd();
		public abstract void WriteFieldBegin(TField field);
		public abstract void WriteFieldEnd();
		public abstract void WriteFieldStop();
		public abstract void WriteMapBegin(TMap map);
		public abstract void WriteMapEnd();
		public abstract void WriteListBegin(TList list);
		public abstract void WriteListEnd();
		public abstract void WriteSetBegin(TSet set);
		public abstract void WriteSetEnd();
		public abstract void WriteBool(bool b);
		public abstract void WriteI16(short i16);
		public abstract void WriteI32(int i32);
		public abstract void WriteI64(long i64);
		public abstract void WriteDouble(double d);
		public abstract void WriteBinary(byte[] b);

		public virtual void WriteString(string s)
		{
			WriteBinary(Encoding.UTF8.GetBytes(s));
		}

		public abstract TStruct ReadStructBegin();
		public abstract void ReadStructEnd();
		public abstract TField ReadFieldBegin();
		public abstract void ReadFieldEnd();
		public abstract TMap ReadMapBegin();
		public abstract void ReadMapEnd();
		public abstract TList ReadListBegin();
		public abstract void ReadListEnd();
		public abstract TSet ReadSetBegin();
		public abstract void ReadSetEnd();
		public abstract bool ReadBool();
		public abstract sbyte ReadByte();
		public abstract short ReadI16();
		public abstract int ReadI32();
		public abstract long ReadI64();
		public abstract double ReadDouble();
		public abstract byte[] ReadBinary();

		public virtual string ReadString()
		{
			return Encoding.UTF8.GetString(ReadBinary());
		}

		// Reads a byte array of a size taken from the wire, refusing sizes below zero.
		protected byte[] ReadBytes(int size)
		{
			if (size < 0)
				throw new TProtocolException(TProtocolException.NEGATIVE_SIZE, "Negative length: " + size);
			byte[] buf = new byte[size];
			trans.ReadAll(buf, 0, size);
			return buf;
		}

		protected static void CheckSize(int size)
		{
			if (size < 0)
				throw new TProtocolException(TProtocolException.NEGATIVE_SIZE, "Negative size: " + size);
		}
	}

	public static class TProtocolUtil
	{
		private const int DefaultMaxDepth = 64;

		// Reads past one value of the given type, walking into structs and containers.
		public static void Skip(TProtocol prot, TType type)
		{
			Skip(prot, type, DefaultMaxDepth);
		}

		private static void Skip(TProtocol prot, TType type, int depth)
		{
			if (depth <= 0)
				throw new TProtocolException(TProtocolException.DEPTH_LIMIT, "Depth limit exceeded");
			switch (type) {
			case TType.Bool:
				prot.ReadBool();
				break;
			case TType.Byte:
				prot.ReadByte();
				break;
			case TType.I16:
				prot.ReadI16();
				break;
			case TType.I32:
				prot.ReadI32();
				break;
			case TType.I64:
				prot.ReadI64();
				break;
			case TType.Double:
				prot.ReadDouble();
				break;
			case TType.String:
				prot.ReadBinary();
				break;
			case TType.Struct:
				prot.ReadStructBegin();
				while (true) {
					TField field = prot.ReadFieldBegin();
					if (field.Type == TType.Stop)
						break;
					Skip(prot, field.Type, depth - 1);
					prot.ReadFieldEnd();
				}
				prot.ReadStructEnd();
				break;
			case TType.Map:
				TMap map = prot.ReadMapBegin();
				for (int i = 0; i < map.Count; i++) {
					Skip(prot, map.KeyType, depth - 1);
					Skip(prot, map.ValueType, depth - 1);
				}
				prot.ReadMapEnd();
				break;
			case TType.Set:
				TSet set = prot.ReadSetBegin();
				for (int i = 0; i < set.Count; i++)
					Skip(prot, set.ElementType, depth - 1);
				prot.ReadSetEnd();
				break;
			case TType.List:
				TList list = prot.ReadListBegin();
				for (int i = 0; i < list.Count; i++)
					Skip(prot, list.ElementType, depth - 1);
				prot.ReadListEnd();
				break;
			default:
				throw new TProtocolException(TProtocolException.INVALID_DATA, "Unknown type: " + (int)type);
			}
		}
	}

	/// <summary>
	/// Thrift's TProtocolException also defines SIZE_LIMIT = 3, BAD_VERSION = 4 and NOT_IMPLEMENTED
	/// = 5; this stub keeps only the four codes shown, so those numbers have no named constant
	/// here.
	/// </summary>
	public class TProtocolException : TException
	{
		public const int UNKNOWN = 0;
		public const int INVALID_DATA = 1;
		public const int NEGATIVE_SIZE = 2;
		public const int DEPTH_LIMIT = 6;

		protected int type_ = UNKNOWN;

		public TProtocolException(int type)
		{
			type_ = type;
		}

		public TProtocolException(int type, string message) : base(message)
		{
			type_ = type;
		}

		public int Type { get { return type_; } }
	}
}
