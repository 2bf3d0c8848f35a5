/*
 * Fills a promo popup from the data model's promo list and opens the chosen links in the browser.
 * Awake builds the UI once. UpdateData looks up four promos by name, stores their links and
 * labels, and sets enable flags. EnableButtons then shows only the flagged objects and centres a
 * lone small button. The image promo downloads asynchronously and replaces the loading icon when
 * it arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;
using STDTServiceModel.ThriftDataModelExtensions;

public class PromoPopupController : PopupController {
	public GameObject bigButton;
	public GameObject bigImage;
	public GameObject promoButton1;
	public GameObject promoButton2;
	public UILabel titleLabel;
	public TweenAlpha loadingIcon;
	
	private string bigButtonUrl;
	private string promoButton1Url;
	private string promoButton2Url;
	
	private bool bigButtonEnabled;
	private bool promoButton1Enabled;
	private bool promoButton2Enabled;
	private bool bigImageEnabled;	
	
	private List<Promo> promos;		
	
	public void Awake(){
		base.Awake();
		UpdateUI();
	}
	
	public void OnCloseButton() {
		Close();
	}
	
	public virtual void Update() {
		if (UICamera.IsBlockingInput()) {
			return;
		}
	}
	
	protected void UpdateUI() {
		promos = DataModelManager.Instance.DataModel.Promos;
		//error checking in case there's a network issue and the data model is empty
		if (promos == null) {
			Debug.LogWarning("Promo screen: data model loading fail.");
		} else {
			UpdateData();
		}
		
		// Runs even when promos is null; with no data all four flags stay false, so every promo
		// object is hidden.
		EnableButtons();
	}
	
	//search for the type and update the data for buttons.
	private void UpdateData() {
		// Find returns null for a missing name. Each promo below is used only when it is present
		// and its Enable value is positive, so 0 or a negative value hides it.
		var movie = promos.Find(x => x.Name == "movie");
		var ticket = promos.Find(x => x.Name == "ticket");
		var preOrder = promos.Find(x => x.Name == "preOrder");
		var image = promos.Find(x => x.Name == "image");

		if((movie != null) && (movie.Enable > 0)) {
			bigButtonUrl = movie.LinkUrl;
			titleLabel.text = movie.DisplayName;
			bigButtonEnabled = true;
		}
		
		if((ticket != null) && (ticket.Enable > 0)) {
			promoButton1Url = ticket.LinkUrl;
			promoButton1.GetComponentInChildren<UILabel>().text = ticket.DisplayName;
			promoButton1Enabled = true;
		}
		
		if((preOrder != null) && (preOrder.Enable > 0)) {
			promoButton2Url = preOrder.LinkUrl;
			promoButton2.GetComponentInChildren<UILabel>().text = preOrder.DisplayName;
			promoButton2Enabled = true;
		}
		
		if((image != null) && (image.Enable > 0)) {
			bigImageEnabled = true;
			StartCoroutine(ShowImage(image.LinkUrl));
		}
	}
	
	private void EnableButtons() {
		bigButton.SetActive(bigButtonEnabled);
		bigImage.SetActive(bigImageEnabled);
		promoButton1.SetActive(promoButton1Enabled);
		promoButton2.SetActive(promoButton2Enabled);

		//this is an edge case : ticket button is target to be disabled;
		if (promoButton1Enabled && !promoButton2Enabled) {
			// Only x is reset to 0, which centres the single visible small button and keeps its
			// height. When both or neither button is enabled, positions are left as they are.
			promoButton1.transform.localPosition = new Vector3(0, promoButton1.transform.localPosition.y, 0);
		} 
		
		if (!promoButton1Enabled && promoButton2Enabled) {
			promoButton2.transform.localPosition = new Vector3(0, promoButton2.transform.localPosition.y, 0);
		}
	}
	
	public void OnBigButton() {
		Application.OpenURL(bigButtonUrl);
	}
	
	public void OnPromoButton1() {
		Application.OpenURL(promoButton1Url);
	}

	public void OnPromoButton2() {
		Application.OpenURL(promoButton2Url);
	}
	
	private IEnumerator ShowImage(string url) {           
		WWW www = new WWW(url);
		yield return www;
		 
		// If the download fails the texture is null, so the loading icon stays visible and the
		// image keeps its previous texture.
		if (www.texture != null) {
			loadingIcon.gameObject.SetActive(false);
			bigImage.GetComponentInChildren<UITexture>().mainTexture = www.texture;
		}
		www.Dispose();
	}
}
