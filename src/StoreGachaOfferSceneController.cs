/*
 * Builds the store screen for the gacha in model.gachaTypeId: one detail panel for the gacha, then
 * one buy box per offer. Awake registers SessionReadyCallback with StartupManager. When that
 * callback runs and GachaOffers is null, a retry popup is shown. Otherwise UpdateUI runs SyncData
 * to copy the data model's tables into fields, then builds the detail panel and the offer list
 * from those fields. Offers are walked in DisplayOrder and skipped when they are step-up hidden,
 * unavailable as limited offers, belong to another gacha, or fall outside their time range. Each
 * remaining box gets its labels, gift extras, currency icon and the purchase data held by its
 * GachaOfferBuyController.
 */
using System;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

/**
 * This is the controller class for the StoreGachaOffer scene (which offers merchandise based on a selected gacha)
 * 
 * StoreGachaOfferSceneController populates store items into the gachaOfferPrefab
 */
public class StoreGachaOfferSceneController : GameSceneController<StoreGachaOfferSceneModel>
{
    /// <summary>
    /// Refreshed from GachaHelper on every PopulateStoreList call and passed to IsStepUpHiddenOffer
    /// for each offer.
    /// </summary>
    private List<int> nextStepOfferIds;
    public GameObject gachaDetailPrefab;
    public GameObject gachaOfferPrefab; 
    public UIWidget scrollViewParent;
    public GameObject scrollerItemParent;
    public GameObject detailPanelParent;
    private TopHUDController hud;
    public PrefabProxy masterProxy;
    private Vector2 buttonOffset = new Vector2(0f, 0f);
    /// <summary>
    /// Stays 8 until SyncData replaces it with the number of offers in the data model.
    /// PopulateStoreList builds nothing when it is 0.
    /// </summary>
    private int itemCount = 8;
    public float scrollItemOffsetScale = 1.1f;
    /// <summary>
    /// These four tables are filled only by SyncData, so every method that reads them must run
    /// after it.
    /// </summary>
    private Dictionary<int, GachaOffer> gachaOffers;
    private Dictionary<int, Gacha> gachas;
    private Dictionary<int, Item> items;
    private Dictionary<int, List<GachaExtra>> gachaExtras;
    /// <summary>
    /// Fetched in Awake because Start reads it to find the top HUD, and Unity runs Awake before
    /// Start.
    /// </summary>
    private PersistentSceneObjects persistentObjects;

    public StoreGachaOfferSceneController()
    {
    }

    public override void Awake()
    {
        base.Awake();
        persistentObjects = GetComponent<PersistentSceneObjects>();

        // Building the UI waits for StartupManager to invoke this callback rather than happening
        // in Start.
        StartupManager.Instance.Callback(() =>
        {
            SessionReadyCallback();
        });
    }

    protected void SessionReadyCallback()
    {
        // A null offer table is treated as a load timeout: the user gets an OK popup asking to
        // retry, and no UI is built.
        if (DataModelManager.Instance.DataModel.GachaOffers == null)
        {
            var popupDataModel = StandardPopupDataModel.Ok(I18N.text("GachaOffer load timeout"), I18N.text("Please retry"), StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(popupDataModel);
        }
        else
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// Only sets up the top HUD heading and logs the gacha id and each wallet balance. The store
    /// content is built separately, from SessionReadyCallback.
    /// </summary>
    private void Start()
    {
        hud = persistentObjects.GetPersistentObjectComponent<TopHUDController>();
        hud.heading.text = I18N.text("SPACE BRIDGE");
        hud.subHeading.text = string.Empty;
        hud.heading.color = new Color(1f, 1f, 1f);
        Debug.Log(" gachaId  " + model.gachaTypeId);

        List<CurrencyBalance> balance = UserProfileManager.Instance.UserProfile.Wallet;

        foreach (CurrencyBalance b in balance)
        {
            Debug.Log("user wallet " + b);
        }
        
    }
    
    private void UpdateUI()
    {
        // SyncData must come first, because CreateGachaDetail and PopulateStoreList index the
        // gacha, offer, extra and item fields it assigns.
        SyncData();
        
        CreateGachaDetail(model.gachaTypeId);
        PopulateStoreList(model.gachaTypeId);
    }

    /// <summary>
    /// Builds one buy box per kept offer, in ascending DisplayOrder. Offers are matched against
    /// model.gachaTypeId, while the gachaId argument is what gets written into each buy controller.
    /// UpdateUI passes the same value for both.
    /// </summary>
    private void PopulateStoreList(int gachaId)
    {       

        if (itemCount > 0)
        {
            GameObject first = null;
            GameObject current = null;

            nextStepOfferIds = GachaHelper.GetNextStepOfferIdList();            

            // Returns a fresh sorted list. The data model's dictionary is not reordered.
            var sortedGachaOffers = SortGachaOffersByDisplayOrder();            

            int shownCount = 0;
            
            for (int i = 0; i < sortedGachaOffers.Count; i++)
            {
                GachaOffer offer = sortedGachaOffers[i];
                //Dont sale step up items
                if (GachaHelper.IsStepUpHiddenOffer(offer, nextStepOfferIds))
                {                    
                    continue;
                }

                // Offers for which GachaHelper.AvailableLimitOffer returns false are left out of
                // the list.
                if (!GachaHelper.AvailableLimitOffer(offer.GachaOfferId))
                {
                    continue;
                }

                // Null dates become empty strings so the Replace calls below have a string to work
                // on.
                if(offer.StartAt == null)
                    offer.StartAt = string.Empty;
                if(offer.EndAt == null)
                    offer.EndAt = string.Empty;
                // Quote characters in the dates are replaced with spaces before IsTimeRangeValid
                // sees them. Only offers of the scene's gacha that pass the range check get a box.
                if (offer.GachaId == model.gachaTypeId && GachaHelper.IsTimeRangeValid(offer.StartAt.Replace("\"", " "), offer.EndAt.Replace("\"", " ")))
                {
                     //create buy box                    
                    current = CreateScrollButtonWithDefaults(gachaOfferPrefab);

                    // first records the box of the first offer that passes every check, which need
                    // not be index 0.
                    if (shownCount == 0)
                    {
                        first = current;
                    }
                    //POPULATE BOX                    
                    var uiLabels = current.GetComponentsInChildren<UILabel>();

                    // Labels are matched by GameObject name. GetComponentsInChildren without
                    // arguments skips inactive labels, and labels with any other name keep their
                    // prefab text.
                    for (int j = 0; j < uiLabels.Length; j++)
                    {
                        if (uiLabels[j].name == "NameLabel")
                        {
                            uiLabels[j].text = UpperCaseEveryFirstLetter(offer.Name);
                        }
                        else if (uiLabels[j].name == "DetailLabel")
                        {
                            uiLabels[j].text = offer.Description;
                        }
                        else if (uiLabels[j].name == "PriceLabel")
                        {
                            uiLabels[j].text = offer.Price.ToString();
                        }
                        else if (uiLabels[j].name == "SpinLabel")
                        {
                            // SpinCount goes through the localized "spin {0} " format, so a count
                            // of 10 reads "spin 10 " when the text is untranslated.
                            uiLabels[j].text = string.Format(I18N.text("spin {0} "), offer.SpinCount.ToString());
                        }
                    }

                    // Fills the box's gift area from gachaExtras, or hides it when the offer has
                    // no extras.
                    DisplayGachaExtra(offer.GachaOfferId, current);

                    var offerBuyController = current.GetComponentInChildren<GachaOfferBuyController>();
                    //assigne gachaId
                    offerBuyController.offerData.gachaId = gachaId;
                    offerBuyController.offerData.offerId = offer.GachaOfferId;

                    // Currency id 0 has its own case below. Its display name is the localized
                    // "Energon Shard" rather than the item's DisplayName, but its Name still comes
                    // from items[0].
                    int currencyId = offer.CurrencyId;
                    if (items.ContainsKey(currencyId) && currencyId > 0)
                    {
                        offerBuyController.offerData.currencyName = items[currencyId].Name;
                        offerBuyController.offerData.displayName = items[offer.CurrencyId].DisplayName;

                    }
                    else if (currencyId == 0)
                    {
                        offerBuyController.offerData.currencyName = items[currencyId].Name;
                        offerBuyController.offerData.displayName = I18N.text("Energon Shard");
                    }
                    else
                    {
                        // For an unknown currency id, currencyName and displayName are left
                        // untouched on offerData and only a warning is logged.
                        Debug.LogWarning("Can not find item by currency Id: " + currencyId);
                    }

                    offerBuyController.offerData.currencyId = offer.CurrencyId;
                    offerBuyController.offerData.paymentType = offer.PaymentType;
                    offerBuyController.offerData.offerPrice = offer.Price;
                    offerBuyController.offerData.SKU = offer.SKU;

                    // SetItemIcon indexes Items[currencyId] directly, so the warned, unknown
                    // currency case gets no icon.
                    if (items.ContainsKey(currencyId))
                        SetItemIcon(currencyId, current, "CurrencyIcon");

                    // Incremented only for boxes that are actually created, so skipped offers
                    // never advance it.
                    shownCount++;
                }  
            }
        }
    }

    /// <summary>
    /// Sums the offer's banner and root widget heights, and adds the GachaExtraBox height only
    /// while that box is active. For example, 60 + 200 with an active box 80 high gives 340, or 260
    /// once DisplayGachaExtra has hidden the box.
    /// </summary>
    private int GetOfferObjectHeightWithBonusBox(GameObject offerObj)
    {
        int height = 0;
        height += GetOfferObjectHeight(offerObj);
        var box = offerObj.transform.Find("GachaExtraBox").gameObject;
        if(box != null && box.activeSelf == true)
        {
            
            height += box.GetComponent<UIWidget>().height;
        }
        return height;
    }

    /// <summary>
    /// Returns the Banner child's widget height plus the offer root widget's own height, leaving
    /// out any gift box.
    /// </summary>
    private int GetOfferObjectHeight(GameObject offerObj)
    {
        int height = 0;
        var banner = offerObj.transform.Find("Banner").gameObject;
        height += banner.GetComponent<UIWidget>().height;
        height += offerObj.GetComponent<UIWidget>().height;
        
        return height;
    }
    
    /// <summary>
    /// Upper-cases the first character of the string and every character that follows a space. For
    /// example, "ten spin pack" becomes "Ten Spin Pack". An empty string comes back empty.
    /// </summary>
    private string UpperCaseEveryFirstLetter(string str)
    {
        // pos marks the next character to upper-case. endPos is where the search for the next
        // space starts.
        int pos = 0;
        int endPos = 0;

        char[] chars = new char[0];
        chars = str.ToCharArray();
        char c = ' ';
        
        do
        {
            // The bounds check lets an empty string through, since pos is 0 with no characters on
            // the first pass. Space characters themselves are never changed.
            if (pos < chars.Length && chars[pos] != ' ')
            {
                c = Char.ToUpper(str[pos]);
                chars[pos] = c;
            }

            // Finds the next space at or after endPos. When none is left the loop ends, and the
            // last word has already been upper-cased.
            endPos = str.IndexOf(' ', endPos);

            if (endPos == -1)
            {
                break;
            }

            //upper case the next character that after a space
            pos = endPos + 1; 
            // Moving endPos past the space just found stops IndexOf from returning that same space
            // again. With "a  b", the second space is found on the next pass and the b after it is
            // upper-cased.
            endPos++;
        } while (endPos < str.Length && endPos > -1);

        return new string(chars);
    }

    /// <summary>
    /// Builds the single detail panel for the gacha, and does nothing when no detail prefab is
    /// assigned. A gachaId missing from gachas makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private void CreateGachaDetail(int gachaId)
    {

        if (gachaDetailPrefab != null)
        {
            //CREATE DETAIL BOX
            GameObject offerObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(gachaDetailPrefab);
            // The panel is parented to detailPanelParent and reset to unit scale at the parent's
            // origin.
            offerObj.transform.parent = detailPanelParent.transform;
            offerObj.transform.localScale = new Vector3(1, 1, 1);
            offerObj.transform.localPosition = new Vector3(0f, 0f, 0f);

            //POPULATE BOX
            var uiLabels = offerObj.GetComponentsInChildren<UILabel>();
            
            // The prefab must contain an active UILabel named NameLabel to receive the gacha name.
            UILabel label = Array.Find(uiLabels, x => x.name == "NameLabel");
            label.text = gachas[gachaId].Name;

            var detailButtonController = offerObj.GetComponentInChildren<GachaDetailButtonController>();
            detailButtonController.Url = gachas[gachaId].DetailsURL;

            // This reads gachas[model.gachaTypeId]. UpdateUI passes that same id as gachaId, so it
            // is the gacha used above.
            DisplayCountDown(gachas[model.gachaTypeId], offerObj.transform.Find("GachaDetailPanel/TimeLeft").gameObject);
                        
            detailButtonController.masterProxy = masterProxy;
            detailButtonController.ShowImage(model.gachaTypeImage, gachas[gachaId]);
        }
    }

    /// <summary>
    /// Copies the offer values into a new list sorted ascending by DisplayOrder. List.Sort is not
    /// stable, so offers with equal DisplayOrder may come out in any order.
    /// </summary>
    private List<GachaOffer> SortGachaOffersByDisplayOrder()
    {
        var offers = gachaOffers.Values.ToList();
        offers.Sort(delegate(GachaOffer currentValue, GachaOffer nextValue)
        {
            return currentValue.DisplayOrder.CompareTo(nextValue.DisplayOrder);
        });

        return offers;
    }

    /// <summary>
    /// A CountDown of 0 hides the time-left object. Any other value shows it with the days and
    /// hours left until the gacha's EndAt, measured at server time.
    /// </summary>
    private void DisplayCountDown(Gacha gacha, GameObject timeLeftObj)
    {        
        if (timeLeftObj == null)
        {
            return;
        }

        if (gacha.CountDown == 0)
        {
            timeLeftObj.SetActive(false);            
        }
        else
        {
            timeLeftObj.SetActive(true);
            // EndAt has its quote characters turned into spaces, and the server time is turned
            // into a string, so GetTimeLeft parses both values the same way.
            timeLeftObj.GetComponentInChildren<UILabel>().text = GetTimeLeft(gacha.EndAt.Replace("\"", " "), TimeUtility.ServerDateTime.ToString());
        }
    }

    /// <summary>
    /// Returns an empty string for an empty endAt. It also returns one, with a logged warning, when
    /// either string fails DateTime.TryParse.
    /// </summary>
    private string GetTimeLeft(string endAt, string now)
    {   

        if (endAt != string.Empty)
        {
            DateTime endTime;
            DateTime currentTime;
            var endAtExists = DateTime.TryParse(endAt, out endTime);
            var nowExists = endAtExists && DateTime.TryParse(now, out currentTime);
            if ( endAtExists == true && nowExists == true)
            {
                DateTime.TryParse(now, out currentTime);
                TimeSpan ts = endTime - currentTime;
                // Only whole days and the remaining hours are shown. An end 3 days, 5 hours and 40
                // minutes away gives "3 D 5 h left!" before translation, and the minutes are
                // dropped.
                return string.Format(I18N.text("{0} D {1} h left!"), ts.Days.ToString(), ts.Hours.ToString());         
            }
            else
            {
                Log.Warning("GachaOffer dates are not in right formats");
            }
        }        

        return string.Empty;  
    }

    /// <summary>
    /// Fills an offer box's gift icons, quantities and title from gachaExtras, or hides
    /// GachaExtraBox when the offer has no entry.
    /// </summary>
    private void DisplayGachaExtra(int offerId, GameObject offerObj)
    {
        if (gachaExtras.ContainsKey(offerId))
        {
            var extras = gachaExtras[offerId];
            GachaExtra extra = null;
            // Stays true only when every extra has a Probability of 100 or more. An empty extras
            // list also leaves it true.
            Boolean bonus = true;
            
            //POPULATE BOX
            var uiLabels = offerObj.GetComponentsInChildren<UILabel>();

            string iconObjBaseName = "GiftIcon";
            string labelObjName = "GiftQuantity";
            
            // The i-th extra writes to objects numbered i + 1. Two extras with quantities 3 and 1
            // fill GiftIcon1 and GiftQuantity1 ("x3"), then GiftIcon2 and GiftQuantity2 ("x1"), so
            // the prefab needs one numbered pair per extra.
            for(int i = 0; i < extras.Count; i ++)
            {
                extra = extras[i];                   
                string iconObjName = iconObjBaseName + (i+1);                
                SetItemIcon(extra.ProductId, offerObj, iconObjName);

                int quantity = extra.Quantity;
                // A missing quantity label is skipped without a log, whereas SetItemIcon logs a
                // missing icon.
                UILabel label = Array.Find(uiLabels, x => x.name == labelObjName+(i + 1));
                    if (label != null)
                        label.text = "x" + quantity;

                if(extras[i].Probability < 100)
                {
                    bonus = false;
                }
            }

            UILabel titleLabel = Array.Find(uiLabels, x => x.name == "GiftTitle");
            if (titleLabel != null)
            {
                // The title is BONUS when every extra is at 100 or above, and CHANCE when at least
                // one is below 100.
                if(bonus)
                {
                    titleLabel.text = I18N.text("BONUS");                    
                }
                else
                {
                    titleLabel.text = I18N.text("CHANCE"); 
                }
            }
        }
        else
        {
            // With no extras the box is hidden, and GetOfferObjectHeightWithBonusBox reads this
            // through activeSelf.
            offerObj.transform.Find("GachaExtraBox").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Looks up the named UITexture under offerObj and sets its ItemIcon from Items[itemId]. An itemId
    /// that is not in Items throws.
    /// </summary>
    private void SetItemIcon(int itemId, GameObject offerObj, string iconObjName)
    {
        // Only active textures are searched, so an icon under an inactive object is reported as
        // missing.
        var icons = offerObj.GetComponentsInChildren<UITexture>();
        
        UITexture iconTexture = null;
        iconTexture = Array.Find(icons, x => x.name == iconObjName); 
            
        if (iconTexture == null)
            {
                Debug.LogWarning("Can not find object " + iconObjName);
                return;
            }

            var itemIcon = iconTexture.GetComponent<ItemIcon>();
            DataModel datamodel = DataModelManager.Instance.DataModel;
            var item = datamodel.Items[itemId];
            itemIcon.setIcon(item.AssetName, datamodel.GetItemBundleId(item));
    }

    /// <summary>
    /// Every offer box is parented to scrollerItemParent at local zero with unit scale, then passed
    /// with scrollViewParent's transform to ListUtil.AnchorWidth.
    /// </summary>
    private GameObject CreateScrollButtonWithDefaults(GameObject prefab)
    {
        GameObject item = (GameObject)UnityEngine.Object.Instantiate(prefab);
        item.transform.parent = scrollerItemParent.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        
        int width = scrollViewParent.width;
        //don't use NGUI's AnchorPoint anymore, use my custom one
        ListUtil.AnchorWidth(scrollViewParent.transform, item.GetComponent<UIWidget>());

        return item;        
    }

    /// <summary>
    /// Copies references to the data model's offer, gacha, extra and item tables, and sets
    /// itemCount to the offer count.
    /// </summary>
    private void SyncData()
    {
        gachaOffers = DataModelManager.Instance.DataModel.GachaOffers;
        gachas = DataModelManager.Instance.DataModel.Gachas;
        gachaExtras = DataModelManager.Instance.DataModel.GachaExtra;
        items = DataModelManager.Instance.DataModel.Items;
        itemCount = gachaOffers.Count;
    }   
}
