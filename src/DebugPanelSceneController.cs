/*
 * Drives a debug panel in which most handlers build a debug request, from fixed values or from the
 * panel's helper buttons, and send it through the session manager, logging the error that comes
 * back. Other handlers log out and quit, throw a test exception, force a quality level, or reset
 * the server account. After a successful reset, the app flow restarts from the opening splash.
 */
using UnityEngine;
using ThriftProtocol;
using ThriftProtocol.Equipment;
using ThriftProtocol.Debug;

public class DebugPanelSceneController : SceneControllerBase
{
    public UILabel hashLabel;
    public AddCurrencyButtonController addCurrencyButton;
    public LevelCharacterButtonController levelCharacerButton;
    public ForceQualitySettingButtonController qualitySettingButton;

    void Start()
    {
        // Shows the build hash so the running build can be identified.
        hashLabel.text = AppConfig.buildHash;
    }

    #region AddButtonEvents
    public void OnUnlockAllCharacters() 
    {
        Singleton<SessionManager>.Instance.DebugUnlockCharacters( new UnlockAllCharactersRequest(), delegate(Error error, DebugResponse response)
        {
            Debug.Log( "Unlock All Characters: "+error );
        });
    }

    public void OnGiveAllGear() 
    {
        Singleton<SessionManager>.Instance.DebugGiveEquipment( new AddAllEquipmentRequest(), delegate(Error error, DebugResponse response)
        {
            Debug.Log( "Add All Gear: "+error );
        });
    }

    /// <summary>
    /// The amount and currency name are read from the add-currency helper at the moment of the tap.
    /// </summary>
    public void OnGiveCurrency() 
    {
        ChangeCurrencyRequest request = new ChangeCurrencyRequest();
        request.Amount = addCurrencyButton.getQuantity();
        request.CurrencyName = addCurrencyButton.getTypeName();

        Singleton<SessionManager>.Instance.DebugGiveCurrency( request, delegate(Error error, DebugResponse response)
        {
            Debug.Log( "Add Currency: "+error );
        });
    }
    
    public void OnLevelCharacter() 
    {
        SetCharacterLevelRequest request = new SetCharacterLevelRequest();
        request.CharacterId = levelCharacerButton.getCharacterId();
        request.TargetLevel = levelCharacerButton.getLevel();

        Singleton<SessionManager>.Instance.DebugLevelCharacter( request, delegate(Error error, DebugResponse response)
        {
            Debug.Log( "Change Character Level: "+error );
        });
    }
    
    public void OnAddGift() 
    {
        // Builds a fixed currency gift: item id 213, quantity 5, with set description and message
        // text.
        Gift gift = new Gift();
        gift.DescriptionText = "Debug Gift!";
        gift.MessageText = "Gifts are awesome!  Here's a complimentary sample.";
        gift.ItemType = ItemType.Currency;
        gift.ItemId = 213;
        gift.Quantity = 5;

        Singleton<SessionManager>.Instance.DebugAddGift( gift, delegate(Error error, DebugResponse response)
        {
            Debug.Log( "Add Gift: "+error );
        });
    }
    
    public void OnDataModelOutdated() 
    {
        // Asks the session manager to simulate an UpdateDataModel error rather than sending real
        // data; OnBinaryOutdated does the same with BinaryUpdate.
        Error error = new Error();
        error.ErrorCode = ErrorCode.UpdateDataModel;
        error.ErrorString = "Simulating DataModel Out-Of-Date scenario";

        Singleton<SessionManager>.Instance.DebugSimulateError( error, delegate(Error e, DebugResponse r)
        {
            Debug.LogError("Data Model Outdated: "+e );
        });
    }

    public void OnBinaryOutdated() 
    {
        Error error = new Error();
        error.ErrorCode = ErrorCode.BinaryUpdate;
        error.ErrorString = "Simulating Binary Out-Of-Date scenario";

        Singleton<SessionManager>.Instance.DebugSimulateError( error, delegate(Error e, DebugResponse r)
        {
            Debug.LogError("Binary Outdated: "+e );
        });
    }

    public void OnLogout()
    {
        // Any logout error is logged, but the Facebook logout and application quit happen either
        // way.
        Ixdalor.SocialService.executeLogout( delegate(Ixdalor.SimpleAPIStatus status, Ixdalor.Error error)
        {
            if( error != null )
            {
                Debug.LogError(error);
            }

            FB.Logout();
            Application.Quit();
        });
    }
    
    public void OnUnlockAllLevels() 
    {
        Debug.Log("Unlocking all levels in the game");
        Singleton<SessionManager>.Instance.DebugUnlockAllLevels( new GetRequest(), delegate(Error error, DebugResponse response)
        {
            if( error == null )
            {
                Debug.Log("Unlock All Levels successfull");
            }
            else
            {
                Debug.LogError("[Error] Unlock All Levels: "+error );
            }
        });
    }

    public void OnThrowException() 
    {
        // Because b is a variable, the division compiles and then throws DivideByZeroException
        // when the button is tapped.
        int a = 1;
        int b = 0;
        Log.Warning("Uh oh: " + (a/b));
    }

    public void OnForceQualitySetting()
    {
        Debug.Log("Forcing Quality Setting:" + qualitySettingButton.getQualityLevel());
		// Stores the chosen level in the quality settings manager's forceSetting.
		Singleton<QualitySettingsManager>.Instance.forceSetting = qualitySettingButton.getQualityLevel();
    }

    public void OnResetAccount() 
    {
        Debug.Log("Resetting Game Server Account");
        Singleton<SessionManager>.Instance.DebugResetAccount( new GetRequest(), delegate(Error error, DebugResponse response)
        {
            if( error == null )
            {
                Debug.Log("Reset Account successfull");
                // Runs only after the player presses OK: it clears scene history, restarts startup
                // and pops back to the opening splash.
                System.Action okAction = delegate()
                {
                    SceneTransitionManager.ClearHistory();
                    Singleton<StartupManager>.Instance.Restart();
                    SceneTransitionManager.PopToScene(SceneRegistry.Scene.OpeningSplash);
                };
                StandardPopupDataModel model = StandardPopupDataModel.One("Logout Successfull", "Please log in.", "OK", okAction, StandardPopupDataModel.StandarPopupType.Normal);
                PopupManager.Show(model);
            }
            else
            {
                // On failure only an error is logged, and no popup appears.
                Debug.LogError("[Error] Reset Account: "+error );
            }
        });
    }
    #endregion AddButtonEvents
}
