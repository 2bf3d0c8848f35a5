/*
 * Shows a gacha type's thumbnail by loading its asset through a temporary clone of masterProxy. On
 * the Get click it hides the Scroller object and pushes the StoreGachaOffer scene with the type id
 * and the current image.
 */
using System.Collections;
using ThriftDataModel;
using UnityEngine;

public class GachaTypeButtonController : MonoBehaviour
{
    public int gachaTypeId;
    public TweenAlpha loadingIcon;
    public PrefabProxy masterProxy;

    /// <summary>
    /// Set only by ShowImage, so OnGetButtonClick needs ShowImage to have run. If the load has not
    /// finished, the texture passed on is whatever the holder showed before.
    /// </summary>
    private UITexture gachaImageHolder;

    public void ShowImage(Gacha gacha)
    {
        gachaImageHolder = GetComponentInChildren<UITexture>();
        StartCoroutine(LoadAsset(gacha.Asset, DataModelManager.Instance.DataModel.GetGachaBundleId(gacha), AfterAssetLoaded, gachaImageHolder));
    }

    private IEnumerator LoadAsset(string asset, int bundleId, System.Action<PrefabProxy, UITexture> cb, UITexture gachaImageHolder)
    {
        GameObject proxyObject = Instantiate(masterProxy.gameObject) as GameObject;
        PrefabProxy proxy = proxyObject.GetComponent<PrefabProxy>();
        // The clone's ChangeAssetCoroutine runs to its end before the callback reads proxy.Prefab.
        yield return StartCoroutine(proxy.ChangeAssetCoroutine(asset, bundleId, null, false));
        if (cb != null)
        {
            cb(proxy, gachaImageHolder);
        }
    }

    private void AfterAssetLoaded(PrefabProxy proxy, UITexture imageHolder)
    {
        var prefab = proxy.Prefab;
        if (prefab != null)
        {
            var thumbnail = prefab.GetComponent<ThumbnailHolder>().thumbnail;
            loadingIcon.gameObject.SetActive(false);

            imageHolder.mainTexture = thumbnail;
        }
        else
        {
            Debug.LogWarning("Scene Gacha: can not load asset from asset bundle");
        }

        // The clone is destroyed whether or not its prefab loaded.
        Destroy(proxy.gameObject);
    }

    public void OnGetButtonClick()
    {
        StoreGachaOfferSceneModel sceneModel = new StoreGachaOfferSceneModel();

        GameObject scroller = GameObject.Find("Scroller");
        scroller.SetActive(false);

        sceneModel.gachaTypeId = gachaTypeId;
        sceneModel.gachaTypeImage = this.gachaImageHolder.mainTexture;

        SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGachaOffer, sceneModel, true);
    }
}
