/*
 * Drives one thumbnail button in a scrolling gear list. It loads the gear's model through the
 * HolographicPrefabProxy on the same object, copies that model's thumbnail into the button texture
 * and then destroys the model. Presses are forwarded to the owning detail scene.
 */
using UnityEngine;
using ThriftProtocol;

public class GearScrollButtonController : ButtonController
{

    public RarityController         rarity;
    public UITexture                gearTexture;
    public TweenScale               tween;
    public TweenAlpha               loadingIcon;
    public GameObject               currentlyEquipped;
    public GameObject               equippedOnOther;
    public UILabel                  gearLevelLabel;
    public Transform                sellGearSelection;
    
    [HideInInspector]
    public GearDetailSceneController parentSceneController = null;
    
    [HideInInspector]
    public string                   gearInstanceId = null;

    /// <summary>
    /// parentSceneController must be assigned before a press arrives, because it is called without
    /// a null check.
    /// </summary>
    private void OnGearButtonPressed()
    {
        parentSceneController.OnItemPreviewButtonPressed(this);
    }

    /// <summary>
    /// Shows the gear image.
    /// </summary>
    /// <param name="asset">Asset.</param>
    public void ShowGearImage(string asset, int bundleId)
    {
        HolographicPrefabProxy proxy = GetComponent<HolographicPrefabProxy>();
        proxy.LoadAssetAsync(asset, bundleId, AfterGearLoaded);
    }

    /// <summary>
    /// Shows the gear level.
    /// </summary>
    /// <param name="level">Level.</param>
    public void ShowGearLevel(int level)
    {
        gearLevelLabel.text = level.ToString();
    }

    /// <summary>
    /// Sets the texture of this scroll button.
    /// </summary>
    /// <param name="proxy"></param>
    private void AfterGearLoaded(HolographicPrefabProxy proxy)
    {
        gearTexture.mainTexture = proxy.Prefab.GetComponent<ThumbnailHolder>().thumbnail;
        loadingIcon.gameObject.SetActive(false);
        // Only the thumbnail is kept; the model is destroyed after the texture and the loading
        // icon have been updated.
        Destroy(proxy.Prefab);
    }

    public void EnableAlphaEffect(bool status)
    {
        // Half alpha marks the button as dimmed; false restores full opacity.
        if (status)
            gameObject.GetComponent<UIWidget>().alpha = 0.5f;
        else
            gameObject.GetComponent<UIWidget>().alpha = 1.0f;
    }
}
