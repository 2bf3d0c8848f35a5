/*
 * Turns a button into an item info button. SetDetails starts the icon load and points the button's
 * target and functionName at ShowPopup. ShowPopup calls onShow, then opens a popup with the icon
 * texture, title and message, passing onClose to it.
 */
using System;

public class ItemDescriptionButtonController : ButtonController
{
	public ItemIcon itemIcon;
	private string message;
	private string title;
	private Action onBegin;
	private Action onEnd;

	public void SetDetails(string asset, int bundleId, string popupTitle, string popupMessage, Action onShow = null, Action onClose = null, ItemIcon icon = null)
	{
		// An explicit icon wins; otherwise an already assigned icon is kept, and only if none is
		// set is a sibling ItemIcon looked up.
		if (icon != null)
		{
			itemIcon = icon;
		}
		else if (itemIcon == null)
		{
			itemIcon = this.GetComponent<ItemIcon>();
		}
		this.target = this.gameObject;
		this.functionName = "ShowPopup";
		this.message = popupMessage;
		this.title = popupTitle;
		this.itemIcon.setIcon(asset, bundleId);
		this.onBegin = onShow;
		this.onEnd = onClose;
	}

	public void ShowPopup()
	{
		// The icon loads asynchronously, so until its texture arrives, or when no message was set,
		// a tap does nothing.
		if (this.itemIcon.GetComponent<UITexture>().mainTexture == null || this.message == null)
		{
			return;
		}
		if (this.onBegin != null)
		{
			this.onBegin();
		}
		TexturedPopupSceneModel model = TexturedPopupSceneModel.OkWithTexture(this.itemIcon.GetComponent<UITexture>().mainTexture, this.title, this.message, this.onEnd);
		PopupManager.Show(model);
	}
}
