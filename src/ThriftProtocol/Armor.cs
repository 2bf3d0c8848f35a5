/*
 * Defines an armor item record whose five fields are all required, with no optional fields or
 * presence flags. Read fills the instance from a TProtocol and throws if any field is absent or
 * has the wrong wire type. Write always emits all five fields in ID order, so an instance built
 * with the five-argument constructor round-trips through Write and Read.
 */
namespace ThriftProtocol {
	using System;	using System.Text;
	using Thrift;
	using Thrift.Collections;
	using Thrift.Protocol;
	using Thrift.Transport;

	[Serializable]
	public partial class Armor : TAbstractBase, TBase
	{

		public Armor() {
		}

		/// <summary>
		/// Sets every field, so the result already meets Read's requirement that all five are
		/// present.
		/// </summary>
		public Armor(string instanceId, int definitionId, int level, int hp, int sellPrice) : this() {
			this.InstanceId = instanceId;
			this.DefinitionId = definitionId;
			this.Level = level;
			this.Hp = hp;
			this.SellPrice = sellPrice;
		}

		public string InstanceId { get; set; }

		public int DefinitionId { get; set; }

		public int Level { get; set; }

		public int Hp { get; set; }

		public int SellPrice { get; set; }

		/// <summary>
		/// Reads fields in any order until Stop. Unknown IDs, and known IDs with the wrong wire
		/// type, are skipped, and a repeated ID keeps its last value.
		/// </summary>
		public void Read (TProtocol iprot)
		{
			bool isset_instanceId = false;
			bool isset_definitionId = false;
			bool isset_level = false;
			bool isset_hp = false;
			bool isset_sellPrice = false;
			TField field;
			iprot.ReadStructBegin();
			while (true)
			{
				field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
				case 1:
					if (field.Type == TType.String) {
						this.InstanceId = iprot.ReadString();
						isset_instanceId = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.I32) {
						this.DefinitionId = iprot.ReadI32();
						isset_definitionId = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == TType.I32) {
						this.Level = iprot.ReadI32();
						isset_level = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == TType.I32) {
						this.Hp = iprot.ReadI32();
						isset_hp = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == TType.I32) {
						this.SellPrice = iprot.ReadI32();
						isset_sellPrice = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
			// Runs after ReadStructEnd, so a struct missing, say, field 4 is fully consumed before
			// INVALID_DATA is raised.
			if (!isset_instanceId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_definitionId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_level)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_hp)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_sellPrice)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Writes IDs 1 through 5 with no presence checks, then the Stop marker that ends Read's
		/// loop on the other side.
		/// </summary>
		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("Armor");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "instanceId";
			field.Type = TType.String;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(InstanceId);
			oprot.WriteFieldEnd();
			field.Name = "definitionId";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(DefinitionId);
			oprot.WriteFieldEnd();
			field.Name = "level";
			field.Type = TType.I32;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Level);
			oprot.WriteFieldEnd();
			field.Name = "hp";
			field.Type = TType.I32;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Hp);
			oprot.WriteFieldEnd();
			field.Name = "sellPrice";
			field.Type = TType.I32;
			field.ID = 5;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(SellPrice);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			StringBuilder __sb = new StringBuilder("Armor(");
			__sb.Append("InstanceId: ");
			__sb.Append(InstanceId);
			__sb.Append(",DefinitionId: ");
			__sb.Append(DefinitionId);
			__sb.Append(",Level: ");
			__sb.Append(Level);
			__sb.Append(",Hp: ");
			__sb.Append(Hp);
			__sb.Append(",SellPrice: ");
			__sb.Append(SellPrice);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
