/*
 * Defines a one-field message carrying an update URL string as Thrift field 1. Write always emits
 * the field, and Read requires it, skipping any other IDs it encounters.
 */
namespace ThriftProtocol {
	using System;	using System.Text;
	using Thrift;
	using Thrift.Collections;
	using Thrift.Protocol;
	using Thrift.Transport;

	[Serializable]
	public partial class BinaryUpdateParams : TAbstractBase, TBase
	{

		public BinaryUpdateParams() {
		}

		public BinaryUpdateParams(string updateUrl) : this() {
			this.UpdateUrl = updateUrl;
		}

		public string UpdateUrl { get; set; }

		public void Read (TProtocol iprot)
		{
			bool isset_updateUrl = false;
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
						this.UpdateUrl = iprot.ReadString();
						isset_updateUrl = true;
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
			// A field 1 that arrives with a non-string type is skipped, which leaves the flag
			// false and makes Read throw even though an ID 1 was present.
			if (!isset_updateUrl)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("BinaryUpdateParams");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "updateUrl";
			field.Type = TType.String;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(UpdateUrl);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			StringBuilder __sb = new StringBuilder("BinaryUpdateParams(");
			__sb.Append("UpdateUrl: ");
			__sb.Append(UpdateUrl);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
