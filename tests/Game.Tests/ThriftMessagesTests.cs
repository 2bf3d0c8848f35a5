using System;
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;

public class ThriftMessagesTests
{
	static TProtocol Open(Stream stream)
	{
		return new TCompactProtocol(new TStreamTransport(stream, stream));
	}

	static T ReadBack<T>(TAbstractBase written) where T : TBase, new()
	{
		var stream = new MemoryStream();
		written.Write(Open(stream));
		stream.Position = 0;
		var read = new T();
		read.Read(Open(stream));
		Assert.Equal(stream.Length, stream.Position);
		return read;
	}

	[Fact]
	public void GeneratedMessagesRoundTrip()
	{
		var armor = new ThriftProtocol.Armor("a-\u00e9\u4e2d-1", 7, -3, int.MaxValue, int.MinValue);
		Assert.Equal(armor.ToString(), ReadBack<ThriftProtocol.Armor>(armor).ToString());

		var update = new ThriftProtocol.BinaryUpdateParams("http://127.0.0.1/update");
		Assert.Equal(update.UpdateUrl, ReadBack<ThriftProtocol.BinaryUpdateParams>(update).UpdateUrl);

		var stats = new ThriftProtocol.UserStats("", long.MinValue, 1L << 40) { CreatedAt = -1, FacebookId = "fb", CompletedTutorial = false };
		var statsRead = ReadBack<ThriftProtocol.UserStats>(stats);
		Assert.Equal(stats.ToString(), statsRead.ToString());
		Assert.True(statsRead.__isset.completedTutorial);
		Assert.False(statsRead.__isset.mobageThumbnailUrl);

		var weapon = new ThriftDataModel.WeaponRanged(12, "w", "asset", "type", "name", 3, 10, 20, 300, 25, "thumb") {
			EnergonAffinity = "blue", BundleId = 2, GearMod1 = 1, GearMod2 = 2, GearMod3 = 3, GearMod4 = 4, GearMod5 = 5,
			GearMod6 = -6, IsDefault = true, MinSellPrice = 100, MaxSellPrice = 70000, AudioType = "laser", CharacterReqId = 9 };
		var weaponRead = ReadBack<ThriftDataModel.WeaponRanged>(weapon);
		Assert.Equal(weapon.ToString(), weaponRead.ToString());
		Assert.True(weaponRead.__isset.isDefault && weaponRead.__isset.characterReqId);

		var bare = new ThriftDataModel.WeaponRanged(1, "w", "a", "t", "n", 1, 1, 2, 3, 4, "th");
		var bareRead = ReadBack<ThriftDataModel.WeaponRanged>(bare);
		Assert.Equal(bare.ToString(), bareRead.ToString());
		Assert.False(bareRead.__isset.isDefault || bareRead.__isset.bundleId || bareRead.__isset.audioType);
	}

	static void Field(TProtocol p, TType type, short id)
	{
		p.WriteFieldBegin(new TField("", type, id));
	}

	[Fact]
	public void MissingRequiredFieldIsInvalidData()
	{
		var stream = new MemoryStream();
		var p = Open(stream);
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
		var e = Assert.Throws<TProtocolException>(() => new ThriftProtocol.Armor().Read(Open(stream)));
		Assert.Equal(TProtocolException.INVALID_DATA, e.Type);
		Assert.Equal(stream.Length, stream.Position);
	}
}
