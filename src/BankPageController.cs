/*
 * Runs the bank popup: it lists the purchasable items, shows the user's name and balance, and
 * shows purchase results. Awake reads the caller's callbacks from the current popup data model and
 * waits for startup. Once the session is ready, it either shows a timeout popup or builds the UI.
 * Item cards call DisplayLoading and then PurchaseItemCallback. That callback shows a result
 * popup, or reports straight to the caller on cancel. The caller gets the result when that popup
 * is dismissed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BankPageController : PopupController {
    public GameObject ItemPrefab;
    public GameObject ScrollView;
    public GameObject FrontGround;
    public UILabel UserNameLabel;
    public UILabel CurrentBalanceLabel;

    public GameObject ResultPopup;
    public GameObject SuccessResult;
    public GameObject FailResult;

    /// <summary>
    /// The latest purchase result, kept so that it can be passed on when the result popup's OK
    /// button is pressed.
    /// </summary>
    MobagePurchaseManager.Result purchaseResult;

    MobagePurchaseManager.ASCPurchaseCallback completeCallback;
    MobagePurchaseManager.BankPageCloseCallback closeCallback;
    
    public GameObject ScrollViewContainer;
    
    public UISceneAudioController audioController;
    protected BankPagePopupDataModel model;

    public Transform frameRoot;
    public UISprite overlay;
	
	/// <summary>
	/// Item spacing as a multiple of one item's width.
	/// </summary>
	public float OffsetScale = 1f;
    /// <summary>
    /// Only y is used, as the divisor from panel height to container and item height.
    /// </summary>
    public Vector2 ContainerScale = new Vector2(1.67f, 2.3f);
	public float animationTime = .2f;
	
	public void Start() {
        model = sceneModel as BankPagePopupDataModel;
        ScrollView.GetComponent<UIScrollView>().onDragFinished = 
            delegate(){ Singleton<TimeScaler>.Instance.ForceFixedUpdate(); };
	}

    private void OnEnable() {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler from outliving
        // the enabled popup.
        Ixdalor.Mobage.MobageUIVisible += MobageUIVisibleHandler;
    }

    private void OnDisable() {
        Ixdalor.Mobage.MobageUIVisible -= MobageUIVisibleHandler;
    }

    private void MobageUIVisibleHandler(Ixdalor.Mobage.MobageUIVisibleNotification notification) {
        // The balance is fetched again whenever the Mobage UI closes, since a purchase made there
        // can change it.
        if (!notification.visible) {
            UpdateBalance();
        }
    }
	
	public void OnCloseButton() {
		Close();

        // The close callback runs after Close, and only when the caller supplied one.
        if (closeCallback != null) {
            closeCallback();
        }
	}
	
	public virtual void Update() {
		if (UICamera.IsBlockingInput()) {
			return;
		}
	}

	public void Awake() {
		base.Awake();
        // The popup's data model comes from PopupManager. Without a BankPagePopupDataModel, both
        // callbacks stay null and are skipped later.
        BankPagePopupDataModel bankModel = PopupManager.CurrentPopupDM as BankPagePopupDataModel;
        if (bankModel != null) {
            completeCallback = bankModel.Callback;
            closeCallback = bankModel.CloseCallback;
        }

        Singleton<StartupManager>.Instance.Callback(delegate() {
            SessionReadyCallback();
        });
    }

    protected void SessionReadyCallback() {
        // Missing gacha offers after startup are treated as a load timeout, and the user is told
        // to retry instead of getting the page.
        if (Singleton<DataModelManager>.Instance.DataModel.GachaOffers == null) { // Timeout
            StandardPopupDataModel dm = StandardPopupDataModel.Ok(I18N.text("Bank page load timeout"), 
                                                                  I18N.text("Please retry"), 
                                                                  StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(dm);
        } else {
            UpdateUI();
        }
    }

    private void UpdateUI() {
            DisplayASCItems();
            UserNameLabel.text = Singleton<UserProfileManager>.Instance.UserProfile.UserStats.UserName;
            UpdateBalance();
    }

    private void UpdateBalance() {
        MobagePurchaseManager.GetBankBalance((result, balance, name) => {
                if (result == MobagePurchaseManager.Result.Success) {
                    // A failed balance fetch leaves a single space, which blanks the label.
                    CurrentBalanceLabel.text = I18N.text("Current Balance: ")
                        + balance.ToString();
                } else {
                    CurrentBalanceLabel.text =  " ";
                }
            });

    }
	
	void DisplayASCItems() {        
        MobagePurchaseManager.GetASCItem(AfterGetASCItem);
    }

    private void AfterGetASCItem(MobagePurchaseManager.Result result, List<MobageItemData> itemList) {
        // when res != Success (when LogoutPopup jump)
        // gameObject maybe destroyed
        if (this == null) {
            return;
        }
        if (result != MobagePurchaseManager.Result.Success) {
            Debug.LogWarning("BankPageController: Fail to get mobage asc item");
            return;
        }

        Vector3 itemPos = new Vector3(0f, 0f, 0f);
        float containerHeight = 0;
        float itemSpacing = 0;

        // The container height is the panel height divided by ContainerScale.y, truncated. A
        // 920-high panel with a scale of 2.3 gives 400, and each item card gets the same height.
        containerHeight = (int)(this.GetComponent<UIPanel>().height / (ContainerScale.y));
        ScrollViewContainer.GetComponent<UIWidget>().height = (int) containerHeight;

        for (int i = 0; i<itemList.Count; i++) {
            GameObject item = NGUITools.AddChild(ScrollView, ItemPrefab);
            item.GetComponent<ASCItemController>().Initialize(itemList[i], PurchaseItemCallback, this.GetComponent<BankPageController>());

            item.GetComponent<UIWidget>().height = (int) containerHeight;

            if (i == 0 ) { 
                // The first card is placed against the container's left edge, and its width sets
                // the spacing. With a container 1000 wide, cards 200 wide and OffsetScale 1, the
                // cards sit at x = -400, -200, 0, 200 and so on.
                itemPos.x = - (ScrollViewContainer.GetComponent<UIWidget>().width - item.GetComponent<UIWidget>().width) / 2f; 
                itemSpacing = item.GetComponent<UIWidget>().width * OffsetScale;
            }

            item.transform.localPosition = itemPos;
            itemPos.x += itemSpacing;
        }
    }

    
    private void PurchaseItemCallback(MobagePurchaseManager.Result res) {
        DisplayLoading(false);
        purchaseResult = res;
        // A cancelled purchase shows no result popup and reports to the caller at once. Any other
        // result waits for OnResultPopupOkButton.
        if (res != MobagePurchaseManager.Result.Cancelled) {
            DisplayResultPopup(res == MobagePurchaseManager.Result.Success);
        } else {
			if (completeCallback != null) {
				completeCallback(purchaseResult);
			}
		}
    }
	
	 public void DisplayLoading(bool isLoading) {
        // Loading is shown by hiding FrontGround, which holds the page content.
        FrontGround.SetActive(!isLoading);
	}
    
    private void DisplayResultPopup(bool isSuccess) {
		FrontGround.SetActive(false);
		ResultPopup.SetActive(true);
		
		SuccessResult.SetActive(isSuccess);
		FailResult.SetActive(!isSuccess);
		
		if (isSuccess) {
	        // An audio name with no clip gives null, which PlayOneShot ignores.
	        audioController.PlayOneShot( audioController.GetClip("Purchase") );
		} else {
			audioController.PlayOneShot( audioController.GetClip("Error") );
		}
    }

    public void OnResultPopupOkButton() {
        ResultPopup.SetActive(false);
        if (completeCallback != null) {
            // The caller learns the result only after the player dismisses the popup, and then the
            // page content is shown again.
            completeCallback(purchaseResult);
        }
        FrontGround.SetActive(true);
    }
}
