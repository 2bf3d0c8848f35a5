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

/// <summary>The engine-only jobs of src: objects that remove, move, turn and flash themselves.</summary>
public class EngineJobsTests : EngineTestBase
{
	[Fact]
	public void TimedDeathRemovesItsObjectWhenItsScaledLifetimeRunsOut()
	{
		TimedDeath death = Make<TimedDeath>();
		death.lifetime = 0.5f;
		GameObject go = death.gameObject;

		Time.timeScale = 0f;
		Player.RunFor(1f);
		Assert.True(go);

		Time.timeScale = 1f;
		Player.RunFor(0.4f);
		Assert.True(go);
		Player.RunFor(0.2f);
		Assert.True(go == null);
		Assert.Null(GameObject.Find("TimedDeath"));
	}

	[Fact]
	public void SelfDestructCountsDownOnlyWhileEnabled()
	{
		SelfDestruct self = Make<SelfDestruct>();
		self.life = 0.5f;
		self.enabled = false;
		Player.RunFor(1f);
		Assert.True(self.gameObject);

		self.enabled = true;
		Player.RunFor(0.6f);
		Assert.False(self);
	}

	[Fact]
	public void RotateToEasesTowardItsTargetKeepingTheCurrentHeadingWhenAsked()
	{
		RotateTo turn = Make<RotateTo>();
		turn.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
		turn.destRotation = new Vector3(45f, 0f, 0f);
		turn.degreesPerSecond = 2f;
		turn.inheritY = true;

		Player.RunFor(0.5f);
		Assert.InRange(turn.transform.eulerAngles.x, 1f, 40f);
		Player.RunFor(4f);
		Vector3 euler = turn.transform.eulerAngles;
		Assert.InRange(euler.x, 44.9f, 45.01f);
		Assert.InRange(euler.y, 29.9f, 30.1f);
	}

	[Fact]
	public void MatchPositionFollowsTheWorldPositionOfItsTargetUntilTheTargetIsDestroyed()
	{
		GameObject rig = new GameObject("rig");
		rig.transform.position = new Vector3(10f, 0f, 0f);
		rig.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		rig.transform.localScale = new Vector3(2f, 2f, 2f);
		GameObject target = new GameObject("target");
		target.transform.parent = rig.transform;
		target.transform.localPosition = new Vector3(0f, 0f, 1f);

		MatchPosition follower = Make<MatchPosition>();
		follower.transform.parent = new GameObject("holder") { }.transform;
		follower.transform.parent.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		follower.MatchTransform(target.transform);
		AssertNear(new Vector3(12f, 0f, 0f), follower.transform.position);

		rig.transform.position = new Vector3(10f, 5f, 0f);
		Player.Frame(Step);
		AssertNear(new Vector3(12f, 5f, 0f), follower.transform.position);

		Object.Destroy(target);
		Player.Frame(Step);
		rig.transform.position = Vector3.zero;
		Player.Frame(Step);
		AssertNear(new Vector3(12f, 5f, 0f), follower.transform.position);
	}

	[Fact]
	public void RiseAndSpinRisesToItsHeightAndSpinsOnlyAfterFire()
	{
		RiseAndSpin rise = Make<RiseAndSpin>();
		rise.riseAmount = 1f;
		rise.riseSpeed = 2f;
		rise.spinSpeed = 90f;
		Player.RunFor(0.5f);
		Assert.Equal(0f, rise.transform.position.y);

		rise.Fire();
		Player.RunFor(1f);
		Assert.InRange(rise.transform.position.y, 1f, 1f + 2f * Step);
		Assert.InRange(rise.transform.eulerAngles.y, 89f, 91f);
	}

	[Fact]
	public void FollowAndScaleClosesOnItsTargetAndGrowsTowardItsEndScale()
	{
		FollowAndScale follow = Make<FollowAndScale>();
		follow.target = new GameObject("goal").transform;
		follow.target.position = new Vector3(0f, 0f, 10f);
		follow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		follow.distancePercPerSecond = 1f;
		follow.orientationPercPerSecond = 1f;
		follow.scalePercPerSecond = 1f;
		follow.distanceError = 0.1f;
		follow.Fire();

		Player.RunFor(2f);
		Assert.InRange(follow.transform.position.z, 5f, 9.9f);
		Assert.InRange(follow.transform.localScale.x, 0.8f, 0.99f);
	}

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

	class NestedCallback : MonoBehaviour
	{
		public GameObject received;
		void OnNested(GameObject holder) { received = holder; }
	}

	[Fact]
	public void NestedPrefabInstantiatesItsPrefabAsAChildAndCallsBack()
	{
		Player.RegisterSceneBuilder("Nested", () =>
		{
			NestedPrefab built = new GameObject("holder").AddComponent<NestedPrefab>();
			Player.Fill(built);
			built.prefab.localPosition = new Vector3(1f, 2f, 3f);
			GameObject inner = new GameObject("inner");
			inner.transform.parent = built.prefab;
			inner.AddComponent<TimedDeath>().lifetime = 60f;
			built.prefab.gameObject.AddComponent<FollowAndScale>().target = inner.transform;
			built.callbackTarget.AddComponent<NestedCallback>();
			built.callbackFunction = "OnNested";
		});
		Application.LoadLevel("Nested");
		Player.Frame(Step);

		NestedPrefab nested = Object.FindObjectOfType<NestedPrefab>();
		Transform clone = nested.transform.Find("prefab(Clone)");
		Assert.NotNull(clone);
		AssertNear(new Vector3(1f, 2f, 3f), clone.localPosition);
		Assert.Same(clone.Find("inner"), clone.GetComponent<FollowAndScale>().target);
		Assert.Same(nested.prefab.Find("inner"), nested.prefab.GetComponent<FollowAndScale>().target);
		Assert.Same(nested.gameObject, nested.callbackTarget.GetComponent<NestedCallback>().received);

		clone.Find("inner").GetComponent<TimedDeath>().lifetime = 0.1f;
		Player.RunFor(0.2f);
		Assert.Null(clone.Find("inner"));
		Assert.NotNull(nested.prefab.Find("inner"));
	}

	[Fact]
	public void HoldParticlesForTransitionSwitchesChildParticlesOffAFrameLaterAndBackOn()
	{
		HoldParticlesForTransition hold = Make<HoldParticlesForTransition>();
		GameObject fx = new GameObject("fx");
		fx.AddComponent<ParticleSystem>();
		fx.transform.parent = hold.transform;

		hold.gameObject.BroadcastMessage("OnBeginTransitionIn");
		hold.gameObject.SendMessage("OnPrepareTransitionIn");
		Assert.True(fx.activeSelf);
		Player.Frame(Step);
		Assert.False(fx.activeSelf);
		hold.gameObject.BroadcastMessage("OnBeginTransitionIn");
		Assert.True(fx.activeInHierarchy);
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
