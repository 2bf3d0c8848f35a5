/*
 * Defines a ranged-weapon record that converts to and from the Thrift wire format through a
 * TProtocol. Eleven fields are required: Read rejects input that lacks any of them, and Write
 * always emits them. The remaining thirteen fields are optional. Each optional field has a flag in
 * the shared __isset struct, which its property setter turns on. Write consults those flags to
 * decide which optional fields go on the wire, while Read sets the flags indirectly by assigning
 * through the same setters.
 */
namespace ThriftDataModel {
	using System;	using System.Text;
	using Thrift;
	using Thrift.Collections;
	using Thrift.Protocol;
	using Thrift.Transport;

	[Serializable]
	public partial class WeaponRanged : TAbstractBase, TBase
	{

		/// <summary>
		/// Presence flags for the thirteen optional fields only; required fields have no entry
		/// here. A flag is true once its property setter has run, even if the value assigned equals
		/// the type default (0, false or null).
		/// </summary>
		[Serializable]
		public struct Isset {
			public bool energonAffinity;
			public bool bundleId;
			public bool gearMod1;
			public bool gearMod2;
			public bool gearMod3;
			public bool gearMod4;
			public bool gearMod5;
			public bool gearMod6;
			public bool isDefault;
			public bool minSellPrice;
			public bool maxSellPrice;
			public bool audioType;
			public bool characterReqId;
		}

		/// <summary>
		/// Leaves every int at 0, every string null and every __isset flag false, which is the
		/// state Read starts from when it fills a fresh instance.
		/// </summary>
		public WeaponRanged() {
		}

		/// <summary>
		/// Assigns only the eleven required fields, so an instance built this way has no optional
		/// field flagged and Write emits none of them until a setter runs.
		/// </summary>
		public WeaponRanged(int weaponId, string weapon, string asset, string type, string name, int rarity, int dpMin, int dpMax, int rateOfFire, int maxLevel, string thumbnailAsset) : this() {
			this.WeaponId = weaponId;
			this.Weapon = weapon;
			this.Asset = asset;
			this.Type = type;
			this.Name = name;
			this.Rarity = rarity;
			this.DpMin = dpMin;
			this.DpMax = dpMax;
			this.RateOfFire = rateOfFire;
			this.MaxLevel = maxLevel;
			this.ThumbnailAsset = thumbnailAsset;
		}

		/// <summary>
		/// Required fields use plain auto-properties with no presence tracking; Read enforces their
		/// presence and Write emits them unconditionally.
		/// </summary>
		public int WeaponId { get; set; }

		public string Weapon { get; set; }

		public string Asset { get; set; }

		public string Type { get; set; }

		public string Name { get; set; }

		public int Rarity { get; set; }

		public int DpMin { get; set; }

		public int DpMax { get; set; }

		public int RateOfFire { get; set; }

		public int MaxLevel { get; set; }

		/// <summary>
		/// Optional fields keep a private backing field so the setter can record presence in
		/// __isset before storing the value; the getter returns the stored value whether or not the
		/// flag is set.
		/// </summary>
		private string _energonAffinity;
		public string EnergonAffinity
		{
			get
			{
				return this._energonAffinity;
			}
			set
			{
				this.__isset.energonAffinity = true;
				this._energonAffinity = value;
			}
		}

		private int _bundleId;
		public int BundleId
		{
			get
			{
				return this._bundleId;
			}
			set
			{
				this.__isset.bundleId = true;
				this._bundleId = value;
			}
		}

		private int _gearMod1;
		public int GearMod1
		{
			get
			{
				return this._gearMod1;
			}
			set
			{
				this.__isset.gearMod1 = true;
				this._gearMod1 = value;
			}
		}

		private int _gearMod2;
		public int GearMod2
		{
			get
			{
				return this._gearMod2;
			}
			set
			{
				this.__isset.gearMod2 = true;
				this._gearMod2 = value;
			}
		}

		private int _gearMod3;
		public int GearMod3
		{
			get
			{
				return this._gearMod3;
			}
			set
			{
				this.__isset.gearMod3 = true;
				this._gearMod3 = value;
			}
		}

		private int _gearMod4;
		public int GearMod4
		{
			get
			{
				return this._gearMod4;
			}
			set
			{
				this.__isset.gearMod4 = true;
				this._gearMod4 = value;
			}
		}

		private int _gearMod5;
		public int GearMod5
		{
			get
			{
				return this._gearMod5;
			}
			set
			{
				this.__isset.gearMod5 = true;
				this._gearMod5 = value;
			}
		}

		private int _gearMod6;
		public int GearMod6
		{
			get
			{
				return this._gearMod6;
			}
			set
			{
				this.__isset.gearMod6 = true;
				this._gearMod6 = value;
			}
		}

		/// <summary>
		/// Required despite sitting among the optional properties: it has no __isset flag, Read
		/// throws without field 25, and Write always emits it.
		/// </summary>
		public string ThumbnailAsset { get; set; }

		/// <summary>
		/// Assigning false still flags the field, so an explicit false is written while a
		/// never-assigned value is omitted.
		/// </summary>
		private bool _isDefault;
		public bool IsDefault
		{
			get
			{
				return this._isDefault;
			}
			set
			{
				this.__isset.isDefault = true;
				this._isDefault = value;
			}
		}

		private int _minSellPrice;
		public int MinSellPrice
		{
			get
			{
				return this._minSellPrice;
			}
			set
			{
				this.__isset.minSellPrice = true;
				this._minSellPrice = value;
			}
		}

		private int _maxSellPrice;
		public int MaxSellPrice
		{
			get
			{
				return this._maxSellPrice;
			}
			set
			{
				this.__isset.maxSellPrice = true;
				this._maxSellPrice = value;
			}
		}

		private string _audioType;
		public string AudioType
		{
			get
			{
				return this._audioType;
			}
			set
			{
				this.__isset.audioType = true;
				this._audioType = value;
			}
		}

		private int _characterReqId;
		public int CharacterReqId
		{
			get
			{
				return this._characterReqId;
			}
			set
			{
				this.__isset.characterReqId = true;
				this._characterReqId = value;
			}
		}

		/// <summary>
		/// Public mutable field, not a property, so callers can edit individual flags in place;
		/// clearing a flag drops that field from Write output while its stored value stays
		/// readable.
		/// </summary>
		public Isset __isset;

		/// <summary>
		/// Consumes one struct from the protocol, dispatching each field by ID and checking its
		/// wire type. Fields can arrive in any order, and a repeated ID overwrites the earlier
		/// value. Read never clears __isset, so any optional flags already set on this instance
		/// remain set after the call.
		/// </summary>
		public void Read (TProtocol iprot)
		{
			// Per-call tracking for the required fields, which have no __isset entries; they stay
			// false unless a field with the right ID and type is actually read.
			bool isset_weaponId = false;
			bool isset_weapon = false;
			bool isset_asset = false;
			bool isset_type = false;
			bool isset_name = false;
			bool isset_rarity = false;
			bool isset_dpMin = false;
			bool isset_dpMax = false;
			bool isset_rateOfFire = false;
			bool isset_maxLevel = false;
			bool isset_thumbnailAsset = false;
			TField field;
			iprot.ReadStructBegin();
			while (true)
			{
				field = iprot.ReadFieldBegin();
				// A Stop marker ends the field list; without this break the loop would never
				// terminate.
				if (field.Type == TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
				case 1:
					// A known ID with an unexpected wire type is skipped rather than read. For a
					// required field this leaves its local flag false, so, for example, field 1
					// sent as a string makes Read throw after the loop.
					if (field.Type == TType.I32) {
						this.WeaponId = iprot.ReadI32();
						isset_weaponId = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.String) {
						this.Weapon = iprot.ReadString();
						isset_weapon = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == TType.String) {
						this.Asset = iprot.ReadString();
						isset_asset = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == TType.String) {
						this.Type = iprot.ReadString();
						isset_type = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == TType.String) {
						this.Name = iprot.ReadString();
						isset_name = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 7:
					if (field.Type == TType.I32) {
						this.Rarity = iprot.ReadI32();
						isset_rarity = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 11:
					if (field.Type == TType.I32) {
						this.DpMin = iprot.ReadI32();
						isset_dpMin = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 12:
					if (field.Type == TType.I32) {
						this.DpMax = iprot.ReadI32();
						isset_dpMax = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 13:
					if (field.Type == TType.I32) {
						this.RateOfFire = iprot.ReadI32();
						isset_rateOfFire = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 15:
					if (field.Type == TType.I32) {
						this.MaxLevel = iprot.ReadI32();
						isset_maxLevel = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 17:
					if (field.Type == TType.String) {
						// Optional fields are assigned through their properties, which also sets
						// the matching __isset flag, so a round-tripped object writes the same
						// optional fields back out.
						this.EnergonAffinity = iprot.ReadString();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 18:
					if (field.Type == TType.I32) {
						this.BundleId = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 19:
					if (field.Type == TType.I32) {
						this.GearMod1 = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 20:
					if (field.Type == TType.I32) {
						this.GearMod2 = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 21:
					if (field.Type == TType.I32) {
						this.GearMod3 = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 22:
					if (field.Type == TType.I32) {
						this.GearMod4 = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 23:
					if (field.Type == TType.I32) {
						this.GearMod5 = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 24:
					if (field.Type == TType.I32) {
						this.GearMod6 = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 25:
					if (field.Type == TType.String) {
						this.ThumbnailAsset = iprot.ReadString();
						isset_thumbnailAsset = true;
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 26:
					if (field.Type == TType.Bool) {
						this.IsDefault = iprot.ReadBool();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 27:
					if (field.Type == TType.I32) {
						this.MinSellPrice = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 28:
					if (field.Type == TType.I32) {
						this.MaxSellPrice = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 29:
					if (field.Type == TType.String) {
						this.AudioType = iprot.ReadString();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 30:
					if (field.Type == TType.I32) {
						this.CharacterReqId = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				// IDs not listed, such as 6, 14 or 16, are skipped by type so the reader stays
				// aligned with the next field header.
				default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
			// The checks run only after ReadStructEnd, so the whole struct is consumed before
			// INVALID_DATA is thrown; the fields already read are left assigned on this instance.
			if (!isset_weaponId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_weapon)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_asset)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_type)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_name)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_rarity)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_dpMin)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_dpMax)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_rateOfFire)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_maxLevel)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_thumbnailAsset)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Emits fields in ascending ID order and reuses a single TField, overwriting its name,
		/// type and ID before each header. The eleven required fields are written unconditionally,
		/// and each optional field is written only if its presence check passes.
		/// </summary>
		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("WeaponRanged");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "weaponId";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(WeaponId);
			oprot.WriteFieldEnd();
			field.Name = "weapon";
			field.Type = TType.String;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Weapon);
			oprot.WriteFieldEnd();
			field.Name = "asset";
			field.Type = TType.String;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Asset);
			oprot.WriteFieldEnd();
			field.Name = "type";
			field.Type = TType.String;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Type);
			oprot.WriteFieldEnd();
			field.Name = "name";
			field.Type = TType.String;
			field.ID = 5;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Name);
			oprot.WriteFieldEnd();
			field.Name = "rarity";
			field.Type = TType.I32;
			field.ID = 7;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Rarity);
			oprot.WriteFieldEnd();
			field.Name = "dpMin";
			field.Type = TType.I32;
			field.ID = 11;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(DpMin);
			oprot.WriteFieldEnd();
			field.Name = "dpMax";
			field.Type = TType.I32;
			field.ID = 12;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(DpMax);
			oprot.WriteFieldEnd();
			field.Name = "rateOfFire";
			field.Type = TType.I32;
			field.ID = 13;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(RateOfFire);
			oprot.WriteFieldEnd();
			field.Name = "maxLevel";
			field.Type = TType.I32;
			field.ID = 15;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(MaxLevel);
			oprot.WriteFieldEnd();
			// Optional strings need both a non-null value and a set flag, so assigning null
			// through the setter flags the field but still leaves it out.
			if (EnergonAffinity != null && __isset.energonAffinity) {
				field.Name = "energonAffinity";
				field.Type = TType.String;
				field.ID = 17;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(EnergonAffinity);
				oprot.WriteFieldEnd();
			}
			// Optional ints depend only on the flag, so an assigned 0 is written while an
			// unassigned 0 is not.
			if (__isset.bundleId) {
				field.Name = "bundleId";
				field.Type = TType.I32;
				field.ID = 18;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(BundleId);
				oprot.WriteFieldEnd();
			}
			if (__isset.gearMod1) {
				field.Name = "gearMod1";
				field.Type = TType.I32;
				field.ID = 19;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GearMod1);
				oprot.WriteFieldEnd();
			}
			if (__isset.gearMod2) {
				field.Name = "gearMod2";
				field.Type = TType.I32;
				field.ID = 20;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GearMod2);
				oprot.WriteFieldEnd();
			}
			if (__isset.gearMod3) {
				field.Name = "gearMod3";
				field.Type = TType.I32;
				field.ID = 21;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GearMod3);
				oprot.WriteFieldEnd();
			}
			if (__isset.gearMod4) {
				field.Name = "gearMod4";
				field.Type = TType.I32;
				field.ID = 22;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GearMod4);
				oprot.WriteFieldEnd();
			}
			if (__isset.gearMod5) {
				field.Name = "gearMod5";
				field.Type = TType.I32;
				field.ID = 23;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GearMod5);
				oprot.WriteFieldEnd();
			}
			if (__isset.gearMod6) {
				field.Name = "gearMod6";
				field.Type = TType.I32;
				field.ID = 24;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GearMod6);
				oprot.WriteFieldEnd();
			}
			// Written between IDs 24 and 26 to keep ascending ID order, with no presence check
			// because the field is required.
			field.Name = "thumbnailAsset";
			field.Type = TType.String;
			field.ID = 25;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(ThumbnailAsset);
			oprot.WriteFieldEnd();
			if (__isset.isDefault) {
				field.Name = "isDefault";
				field.Type = TType.Bool;
				field.ID = 26;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsDefault);
				oprot.WriteFieldEnd();
			}
			if (__isset.minSellPrice) {
				field.Name = "minSellPrice";
				field.Type = TType.I32;
				field.ID = 27;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(MinSellPrice);
				oprot.WriteFieldEnd();
			}
			if (__isset.maxSellPrice) {
				field.Name = "maxSellPrice";
				field.Type = TType.I32;
				field.ID = 28;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(MaxSellPrice);
				oprot.WriteFieldEnd();
			}
			if (AudioType != null && __isset.audioType) {
				field.Name = "audioType";
				field.Type = TType.String;
				field.ID = 29;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(AudioType);
				oprot.WriteFieldEnd();
			}
			if (__isset.characterReqId) {
				field.Name = "characterReqId";
				field.Type = TType.I32;
				field.ID = 30;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(CharacterReqId);
				oprot.WriteFieldEnd();
			}
			// The Stop marker is what Read's loop waits for; without it a reader would continue
			// into whatever bytes follow.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Lists every field regardless of __isset, so unset ints print as 0, IsDefault prints as
		/// True or False, and null strings add nothing after their label.
		/// </summary>
		public override string ToString() {
			StringBuilder __sb = new StringBuilder("WeaponRanged(");
			__sb.Append("WeaponId: ");
			__sb.Append(WeaponId);
			__sb.Append(",Weapon: ");
			__sb.Append(Weapon);
			__sb.Append(",Asset: ");
			__sb.Append(Asset);
			__sb.Append(",Type: ");
			__sb.Append(Type);
			__sb.Append(",Name: ");
			__sb.Append(Name);
			__sb.Append(",Rarity: ");
			__sb.Append(Rarity);
			__sb.Append(",DpMin: ");
			__sb.Append(DpMin);
			__sb.Append(",DpMax: ");
			__sb.Append(DpMax);
			__sb.Append(",RateOfFire: ");
			__sb.Append(RateOfFire);
			__sb.Append(",MaxLevel: ");
			__sb.Append(MaxLevel);
			__sb.Append(",EnergonAffinity: ");
			__sb.Append(EnergonAffinity);
			__sb.Append(",BundleId: ");
			__sb.Append(BundleId);
			__sb.Append(",GearMod1: ");
			__sb.Append(GearMod1);
			__sb.Append(",GearMod2: ");
			__sb.Append(GearMod2);
			__sb.Append(",GearMod3: ");
			__sb.Append(GearMod3);
			__sb.Append(",GearMod4: ");
			__sb.Append(GearMod4);
			__sb.Append(",GearMod5: ");
			__sb.Append(GearMod5);
			__sb.Append(",GearMod6: ");
			__sb.Append(GearMod6);
			__sb.Append(",ThumbnailAsset: ");
			__sb.Append(ThumbnailAsset);
			__sb.Append(",IsDefault: ");
			__sb.Append(IsDefault);
			__sb.Append(",MinSellPrice: ");
			__sb.Append(MinSellPrice);
			__sb.Append(",MaxSellPrice: ");
			__sb.Append(MaxSellPrice);
			__sb.Append(",AudioType: ");
			__sb.Append(AudioType);
			__sb.Append(",CharacterReqId: ");
			__sb.Append(CharacterReqId);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
