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

/// <summary>The engine-only jobs of src.</summary>
public class EngineJobsTests : EngineTestBase
{
	[Fact]
	public void HealthFlasherFlashesTheLevelColourAndRestoresItWhenDisabled()
	{
		Player.RegisterSceneBuilder("Flash", () =>
		{
			HealthFlasher built = new GameObject("robot").AddComponent<HealthFlasher>();
			Player.Fill(built);
			built.meshToOverride.material.SetColor("_Damage_Color", Color.blue);
			built.healthLevels = new[] { new HealthFlasher.HealthLevel { HealthPercentage = 0.5f, ColorToFlash = Color.red, flashFrequency = 0.5f } };
		});
		Application.LoadLevel("Flash");
		Player.Frame(Step);
		HealthFlasher flasher = Object.FindObjectOfType<HealthFlasher>();
		Material material = flasher.meshToOverride.material;
		Assert.Equal("meshToOverride", flasher.meshToOverride.name);
		Assert.Same(flasher.transform, flasher.meshToOverride.transform.parent);

		flasher.TriggerNewHealthLevel(0.4f);
		Player.RunFor(0.2f);
		Assert.Equal(Color.red, material.GetColor("_Damage_Color"));
		Player.RunFor(0.5f);
		Assert.Equal(Color.blue, material.GetColor("_Damage_Color"));
		Player.RunFor(0.5f);
		Assert.Equal(Color.red, material.GetColor("_Damage_Color"));

		flasher.enabled = false;
		Assert.Equal(Color.blue, material.GetColor("_Damage_Color"));
		Player.RunFor(1.5f);
		Assert.Equal(Color.blue, material.GetColor("_Damage_Color"));
	}

	[Fact]
	public void ScreenTimeoutKeepsTheScreenAwakeUntilTheLastHoldIsReleasedAcrossSceneLoads()
	{
		Player.RegisterSceneBuilder("Next", () => { });
		int original = Screen.sleepTimeout;
		int first = ScreenTimeout.Instance.DisableTimeout();
		int second = ScreenTimeout.Instance.DisableTimeout();
		Application.LoadLevel("Next");
		Player.Frame(Step);

		ScreenTimeout.Instance.EnableTimeout(first);
		ScreenTimeout.Instance.EnableTimeout(first);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		ScreenTimeout.Instance.EnableTimeout(second);
		Assert.Equal(original, Screen.sleepTimeout);
		Assert.Single(Object.FindObjectsOfType<ScreenTimeout>());
	}

	[Fact]
	public void I18NReadsItsTableFromTheResourcesFolder()
	{
		File.WriteAllText(Path.Combine(TempFolder, "I18N.zhcn.txt"), "EngineTests.Greeting,Hello/nWorld\n");
		Player.ResourcesPath = TempFolder;
		I18N.init();
		Assert.Equal("Hello\nWorld", I18N.text("EngineTests.Greeting"));
		Assert.Equal("EngineTests.Missing", I18N.text("EngineTests.Missing"));
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " but was " + actual);
	}
}
