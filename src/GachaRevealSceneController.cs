/*
 * Sets up the gacha reveal scene once startup is ready. When no model is set, it builds one from
 * the player's inventory, taking at most one non-default gear id from each of the ranged, melee
 * and armor maps. It then enables the start phase and hands the id lists and the model's bonus
 * items to the gear models holder.
 */
using UnityEngine;
using System.Collections.Generic;
using ThriftProtocol;

public class GachaRevealSceneController : GameSceneController<GachaRevealSceneModel> {
	public MonoBehaviour startPhase;
	public GearModelsHolder gearModels;
	
	private void Start(){
		Singleton<StartupManager>.Instance.Callback(
		()=>{
			// An existing model is used as given; only a missing one is built here.
			if(model==null){
				SetModel(new GachaRevealSceneModel());
				
				model.rangedIds=new List<string>();
				model.meleeIds=new List<string>();
				model.techIds=new List<string>();
				
				// The break keeps only the first non-default key in the dictionary's enumeration
				// order, so each list ends with zero or one entry.
				foreach (string gearId in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.MeleeWeaponMap.Keys)
				{
					if(gearId != SharedConstants.DefaultGearId)
					{
						model.meleeIds.Add(gearId);
						break;
					}
				}
				
				foreach (string gearId in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.RangedWeaponMap.Keys)
				{
					if(gearId != SharedConstants.DefaultGearId)
					{
						model.rangedIds.Add(gearId);
						break;
					}
				}
				
				foreach (string gearId in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.ArmorMap.Keys)
				{
					if(gearId != SharedConstants.DefaultGearId)
					{
						model.techIds.Add(gearId);
						break;
					}
				}
			}

			//Test Code					
			GachaExtraItem bonusItem0 = new GachaExtraItem();					
			bonusItem0.Amount = 10;
			bonusItem0.ItemId = 101;

			GachaExtraItem bonusItem1 = new GachaExtraItem();					
			bonusItem1.Amount = 5;
			bonusItem1.ItemId = 103;

			List<GachaExtraItem> bonusItems = new List<GachaExtraItem>();
			bonusItems.Add(bonusItem0);
			bonusItems.Add(bonusItem1);
			
			Debug.Log("GachaRevealSceneController test bonusItems: " + bonusItems.Count);
			
			startPhase.enabled=true;
			
			gearModels.InitList(model.rangedIds, model.meleeIds, model.techIds, model.bonusItems);
		});
	}
}
