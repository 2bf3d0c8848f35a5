/*
 * Holds shared numeric and string constants: lane and altitude limits, physics and camera tick
 * lengths, level-generation values and a reserved mission id. Nested classes hold physics layers,
 * layer masks, rarity values and saved-preference keys.
 */
using UnityEngine;

public class Constants 
{		
	// Constants - deals with static data 

	public const float laneWidth = 10f;
	public const float maxAltitude = 20f;
	
	public const float defaultPhysicsTick = 0.02f;
	public const float defaultCameraTick = 0.004f;
	
	// Level generation
	public const float obstacleLength = 30f;
	public const int obstacleFlipChance = 40; // 40% of flipping
	

    public const int tutMissionId = 9999;

	/// <summary>
	/// Each layer index is looked up by name once, when the class is first used.
	/// LayerMask.NameToLayer returns -1 for a name that is missing from the project's layer
	/// settings.
	/// </summary>
	public class Layers
    {
		public static readonly int Ground = LayerMask.NameToLayer("Ground");
        public static readonly int Obstacle = LayerMask.NameToLayer("Obstacle");
        public static readonly int ObstacleAmbient = LayerMask.NameToLayer("ObstacleAmbient");
        public static readonly int ObstacleTumble = LayerMask.NameToLayer("ObstacleTumble");
        public static readonly int Wall = LayerMask.NameToLayer("Wall");
        public static readonly int Player = LayerMask.NameToLayer("Player");
        public static readonly int PlayerProjectile = LayerMask.NameToLayer("PlayerProjectile");
        public static readonly int Enemy = LayerMask.NameToLayer("Enemy");
        public static readonly int EnemyProjectile = LayerMask.NameToLayer("EnemyProjectile");
        public static readonly int EnemyTumble = LayerMask.NameToLayer("EnemyTumble");
        public static readonly int EnemyDebris = LayerMask.NameToLayer("EnemyDebris");
        public static readonly int EnemyNoWalls = LayerMask.NameToLayer("EnemyNoWalls");
        public static readonly int Collectible = LayerMask.NameToLayer("Collectible");
        /// <summary>
        /// The leading underscore is there because a C# identifier cannot begin with a digit, while
        /// the layer name itself is "3DHud".
        /// </summary>
        public static readonly int _3DHud = LayerMask.NameToLayer("3DHud");
        public static readonly int HUD = LayerMask.NameToLayer("HUD");
    }

    /// <summary>
    /// Each mask is a single bit, 1 shifted left by the layer index, so masks can be combined with
    /// bitwise OR for raycasts. For example, layer index 8 gives 256. These initialisers read
    /// Layers, so that class is initialised first.
    /// </summary>
    public class LayerMasks
    {
        public static readonly int Ground = 1 << Layers.Ground;
        public static readonly int Obstacle = 1 << Layers.Obstacle;
        public static readonly int ObstacleAmbient = 1 << Layers.ObstacleAmbient;
        public static readonly int ObstacleTumble = 1 << Layers.ObstacleTumble;
        public static readonly int Wall = 1 << Layers.Wall;
        public static readonly int Player = 1 << Layers.Player;
        public static readonly int PlayerProjectile = 1 << Layers.PlayerProjectile;
        public static readonly int Enemy = 1 << Layers.Enemy;
        public static readonly int EnemyProjectile = 1 << Layers.EnemyProjectile;
        public static readonly int EnemyTumble = 1 << Layers.EnemyTumble;
        public static readonly int EnemyDebris = 1 << Layers.EnemyDebris;
        public static readonly int EnemyNoWalls = 1 << Layers.EnemyNoWalls;
        public static readonly int Collectible = 1 << Layers.Collectible;
        public static readonly int _3DHud = 1 << Layers._3DHud;
        public static readonly int HUD = 1 << Layers.HUD;
	}

	/// <summary>
	/// Rarity ranks run from 1 to 5 in order, so comparing the numbers follows the rarity order.
	/// </summary>
	public class RarityValues
	{
		public static readonly int Common = 1;
		public static readonly int UnCommon = 2;
		public static readonly int Rare = 3;
		public static readonly int Epic = 4;
		public static readonly int Legendary = 5;	
	}

    /// <summary>
    /// Key strings for PlayerPrefs entries. If one is renamed, values saved under the old key are
    /// no longer found.
    /// </summary>
    public class PlayerPrefKeys
    {
        public static readonly string CurrentCharacter = "CurrentCharacter";
        public static readonly string MissionComplete = "MissionComplete";
        public static readonly string LastMapVisited = "LastMapVisited";
        public static readonly string MissionSelectLastMapSeen = "MissionSelectLastMapSeen";
        public static readonly string MusicVolume = "MusicVolume";
        public static readonly string SfxVolume = "SfxVolume";
		public static readonly string LastGearSortUsed = "LastGearSortUsed";
		public static readonly string LastGearOrderUsed = "LastGearOrderUsed";
        public static readonly string ItemHelpCallout = "ItemHelpCallout";
        public static readonly string NewsVersion = "NewsVersion";
        public static readonly string PushNotification = "PushNotification";
    }
}
