/*
 * Shows one purchasable bank item as a card and starts its purchase. BankPageController calls
 * Initialize once per item, which fills the labels, keeps the purchase callback and the owning
 * page, and starts downloading the item image. When the player buys, OnBuy hands control back to
 * the page: it shows loading there, fills in the amount on the page's success popup, and starts
 * the purchase. The result then goes to the stored callback.
 */
using UnityEngine;
using System.Collections;

public class ASCItemController : MonoBehaviour {
	public UILabel NameLabel;
	public UILabel PriceLabel;
	public UILabel CurrencyLabel;
	public UILabel OrginPriceLabel;

    public UITexture ItemImage;

	public TweenAlpha loadingIcon;
	
	private string displayName;
	
	private MobageItemData ascItem;
	
	MobagePurchaseManager.PurchaseASCItemCallback callback;
	
	private BankPageController parentController;
	
	public void Initialize(MobageItemData item, MobagePurchaseManager.PurchaseASCItemCallback callback, BankPageController bankPageController) {
		this.displayName = displayName;
		this.ascItem = item;
		this.CurrencyLabel.text = "Gold Coin?";
		this.NameLabel.text = item.name;
		this.PriceLabel.text = item.price.ToString();
        // The same price is shown twice: plainly in PriceLabel and with a dollar prefix here.
        this.OrginPriceLabel.text = "$" + item.price.ToString();
		this.callback = callback;
		this.parentController = bankPageController;
		
		// The image loads asynchronously, so the card shows its labels at once and the loading
		// icon stays up until a texture arrives.
		StartCoroutine(UpdateImage(item.imageUrl));
	}
	
	public void OnBuy() {
		parentController.DisplayLoading(true);
		// The amount on the page's shared success popup is written before the purchase starts, so
		// it is already correct if the result popup opens for this item.
		parentController.SuccessResult.transform.Find("AmountLabel").GetComponent<UILabel>().text = ascItem.price.ToString();
		
		MobagePurchaseManager.PurchaseASCItem(ascItem, callback);
	}
	
	private IEnumerator UpdateImage(string url) {
        WWW webTextureRequest = new WWW(url);
        yield return webTextureRequest;

        // The loading icon is hidden only when a texture was obtained, so a failed download leaves
        // the icon visible.
        if (webTextureRequest.texture != null) {
			loadingIcon.gameObject.SetActive(false);
	        ItemImage.mainTexture = webTextureRequest.texture;;
		}
	}
}
