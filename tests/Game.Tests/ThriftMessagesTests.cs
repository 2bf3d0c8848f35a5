using System;
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;

public class ThriftMessagesTests
{
	static TProtocol Open(string protocol, Stream stream)
	{
		var transport = new TStreamTransport(stream, stream);
		return protocol == "compact" ? (TProtocol)new TCompactProtocol(transport) : new TBinaryProtocol(transport);
	}

	static T ReadBack<T>(string protocol, TAbstractBase written) where T : TBase, new()
	{
		var stream = new MemoryStream();
		written.Write(Open(protocol, stream));
		stream.Position = 0;
		var read = new T();
		read.Read(Open(protocol, stream));
		Assert.Equal(stream.Length, stream.Position);
		return read;
	}

	[Theory]
	[InlineData("compact")]
	[InlineData("binary")]
	public void GeneratedMessagesRoundTrip(string protocol)
	{
		var armor = new ThriftProtocol.Armor("a-\u00e9\u4e2d-1", 7, -3, int.MaxValue, int.MinValue);
		Assert.Equal(armor.ToString(), ReadBack<ThriftProtocol.Armor>(protocol, armor).ToString());

		var update = new ThriftProtocol.BinaryUpdateParams("http://127.0.0.1/update");
		Assert.Equal(update.UpdateUrl, ReadBack<ThriftProtocol.BinaryUpdateParams>(protocol, update).UpdateUrl);

		var stats = new ThriftProtocol.UserStats("", long.MinValue, 1L << 40) { CreatedAt = -1, FacebookId = "fb", CompletedTutorial = false };
		var statsRead = ReadBack<ThriftProtocol.UserStats>(protocol, stats);
		Assert.Equal(stats.ToString(), statsRead.ToString());
		Assert.True(statsRead.__isset.completedTutorial);
		Assert.False(statsRead.__isset.mobageThumbnailUrl);

		var weapon = new ThriftDataModel.WeaponRanged(12, "w", "asset", "type", "name", 3, 10, 20, 300, 25, "thumb") {
			EnergonAffinity = "blue", BundleId = 2, GearMod1 = 1, GearMod2 = 2, GearMod3 = 3, GearMod4 = 4, GearMod5 = 5,
			GearMod6 = -6, IsDefault = true, MinSellPrice = 100, MaxSellPrice = 70000, AudioType = "laser", CharacterReqId = 9 };
		var weaponRead = ReadBack<ThriftDataModel.WeaponRanged>(protocol, weapon);
		Assert.Equal(weapon.ToString(), weaponRead.ToString());
		Assert.True(weaponRead.__isset.isDefault && weaponRead.__isset.characterReqId);

		var bare = new ThriftDataModel.WeaponRanged(1, "w", "a", "t", "n", 1, 1, 2, 3, 4, "th");
		var bareRead = ReadBack<ThriftDataModel.WeaponRanged>(protocol, bare);
		Assert.Equal(bare.ToString(), bareRead.ToString());
		Assert.False(bareRead.__isset.isDefault || bareRead.__isset.bundleId || bareRead.__isset.audioType);
	}

	static void Field(TProtocol p, TType type, short id)
	{
		p.WriteFieldBegin(new TField("", type, id));
	}

	[Theory]
	[InlineData("compact")]
	[InlineData("binary")]
	public void MissingRequiredFieldIsInvalidData(string protocol)
	{
		var stream = new MemoryStream();
		var p = Open(protocol, stream);
		p.WriteStructBegin(new TStruct("Armor"));
		foreach (short id in new short[] { 2, 3, 4 }) {
			Field(p, TType.I32, id);
			p.WriteI32(id);
		}
		Field(p, TType.String, 1);
		p.WriteString("x");
		p.WriteFieldStop();
		p.WriteStructEnd();
		stream.Position = 0;
		var e = Assert.Throws<TProtocolException>(() => new ThriftProtocol.Armor().Read(Open(protocol, stream)));
		Assert.Equal(TProtocolException.INVALID_DATA, e.Type);
		Assert.Equal(stream.Length, stream.Position);
	}

	[Theory]
	[InlineData("compact")]
	[InlineData("binary")]
	public void UnknownFieldsAndWrongWireTypesAreSkipped(string protocol)
	{
		var stream = new MemoryStream();
		var p = Open(protocol, stream);
		p.WriteStructBegin(new TStruct("UserStats"));
		Field(p, TType.I32, 1);            // userName with the wrong type
		p.WriteI32(5);
		Field(p, TType.Struct, 5);         // unknown nested struct holding a bool, a list of structs and a set
		p.WriteStructBegin(new TStruct("X"));
		Field(p, TType.Bool, 1);
		p.WriteBool(true);
		Field(p, TType.List, 40);
		p.WriteListBegin(new TList(TType.Struct, 16));
		for (int i = 0; i < 16; i++) {
			p.WriteStructBegin(new TStruct("Y"));
			Field(p, TType.Double, 3);
			p.WriteDouble(i + 0.5);
			Field(p, TType.Byte, 4);
			p.WriteByte(-1);
			p.WriteFieldStop();
			p.WriteStructEnd();
		}
		p.WriteListEnd();
		Field(p, TType.Set, 41);
		p.WriteSetBegin(new TSet(TType.I16, 2));
		p.WriteI16(-300);
		p.WriteI16(300);
		p.WriteSetEnd();
		p.WriteFieldStop();
		p.WriteStructEnd();
		Field(p, TType.String, 1);
		p.WriteString("user");
		Field(p, TType.I64, 2);
		p.WriteI64(42);
		Field(p, TType.Map, 300);          // unknown map of lists, then an empty map
		p.WriteMapBegin(new TMap(TType.String, TType.List, 1));
		p.WriteString("k");
		p.WriteListBegin(new TList(TType.Bool, 2));
		p.WriteBool(false);
		p.WriteBool(true);
		p.WriteListEnd();
		p.WriteMapEnd();
		Field(p, TType.Map, 301);
		p.WriteMapBegin(new TMap(TType.I32, TType.I64, 0));
		p.WriteMapEnd();
		Field(p, TType.I64, 3);
		p.WriteI64(-7);
		Field(p, TType.String, 8);         // completedTutorial with the wrong type
		p.WriteString("true");
		Field(p, TType.Bool, 9);           // unknown bool
		p.WriteBool(false);
		p.WriteFieldStop();
		p.WriteStructEnd();
		new ThriftProtocol.BinaryUpdateParams("next").Write(p);
		stream.Position = 0;

		var read = Open(protocol, stream);
		var stats = new ThriftProtocol.UserStats();
		stats.Read(read);
		Assert.Equal("user", stats.UserName);
		Assert.Equal(42, stats.UserId);
		Assert.Equal(-7, stats.LastLogin);
		Assert.False(stats.__isset.completedTutorial);
		var next = new ThriftProtocol.BinaryUpdateParams();
		next.Read(read);
		Assert.Equal("next", next.UpdateUrl);
	}
}
