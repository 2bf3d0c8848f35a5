using System.Collections.Generic;
using ThriftDataModel;
using UnityEngine;
using Xunit;

/// <summary>The player's actions through its state machine, and how hits bring an enemy down.</summary>
public class PlayerTests : EngineTestBase
{
	readonly DataModel model = new DataModel();

	public PlayerTests()
	{
		model.Config = new Config();
		model.Characters = new Dictionary<int, ThriftDataModel.Character> { { 1, new ThriftDataModel.Character { CharacterId = 1, ForwardSpeed = 10 } } };
		model.WeaponsMelee = new Dictionary<int, WeaponMelee> { { 1, new WeaponMelee { WeaponId = 1 } } };
		model.WeaponsRanged = new Dictionary<int, WeaponRanged> { { 1, new WeaponRanged { WeaponId = 1, RateOfFire = 1 } } };
		model.Armor = new Dictionary<int, ThriftDataModel.Armor> { { 1, new ThriftDataModel.Armor { ArmorId = 1 } } };
		model.GearMods = new Dictionary<int, GearMod>();
		Singleton<DataModelManager>.Instance.DataModel = model;
	}

	static void Swipe(float dx, float dy)
	{
		Player.Touches = new[] { new Touch { phase = TouchPhase.Began } };
		Player.Frame(Step);
		Player.Touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(dx, dy) } };
		Player.Frame(Step);
		Player.Touches = null;
	}

	[Fact]
	public void TheStateMachineRefusesADashWhileThePlayerIsInTheAir()
	{
		Make<PathManager>();
		Make<InputController>();
		// The player object as the scene has it: its scripts wake together.
		GameObject playerObject = new GameObject("Player");
		playerObject.SetActive(false);
		PlayerMotor motor = playerObject.AddComponent<PlayerMotor>();
		playerObject.AddComponent<PlayerShootBehavior>();
		PlayerController player = motor.GetComponent<PlayerController>();
		playerObject.SetActive(true);
		player.DashOffsetNode = new GameObject("DashOffsetNode").transform;
		player.DashOffsetNode.parent = player.transform;
		motor.jumpSpeed = 15f;
		motor.dashSpeed = 50f;
		motor.jumpUpVelocity = 20f;
		motor.jumpDownVelocity = -20f;
		motor.jumpMaxHeight = 4f;

		// The hero's prefab, with the parts the game's character prefabs have.
		GameObject hero = new GameObject("Hero");
		hero.SetActive(false);
		PlayerTransformer prefab = hero.AddComponent<PlayerTransformer>();
		Player.Fill(prefab);
		prefab.CarNode.AddComponent<PlayerAnimEvents>();
		prefab.RobotNode.AddComponent<PlayerAnimEvents>();
		prefab.RobotNode.AddComponent<CharacterWeaponPlacementManager>();
		GameObject gun = new GameObject("Gun");
		gun.AddComponent<GunController>();
		player.Initialize(prefab, new GameObject("Blade"), gun, model, new ThriftProtocol.Character { DefinitionId = 1, Hp = 100 },
			new ThriftProtocol.MeleeWeapon { DefinitionId = 1 }, new ThriftProtocol.RangedWeapon { DefinitionId = 1 }, new ThriftProtocol.Armor { DefinitionId = 1 });
		Player.Frame(Step);
		motor.started = true;
		PlayerStateMachine states = player.GetComponent<PlayerStateMachine>();
		Assert.True(states.InState(PlayerActionState.RobotForm));
		Assert.Equal(100f, player.maxHP);

		Swipe(0f, 200f);
		Player.RunFor(0.1f);
		Assert.True(states.InState(PlayerActionState.InAir));
		Assert.True(player.transform.position.y > 0f);

		Swipe(0f, -200f);
		Assert.False(states.InState(PlayerActionState.Dashing));
		Assert.Equal(15f, motor.currSpeed);

		Assert.True(Player.RunUntil(() => !states.InState(PlayerActionState.InAir), 5f));
		Assert.Equal(0f, player.transform.position.y);
		Swipe(0f, -200f);
		Assert.True(states.InState(PlayerActionState.Dashing));
		Assert.Equal(50f, motor.currSpeed);
	}

	[Fact]
	public void OnlyTheHitThatEmptiesAnEnemysHitPointsKillsItAndItLeavesTheSpawnerAtOnce()
	{
		Make<EnemySpawner>();
		Make<CollectibleGenerator>();
		GameObject prefab = new GameObject("Minion");
		Enemy enemy = prefab.AddComponent<Enemy>();
		ThriftDataModel.Enemy def = new ThriftDataModel.Enemy { InitialMode = "Robot", Hp = 30 };
		enemy.Initialize(prefab, 7, def, null, 0, 0, 0);
		enemy.UpdateCombatParameters(def, new Boss());
		List<AttackInfo> kills = new List<AttackInfo>();
		Singleton<EventObserver>.Instance.AddEnemyKillDelegate((target, damage, source, collision) => kills.Add(damage));

		AttackInfo hit = new AttackInfo { damageAmount = 20f };
		enemy.TakeDamage(hit, null, null);
		Assert.Empty(kills);
		Assert.Equal(10f / 30f, enemy.GetCurrentHPRatio(), 3);

		enemy.TakeDamage(hit, null, null);
		enemy.TakeDamage(hit, null, null);
		Assert.Equal(new[] { hit }, kills);
		Assert.False(enemy.isLive);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(EnemySpawner.instance.transform, enemy.transform.parent);
	}
}
