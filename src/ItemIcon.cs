/*
 * Loads an icon prefab through the attached PrefabProxy and copies its ThumbnailHolder texture
 * into the UITexture. It then resizes the widget to the texture's aspect ratio along whichever
 * axis is locked. setIcon only starts the coroutine, which stops without changes if no holder or
 * thumbnail is found.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[RequireComponent(typeof(PrefabProxy))]
public class ItemIcon : MonoBehaviour
{
	public Transform debugIcon;
	private UITexture texture;
	private PrefabProxy proxy;

	private void Awake()
	{
		this.texture = this.GetComponent<UITexture>();
		this.proxy = this.GetComponent<PrefabProxy>();
	}

	public void setIcon(string iconName, int bundleId)
	{
		this.StartCoroutine(this.setIconInternal(iconName, bundleId));
	}

	private IEnumerator setIconInternal(string iconName, int bundleId)
	{
		yield return StartCoroutine(this.proxy.ChangeAssetCoroutine(iconName, bundleId, debugIcon));
		ThumbnailHolder thumbnailHolder = proxy.GetComponentInChildren<ThumbnailHolder>();
		if (thumbnailHolder == null)
		{
			yield break;
		}
		Texture2D thumbnail = thumbnailHolder.thumbnail;
		if (thumbnail == null)
		{
			yield break;
		}
		this.texture.mainTexture = thumbnail;
		Destroy(thumbnailHolder);
		// A 128x64 thumbnail gives aspectRatio 2.
		this.texture.aspectRatio = (float)thumbnail.width / (float)thumbnail.height;
		if (this.texture.keepAspectRatio != UIWidget.AspectRatioSource.Free && this.texture.aspectRatio != 0f)
		{
			// The lock is set to Free while the size is written and then restored. With height 50
			// and ratio 2 the width becomes 100; in the other branch, width 100 gives height 50.
			if (this.texture.keepAspectRatio == UIWidget.AspectRatioSource.BasedOnHeight)
			{
				this.texture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				this.texture.width = Mathf.RoundToInt(this.texture.height * this.texture.aspectRatio);
				this.texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			}
			else
			{
				this.texture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				this.texture.height = Mathf.RoundToInt(this.texture.width / this.texture.aspectRatio);
				this.texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			}
		}
	}
}
