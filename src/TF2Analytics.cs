/*
 * Keeps the start times of loads and their subtasks and reports every other event straight from
 * its arguments. LoadStarted and LoadSubtaskStarted hand out ids, and the matching Ended call
 * reports the seconds since that start and drops the entry. A second end for the same id, or an id
 * never started, reports empty seconds. Every value is turned into text before Report pairs it
 * with its key.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's analytics events. Each call becomes one named event with its values, reported through
/// AnalyticsReporter. Nothing is reported while AppConfig.logServer is unset.
/// </summary>
public class TF2Analytics : Singleton<TF2Analytics>
{
	public enum LoadType
	{
		ActionGame
	}
	
	public enum LoadSubtype
	{
		Enemies,
		Environment,
		Character,
		MeleeWeapon,
		RangedWeapon
	}
	
	public enum GearType
	{
		Unknown,
		Melee,
		Ranged,
		Armor
	}
	
	public class GearAnalyticsId
	{
		public string gearInstanceId;
		public GearType gearType;
		
		public GearAnalyticsId(string gearInstanceId, GearType gearType)
		{
			this.gearInstanceId = gearInstanceId;
			this.gearType = gearType;
		}
	}
	
	/// <summary>
	/// Load and subtask ids share this counter, so no two ids match: the first load is "load-1" and
	/// a subtask started after it is "subtask-2".
	/// </summary>
	private int lastTaskId = 0;
	
	// Start times (realtimeSinceStartup) of the loads and load subtasks under way, by their ids.
	private Dictionary<string, float> taskStartTimes = new Dictionary<string, float>();
	
	/// <summary>
	/// Starts timing a load and returns its id, which the subtask and end calls take.
	/// </summary>
	public string LoadStarted(LoadType loadType, bool isNewUser)
	{
		string loadId = StartTask("load");
		// The start time is recorded before Report checks logServer, so tasks are timed even when
		// nothing is sent.
		Report("LoadStarted", "loadId", loadId, "loadType", loadType.ToString(), "isNewUser", isNewUser.ToString());
		return loadId;
	}
	
	public string LoadSubtaskStarted(string loadId, LoadSubtype subtype)
	{
		string subtaskId = StartTask("subtask");
		Report("LoadSubtaskStarted", "loadId", loadId, "subtaskId", subtaskId, "subtype", subtype.ToString());
		return subtaskId;
	}
	
	public void LoadSubtaskEnded(string loadId, string subtaskId)
	{
		// The seconds come from the subtask's own start. loadId is only reported, and ending the
		// load does not end its subtasks.
		Report("LoadSubtaskEnded", "loadId", loadId, "subtaskId", subtaskId, "seconds", EndTask(subtaskId));
	}
	
	public void LoadEnded(string loadId, bool isNewUser)
	{
		// EndTask removes the entry, so a second LoadEnded for this id reports empty seconds.
		Report("LoadEnded", "loadId", loadId, "isNewUser", isNewUser.ToString(), "seconds", EndTask(loadId));
	}
	
	public void GearEquip(string oldGearInstanceId, string newGearInstanceId, GearType gearType, string characterInstanceId)
	{
		Report("GearEquip", "oldGearId", oldGearInstanceId, "newGearId", newGearInstanceId, "gearType", gearType.ToString(), "characterId", characterInstanceId);
	}
	
	public void GearUpgrade(string gearInstanceId, GearType gearType, int cost)
	{
		Report("GearUpgrade", "gearId", gearInstanceId, "gearType", gearType.ToString(), "cost", cost.ToString());
	}
	
	public void GearSell(GearAnalyticsId gear, int price)
	{
		Report("GearSell", "gearId", gear.gearInstanceId, "gearType", gear.gearType.ToString(), "price", price.ToString());
	}
	
	public void CharacterEvolve(string characterInstanceId)
	{
		Report("CharacterEvolve", "characterId", characterInstanceId);
	}
	
	public void CharacterUnlock(string characterInstanceId)
	{
		Report("CharacterUnlock", "characterId", characterInstanceId);
	}
	
	public void Gacha(int gachaId, int offerId, int currencyId, int price, List<string> meleeWeapons, List<string> rangedWeapons, List<string> armor)
	{
		// Each list is joined with commas, so ["a","b"] becomes "a,b" and an empty list becomes an
		// empty string. Every list has to be non-null, since ToArray is called on it.
		Report("Gacha", "gachaId", gachaId.ToString(), "offerId", offerId.ToString(), "currencyId", currencyId.ToString(), "price", price.ToString(),
			"meleeWeapons", string.Join(",", meleeWeapons.ToArray()),
			"rangedWeapons", string.Join(",", rangedWeapons.ToArray()),
			"armor", string.Join(",", armor.ToArray()));
	}
	
	public void ItemClaim(int itemId, ThriftProtocol.ItemType itemType, int quantity)
	{
		Report("ItemClaim", "itemId", itemId.ToString(), "itemType", itemType.ToString(), "quantity", quantity.ToString());
	}
	
	public void ReviveEnd(bool revived, string currencyName, int amount)
	{
		Report("ReviveEnd", "revived", revived.ToString(), "currency", currencyName, "amount", amount.ToString());
	}
	
	public void FacebookRequestAccept_NewUser(long senderMobageId, string senderFacebookId, string facebookId)
	{
		Report("FacebookRequestAccept_NewUser", "senderMobageId", senderMobageId.ToString(), "senderFacebookId", senderFacebookId, "facebookId", facebookId);
	}
	
	public void FacebookRequestSent_NewUser(long userId, string targetFacebookId)
	{
		Report("FacebookRequestSent_NewUser", "userId", userId.ToString(), "targetFacebookId", targetFacebookId);
	}
	
	private string StartTask(string kind)
	{
		string id = kind + "-" + (++lastTaskId);
		// realtimeSinceStartup is not scaled by Time.timeScale, so a load keeps counting while the
		// game is paused or slowed.
		taskStartTimes[id] = Time.realtimeSinceStartup;
		return id;
	}
	
	// The seconds since the task started, as text; empty for a task that was never started.
	private string EndTask(string id)
	{
		float startTime;
		if(!taskStartTimes.TryGetValue(id, out startTime)) {
			return string.Empty;
		}
		taskStartTimes.Remove(id);
		// For a start of 10.0 and a time of 12.3456, this gives "2.346".
		return (Time.realtimeSinceStartup - startTime).ToString("F3");
	}
	
	// keysAndValues alternate: key, value, key, value...
	private void Report(string eventName, params string[] keysAndValues)
	{
		if(string.IsNullOrEmpty(AppConfig.logServer)) {
			return;
		}
		Dictionary<string, string> payload = new Dictionary<string, string>();
		// A trailing key with no value is dropped: five strings make two pairs. A key that appears
		// twice keeps its later value.
		for(int i = 0; i + 1 < keysAndValues.Length; i += 2) {
			// A null value is sent as an empty string.
			payload[keysAndValues[i]] = keysAndValues[i + 1] ?? string.Empty;
		}
		Singleton<AnalyticsReporter>.Instance.ReportGameEvent(eventName, payload);
	}
}
