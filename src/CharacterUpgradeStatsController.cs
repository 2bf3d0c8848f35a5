/*
 * Once the startup manager's callback runs, fills a character-upgrade stats popup from the current
 * popup data model, showing each stat's current value next to its increase.
 */
using UnityEngine;
using System;
using ThriftProtocol;
using ThriftDataModel;

public class CharacterUpgradeStatsController : StandardPopupController
{
    public UILabel labelHP;
    public UILabel labelHPInc;
    public UILabel labelRangedDmg;
    public UILabel labelRangedDmgInc;
    public UILabel labelMeleeDmg;
    public UILabel labelMeleeDmgInc;
    public UILabel labelMaxLevel;
    public UILabel labelMaxLevelInc;
    public UILabel labelCharacterName;

    public override void Awake()
    {
        Debug.Log("CharacterUpgradePopupController: Awake");
        base.Awake();
        Singleton<StartupManager>.Instance.Callback(delegate()
        {
            SessionReadyCallback();
        });
    }

    protected void SessionReadyCallback()
    {
        // Without a loaded profile, an OK popup asks the player to retry instead of filling the
        // labels.
        if (Singleton<UserProfileManager>.Instance.UserProfile == null)
        {
            StandardPopupDataModel model = StandardPopupDataModel.Ok(
                I18N.text("Load timeout"),
                I18N.text("Please retry"),
                StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(model);
        }
        else
        {
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        // Every value comes from the charDetailSceneModel of the popup data model that is current
        // when the callback runs, not from the profile.
        CharacterUpgradeStatsModel popupModel = PopupManager.CurrentPopupDM as CharacterUpgradeStatsModel;

        labelCharacterName.text = popupModel.charDetailSceneModel.characterName.ToUpper();
        labelHP.text = popupModel.charDetailSceneModel.hp.ToString();
        // Increase labels are prefixed with "+ ", so an hpInc of 20 shows as "+ 20"; the character
        // name is shown in upper case.
        labelHPInc.text = "+ " + popupModel.charDetailSceneModel.hpInc.ToString();        
		labelMeleeDmg.text = popupModel.charDetailSceneModel.meleeDmg.ToString();
        labelMeleeDmgInc.text = "+ " + popupModel.charDetailSceneModel.meleeDmgInc.ToString();
        labelRangedDmg.text = popupModel.charDetailSceneModel.rangedDmg.ToString();
        labelRangedDmgInc.text = "+ " + popupModel.charDetailSceneModel.rangedDmgInc.ToString();
        labelMaxLevel.text = popupModel.charDetailSceneModel.maxLevel.ToString();
        labelMaxLevelInc.text = "+ " + popupModel.charDetailSceneModel.maxLevelInc.ToString();
    }
}
