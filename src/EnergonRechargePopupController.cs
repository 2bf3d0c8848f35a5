/*
 * Shows the out-of-energy popup: it plays a sound, waits for startup, then either offers a held
 * full-recharge item or a store purchase, and counts down to the next play. Awake defers
 * SessionReadyCallback to the startup manager, which checks the loaded data and calls UpdateUI.
 * UpdateUI finds the energon and energonFull items and switches between the use and buy states,
 * and those states set showTimer for ResetEnergonTimer. Buying goes through a bank-balance check,
 * a confirmation popup, a purchase coroutine and then a server request. Profile updates rerun
 * UpdateUI and the timer.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ThriftProtocol;
using ThriftProtocol.Equipment;

public class EnergonRechargePopupController : PopupController {
	public GameObject UseButton;
	public GameObject AddButton;
	public UILabel ItemCountLabel;
	public UILabel Message;
	public UILabel TimeRemainLabel;
	
	public UISceneAudioController AudioController;
	
	private float waitTime;
	private Color red = new Color(0.9647059f, 0.31764707f, 0.11764706f);
	private Color yellow = new Color (1.0f, 0.77254903f, 0.23921569f);
	
	/// <summary>
	/// Set by name lookup in UpdateUI; it stays null until UpdateUI has run.
	/// </summary>
	private ThriftDataModel.Item energon;
	private ThriftDataModel.Item energonRecharge;
	
	private ThriftDataModel.StoreItem storeEnergonItem;
	
	protected EnergonRechargePopupModel model;
	
	/// <summary>
	/// Starts true so a countdown may run; only the use state, entered when recharge items are
	/// held, clears it.
	/// </summary>
	private bool showTimer = true;
	
	private UserProfileManager.UpdatedCallback userProfileCallback;
	
	public void Start(){
		AudioController.PlayOneShot(AudioController.GetClip("Out_Of_Energy"));
		model = sceneModel as EnergonRechargePopupModel;
		
		if(energon!=null){
			ResetEnergonTimer();
		}else{
			Debug.LogError("No currency found for Energon in Items");
		}
		
		// Each profile update re-chooses between the use and buy states, which sets showTimer,
		// and then restarts the countdown. The handler is removed when the popup is destroyed.
		userProfileCallback = (ThriftProtocol.UserProfile newUserProfile ) =>{
			UpdateUI();
			ResetEnergonTimer();
		};
		Singleton<UserProfileManager>.Instance.Updated += userProfileCallback;
	}
	
	void OnDestroy(){
		Singleton<UserProfileManager>.Instance.Updated -= userProfileCallback;
	}
	
	public override void Awake(){
		base.Awake();
		Singleton<StartupManager>.Instance.Callback(()=>{
			SessionReadyCallback();
		});
	}
		
	protected void SessionReadyCallback(){
		// If the profile, the items or the store is not loaded yet, the popup reports a timeout
		// and closes itself instead of building its UI.
		if( Singleton<UserProfileManager>.Instance.UserProfile == null || 
		    Singleton<DataModelManager>.Instance.DataModel.Items == null || 
		    Singleton<DataModelManager>.Instance.DataModel.Store == null
		  ){
			StandardPopupDataModel dm = StandardPopupDataModel.Ok(I18N.text("Data load timeout"),I18N.text("Please retry"), StandardPopupDataModel.StandarPopupType.Normal);
			PopupManager.Show(dm);
			Close();
			return;
		}
		UpdateUI();
	}
	
	private void UpdateUI(){
		// Unity's overloaded equality makes a destroyed component compare equal to null, so this
		// returns early when a profile update arrives after the popup is gone.
		if(this == null) return;
		energon = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find(x => x.Name == "energon");
		energonRecharge = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find(x => x.Name == "energonFull");
		
		storeEnergonItem = Singleton<DataModelManager>.Instance.DataModel.Store[1];
		
		// Count of held recharge items, read from the profile's currencies under the item's name;
		// a count of zero or less selects the buy state.
		int itemCount = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(energonRecharge.Name);
		ItemCountLabel.text = "X" + itemCount;
		
		if(itemCount>0){
			EnergonRechargesAvailable();
		}else{
			EnergonRechargesNotAvailable();
		}
	}
	
	
	private void EnergonRechargesNotAvailable(){
		UseButton.SetActive(false);
		AddButton.SetActive(true);
		Message.text = I18N.text("Get more ")+ energonRecharge.DisplayName;
		AddButton.GetComponentInChildren<UILabel>().text = storeEnergonItem.Price.ToString();
		showTimer = true;
	}
	
	private void EnergonRechargesAvailable(){
		UseButton.SetActive(true);
		AddButton.SetActive(false);
		Message.text = I18N.text("Use ")+ energonRecharge.DisplayName;
		// Stopping coroutines halts any running countdown, and the label is blanked because no
		// wait is shown in this state.
		this.StopAllCoroutines();
		TimeRemainLabel.text = "  ";
		showTimer = false;
	}
	
	public void RequestEnergonRefill(){
		// The button is disabled before the request so a second tap can't send a second consume;
		// the popup closes right away without waiting for the reply.
		UseButton.GetComponentInChildren<ButtonController>().Enable(false);
		ConsumeCurrencyRequest request = new ConsumeCurrencyRequest();
		request.CurrencyName = energonRecharge.Name;
		request.Amount = 1;
		SessionManager.Inventory.ConsumeCurrency(request, ()=>{
			Debug.Log("Energon Recharge Successfull");				
		});

		Close();
	}


	public virtual void Update () {
		if(UICamera.IsBlockingInput()) return;
	}

	public void OnCloseButton(){
		Close();
	}
	
	public void OnUseButton(){
		RequestEnergonRefill();
	}
	
	public void OnAddButton(){
		MobagePurchaseManager.GetBankBalance((MobagePurchaseManager.Result result, int balance, string name)=>{
			ConfirmationPopupDataModel dm;
			
			// A balance at least equal to the price confirms a direct purchase; otherwise the
			// confirmation's action opens the bank page to add funds.
			if(balance>=storeEnergonItem.Price){
				dm = new ConfirmationPopupDataModel(name,0,balance,storeEnergonItem.Price,PurchaseByHardCurrency);
			}else {
				dm = new ConfirmationPopupDataModel(name,0,balance,storeEnergonItem.Price,AddASC);
			}
			
			dm.scene = SceneRegistry.Scene.ConfirmationPopupScene;
			PopupManager.Show(dm);
		},true);
	}
	
	#region PURCHASE_API_CALL
	private void PurchaseByHardCurrency(){
		StartCoroutine( PurchaseByHardCurrencyActual() );
	}
		
	IEnumerator PurchaseByHardCurrencyActual(){		
		bool done = false;
		MobagePurchaseManager.Result result = MobagePurchaseManager.Result.Success;
		
		done = false;
		MobagePurchaseManager.PurchaseItem(storeEnergonItem.SKU, (MobagePurchaseManager.Result res1)=>{
			result = res1;
			done = true;
		});
		
		// Polls once per frame until the purchase callback sets done, so result holds the
		// callback's value; only a success goes on to the server request.
		while(!done) {yield return 0;}
		if(result == MobagePurchaseManager.Result.Success){
			SendServerRequest();
		}		
	}
	
	private void SendServerRequest(){
		// The loading popup id is kept so the server callback can hide it on both the success and
		// the error path.
		int id = LoadingPopupManager.Show(0.0f,String.Empty);
		
		ThriftProtocol.Equipment.PurchaseCurrencyRequest request = new ThriftProtocol.Equipment.PurchaseCurrencyRequest();
		request.OfferId = storeEnergonItem.Id;
		
		Singleton<SessionManager>.Instance.PurchaseStoreItem(request, (err,response)=>{			
			if(err == null){
				AfterPurchase();
			} else {
				Debug.LogError(err.ErrorString);
				StandardPopupDataModel dm = StandardPopupDataModel.Ok("Server Error ",err.ErrorString, StandardPopupDataModel.StandarPopupType.Normal);
				PopupManager.Show(dm);
			}
			LoadingPopupManager.Hide(id);
		});
	}

	private void AfterPurchase(){
		AudioController.PlayOneShot(AudioController.GetClip("Purchase"));
	}
	#endregion // PURCHASE_API_CALL
	
	
	public void AddASC(){
		MobagePurchaseManager.ShowMobageBankPage(null, null);
	}
	
	public void ResetEnergonTimer(){
		if(this == null) return;
		// Stopping first keeps at most one countdown running; in the use state showTimer is false
		// and no new countdown starts.
		StopAllCoroutines();
		if(showTimer) StartCoroutine(EnergonTimer());
	}
	
	public IEnumerator EnergonTimer(){
		// Remaining time is the energon still missing for the mission times the recharge rate,
		// less the time since the last recharge, divided by 1000 for seconds: need 3, have 1, rate
		// 60000, elapsed 15000 gives (2*60000-15000)/1000 = 105 seconds.
		float timeRemaining = ((model.MissionEnergon - Singleton<UserProfileManager>.Instance.UserProfile.CurrentEnergon(energon))*energon.RechargeRate - Singleton<UserProfileManager>.Instance.UserProfile.TimeDifferenceFromLastRecharge() )/1000.0f;
		if( timeRemaining > 0 ){
			float timeGap = 1;
			int hours = 0;
			int mins = 0;
			int sec = 0;
			
			// Ticks once per second down through zero, so 105 shows 00:01:45 first and 00:00:00
			// last, and the label keeps that text after the loop; a start of zero or less shows
			// nothing.
			while(timeRemaining >= 0){
				sec = (int)timeRemaining%60;
				mins = (int)(timeRemaining/60.0f)%60;
				hours = (int)(timeRemaining/3600.0f) %60 ;
				
				TimeRemainLabel.text = I18N.text("Next play in: ") + hours.ToString ("D2")+ ":"+ mins.ToString("D2")+ ":" + sec.ToString("D2");
				yield return new WaitForSeconds(timeGap);
				timeRemaining = timeRemaining - timeGap;
			}
		}
	}
}
