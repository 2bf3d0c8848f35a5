/*
 * Lists the scene identifiers and answers per-scene loading questions. Only Minigame requires the
 * old scene to finish before the next one loads, and ShowLoadingImmediately returns false for
 * every scene.
 */
using UnityEngine;

public static class SceneRegistry
{
    public const float kDefaultSceneLoadingDelay = 1f;

    public static bool WaitForOldSceneBeforeNextLoads(SceneRegistry.Scene incomingScene)
    {
        switch (incomingScene)
        {
            case SceneRegistry.Scene.Minigame:
                return true;
        }

        return false;
    }

    public static bool ShowLoadingImmediately(SceneRegistry.Scene incomingScene)
    {
        switch (incomingScene)
        {
            default:
                return false;
        }
    }

    /// <summary>
    /// Members take implicit values from 0 in declaration order. Inserting one in the middle
    /// renumbers every later member and changes any value stored as a number.
    /// </summary>
    public enum Scene
    {
		Default,		// default scene - for quick testing purposes.
		_NULL,
        OpeningSplash,
		MainMenu,
		MissionSelect,
		Minigame,
		MissionResults,

		// popups
        LoadingPopupScene,
		StandardPopupScene,
		TexturedPopupScene,
		CharacterUpgradePopup,
		CharacterDetail,
        CharacterPrep,
		GearDetail,
		StoreGacha,
		StoreGachaOffer,
		Login,
		LowCreditScene,
		LowStarsPopup,
        GachaReveal,
        CharacterUpgradeStats,
		EnergonRechargePopup,
        DebugPanel,
        GachaBonusPopup,
        Inbox,
        ReviveAfterDyingPopup,
        FriendInvite,
        OpeningPreLoad,
        BankPage,
        Settings,
        PromoPopup,
        WebViewPopupScene,
	    ConfirmationPopupScene,
        News,
        CharacterLevelupStats,
		Inventory,
		OpeningCinematic,
		Error
    }
}
