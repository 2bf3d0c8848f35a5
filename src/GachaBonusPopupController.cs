/*
 * Shows the bonus items of the current gacha popup model as a centred row of icons with amounts.
 * ShowItems creates one prefab instance per bonus entry under imagesParent, sizes it from the
 * background width and sets its icon from the items table. PositionItems then spreads the
 * instances horizontally around zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ThriftProtocol;
using ThriftDataModel;

public class GachaBonusPopupController : StandardPopupController 
{
    public GameObject imagesParent;
    public GameObject itemPrefab;

    public UISprite bgSprite;

    public float offsetScale;

    public override void Start()
    {
        base.Start();
        ShowItems();
    }

    public override void Awake()
    {
        base.Awake();
    }

    private void ShowItems()
    {
        List<GameObject> items = new List<GameObject>();
        Vector3 localPos = new Vector3(0,0,0);
        // Icon height is 30% of the background width: a width of 500 gives 150.
        int spriteHeight = (int)(bgSprite.width * 0.3f);
        GachaBonusPopupModel dm = PopupManager.CurrentPopupDM as GachaBonusPopupModel;
        foreach(GachaExtraItem item in dm.bonusItems)
        {
            int itemId = item.ItemId;
            int itemCount = item.Amount;

            GameObject gameObj = (GameObject)UnityEngine.Object.Instantiate(itemPrefab);
            gameObj.transform.parent = imagesParent.transform;
            gameObj.transform.localScale = new Vector3(1, 1, 1);
            gameObj.transform.localPosition = localPos;
            gameObj.GetComponent<UITexture>().height = spriteHeight;
            UILabel label = gameObj.GetComponentInChildren<UILabel>();
            label.text = itemCount.ToString();
            ItemIcon icon = gameObj.GetComponent<ItemIcon>();
            DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
            Item itemData = dataModel.Items[itemId];
            icon.setIcon(itemData.AssetName, dataModel.GetItemBundleId(itemData));
            items.Add(gameObj);
        }
        PositionItems(items, localPos);
    }

    private void PositionItems(List<GameObject> items, Vector3 localPos)
    {
        int size = items.Count;
        // With no items there is nothing to place.
        if(size < 1) {
            return;
        }
        float width = items[0].GetComponent<UITexture>().width;
        float offset = width * this.offsetScale;
        // The span is size widths plus the gaps between neighbours, and centres start at half the
        // span minus half a width: width 100, offsetScale 1.2 and three items give 340/2-50 = 120,
        // so centres at -120, 0 and 120.
        float startX = width*size + (offset-width)*(size-1);
        startX = startX/2 - width/2;
        localPos.x = -startX;
        for( int i = 0; i < size; i ++)
        {
            items[i].transform.localPosition = localPos;
            localPos.x += offset;
        }
    }
}
