/*
 * Builds a scrolling inventory list: enabled categories and their items are read from the shared
 * data model, sorted by display order, and laid out top to bottom as a heading per category
 * followed by rows of items. Start passes the HUD setup to the StartupManager callback, which then
 * calls SessionReadyCallback; that either shows a retry popup or runs UpdateUI. UpdateUI must run
 * SyncData before PopulateButtonList, because the layout reads the categories list and
 * categoryItemMap that SyncData fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ThriftAPI;
using ThriftDataModel;
using Thrift.Collections;

public class InventorySceneController : SceneController<InventorySceneModel>
{
    public UIPanel RootPanel;
    public GameObject ScrollView;
    public GameObject RowPrefab;
    public GameObject CategoryHeadingPrefab;
    /// <summary>
    /// The three spacing fields are multipliers, not pixel values: each is scaled by the heading or
    /// row prefab height when the layout cursor moves down.
    /// </summary>
    public float startOfCategorySpace;
    public float endOfCategorySpace; 
    public float inBetweenRowSpace;
    
    private List<ThriftDataModel.InventoryCategory> categories;
    /// <summary>
    /// Maps CategoryID to that category's items, already sorted; it is rebuilt from scratch on
    /// every SyncData.
    /// </summary>
    private Dictionary<int, List<Item>> categoryItemMap;

    public override void Awake()
    {
        base.Awake();
    }
	
	// Use this for initialization
	public void Start ()
    {
        Singleton<StartupManager>.Instance.Callback ( () => 
        {
			PersistentSceneObjects persistentSceneObjects = GetComponent<PersistentSceneObjects> ();
			
			// Update Top Hud.
			TopHUDController hud = persistentSceneObjects.GetPersistentObjectComponent<TopHUDController>();
			hud.heading.text = I18N.text("INVENTORY");
			hud.subHeading.text = string.Empty;
			hud.heading.color = new Color(1.0f, 1.0f, 1.0f);
	
            SessionReadyCallback();
		} );

	}
        
    protected void SessionReadyCallback() 
    {
        // Only GachaOffers is checked here; when it is null the inventory is not built at all and
        // the player sees only the timeout popup.
        if(DataModelManager.Instance.DataModel.GachaOffers == null)
        {
            StandardPopupDataModel popup = StandardPopupDataModel.Ok("Load timeout", "Please retry", StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(popup);
        }
        else
        {
            UpdateUI();
        }

    }
    
    private void UpdateUI()
    {
        SyncData();
        PopulateButtonList();
    }
    
    private void SyncData()
    {
        // Disabled categories are dropped, so their items never get a heading or rows even when
        // items point at them.
        categories = DataModelManager.Instance.DataModel.Inventory.Values.ToList().FindAll(x => x.IsEnabled == true);
        
        // Sorts ascending by DisplayOrder; List.Sort is not stable, so categories that share a
        // DisplayOrder may appear in any order.
        categories.Sort
        (
        (ThriftDataModel.InventoryCategory a, ThriftDataModel.InventoryCategory b) =>
            {
                if (a.DisplayOrder > b.DisplayOrder) return 1;
                else if (a.DisplayOrder == b.DisplayOrder) return 0;
                else return -1;
            }
        );
        
        
        categoryItemMap = new Dictionary<int, List<Item>>();
        
        foreach (ThriftDataModel.InventoryCategory category in categories)
        {
            List<Item> itemList = DataModelManager.Instance.DataModel.Items.Values.ToList().FindAll(x => x.CategoryID == category.CategoryID);
            
            itemList.Sort
            (
            (Item x, Item y) =>
                {
                    if (x.CategoryDisplayOrder > y.CategoryDisplayOrder)
                    {
                        return 1;
                    }
                    else if (x.CategoryDisplayOrder == y.CategoryDisplayOrder)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
            );
            
            // Dictionary.Add throws if two enabled categories share a CategoryID.
            categoryItemMap.Add(category.CategoryID, itemList);
        }
    }
    
    private void PopulateButtonList()
    {
        Vector3 position = new Vector3(0, 0, 0);
        
        // Widths are written onto the prefabs themselves, so every copy that NGUITools.AddChild
        // makes below starts at the root panel's width.
        RowPrefab.GetComponent<UIWidget>().width = (int) RootPanel.width;
        CategoryHeadingPrefab.GetComponent<UIWidget>().width = (int) RootPanel.width;
        
        float heightOfRow = RowPrefab.GetComponent<UIWidget>().height;
        float heightOfCategory = CategoryHeadingPrefab.GetComponent<UIWidget>().height;
        
        foreach (ThriftDataModel.InventoryCategory category in categories)
        {
            List<Item> itemList;
            categoryItemMap.TryGetValue(category.CategoryID, out itemList);
            
            // Categories with no items are skipped entirely, and the cursor does not move for
            // them.
            if (itemList != null && itemList.Count > 0)
            {
                GameObject gameObjectCategory = NGUITools.AddChild(ScrollView, CategoryHeadingPrefab);
                gameObjectCategory.GetComponent<InventoryCategory>().InitCategory(category.DisplayName);
                gameObjectCategory.transform.localPosition = position;
                
                // Example: a 40-unit heading with startOfCategorySpace 1.5 moves the first row 60
                // units down.
                position.y -= (heightOfCategory * startOfCategorySpace);
                Vector3 center = gameObjectCategory.GetComponent<BoxCollider>().center;
                center.z = 10;
                gameObjectCategory.GetComponent<BoxCollider>().center = center;
                
                int maxItemPerRow = RowPrefab.GetComponent<InventoryRow>().ItemsPerRow;
                
                // Items are chunked into rows of ItemsPerRow, read from the row prefab, which must
                // be above zero or i never advances. With 7 items and 3 per row, the rows get 3, 3
                // and 1 items; the last count is the remainder itemList.Count - i.
                for (int i = 0; i < itemList.Count; i += maxItemPerRow)
                {
                    GameObject gameObjectRow = NGUITools.AddChild(ScrollView, RowPrefab);
                    
                    int count = itemList.Count - i > maxItemPerRow ? maxItemPerRow : itemList.Count - i;
                    
                    gameObjectRow.GetComponent<InventoryRow>().InitRow(itemList.GetRange(i, count).ToArray());
                    center = gameObjectRow.GetComponent<BoxCollider>().center;
                    center.z = 10;
                    gameObjectRow.GetComponent<BoxCollider>().center = center;
                    
                    gameObjectRow.transform.localPosition = position;
                    
                    position.y -= (heightOfRow * inBetweenRowSpace);
                }
                
                position.y -= (heightOfCategory * endOfCategorySpace);

            }
        }
    }
    
}
