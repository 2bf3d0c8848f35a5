using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Each test starts from a fresh engine with its own PlayerPrefs folder.</summary>
public abstract class EngineTestBase : IDisposable
{
	protected const float Step = 1f / 30f;
	readonly string folder = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTestBase()
	{
		Player.Reset();
		Player.PersistentDataPath = folder;
	}

	public virtual void Dispose()
	{
		Player.Reset();
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	protected static T Make<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

	protected string TempFolder { get { Directory.CreateDirectory(folder); return folder; } }
}

/// <summary>Code of src that runs on the engine stand-in alone, without the game server.</summary>
public class EngineTests : EngineTestBase
{
	[Fact]
	public void I18NReadsItsTableFromTheResourcesFolder()
	{
		// A blank line holds no entry, and a value keeps its commas.
		File.WriteAllText(Path.Combine(TempFolder, "I18N.zhcn.txt"), "EngineTests.Greeting,Hello/nWorld\n\nEngineTests.List,one, two\n");
		Player.ResourcesPath = TempFolder;
		I18N.init();
		Assert.Equal("Hello\nWorld", I18N.text("EngineTests.Greeting"));
		Assert.Equal("one, two", I18N.text("EngineTests.List"));
		Assert.Equal("EngineTests.Missing", I18N.text("EngineTests.Missing"));
	}

	[Fact]
	public void AProxyAskedForASecondAssetBeforeTheFirstArrivedCompletesBothWaits()
	{
		HolographicPrefabProxy proxy = Make<HolographicPrefabProxy>();
		WaitObject first = proxy.LoadAssetAsync("EngineTests.First", 1, null, null, true);
		WaitObject second = proxy.LoadAssetAsync("EngineTests.Second", 1, null, null, true);
		Assert.True(Player.RunUntil(() => first.Complete && second.Complete, 2f));
	}
}
