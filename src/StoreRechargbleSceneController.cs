/*
 * Lays out a row of store buttons for the STORE screen. Start sets the HUD heading, then
 * PopulateStoreList creates itemCount copies of storeBigButtonPrefab spaced by buttonGap.x and
 * widens contentBoundry over them. SyncDataFromServer has no body, so itemCount stays 8 and the
 * buttons carry only what the prefab holds.
 */
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

public class StoreRechargbleSceneController : GameSceneController<StoreRechargbleSceneModel>
{
    public GameObject storeBigButtonPrefab;
    public UIWidget contentBoundry;
    public UIDraggableCamera scrollCamera;
    public GameObject scrollerItemParent;
    public Vector2 buttonGap;
    private int itemCount = 8;
    public UILabel nameLabel;
    public UILabel info1Label;
    public UILabel info2Label;
    public UILabel priceLabel;
    public StoreRechargbleSceneController()
    {
    }

    private void Start()
    {
        PersistentSceneObjects persistentObjects = GetComponent<PersistentSceneObjects>();
        TopHUDController hud = persistentObjects.GetPersistentObjectComponent<TopHUDController>();
        hud.heading.text = I18N.text("STORE");
        hud.subHeading.text = string.Empty;
        
        PopulateStoreList();
    }
    
    private void PopulateStoreList()
    {
        SyncDataFromServer();
        if (itemCount > 0)
        {
            GameObject first = null;
            GameObject current = null;
            // Positions are world positions starting at the prefab's own position. With a
            // buttonGap.x of 300, the eight buttons sit at offsets 0, 300 and so on up to 2100
            // along x.
            Vector3 position = storeBigButtonPrefab.transform.position;
            for (int i = 0; i < itemCount; i++)
            {
                current = CreateScrollButtonWithDefaultsAtPosition(storeBigButtonPrefab, position);
                position.x += buttonGap.x;
                if (i == 0)
                {
                    first = current;
                }
            }
            // The width grows by the local x span between the first and last buttons rather than
            // being set outright, so the boundary's starting width is kept.
            contentBoundry.width += (int)Mathf.Abs(first.transform.localPosition.x - current.transform.localPosition.x);
            contentBoundry.transform.position = (first.transform.position + current.transform.position) / 2;
        }
    }

    private GameObject CreateScrollButtonWithDefaultsAtPosition(GameObject prefab, Vector3 pos)
    {
        GameObject item = (GameObject)UnityEngine.Object.Instantiate(prefab);
        UIDragCamera itemDragCamera = item.GetComponent<UIDragCamera>();

        // World position is set before parenting, and Unity keeps the world position when
        // transform.parent changes. The prefab root must carry a UIDragCamera for the assignment
        // below.
        item.transform.position = pos;
        item.transform.parent = scrollerItemParent.transform;        
        itemDragCamera.draggableCamera = scrollCamera;

        return item;        
    }


    private void SyncDataFromServer()
    {
    }
}
