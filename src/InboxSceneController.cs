/*
 * Fills the inbox scene. After startup, one gift row is created under the table for each gift in
 * the player's inbox, and the empty-inbox placeholder is destroyed when any gift exists. The table
 * is laid out one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ThriftProtocol;

public class InboxSceneController : SceneControllerBase
{
    public UnityEngine.GameObject StandardGiftPrefab;
    public UnityEngine.GameObject Table;

	public UIScrollView ScrollView;
    public UIWidget ScrollContainer;
    
    public UnityEngine.GameObject EmptyInboxItem;

    private void Start()
    {
        PersistentSceneObjects persistentSceneObject = this.GetComponent<PersistentSceneObjects>();
        TopHUDController topHudController = persistentSceneObject.GetPersistentObjectComponent<TopHUDController>();
        topHudController.heading.text = I18N.text("INBOX");
        topHudController.subHeading.text = string.Empty;

        StartupManager.Instance.Callback(this.ManageInbox);
    }

    /// <summary>
    /// Yields one frame before UITable.Reposition, so that the layout runs after the rows added and
    /// initialized in ManageInbox.
    /// </summary>
    private IEnumerator Reposition()
    {
        yield return 0;

        UITable table = this.Table.GetComponent<UITable>();
        table.Reposition();
    }

    private void ManageInbox()
    {
        Dictionary<string, Gift> playerInbox = UserProfileManager.Instance.UserProfile.GiftInbox;

        // A null inbox leaves the scene as it is, placeholder included.
        if (playerInbox == null)
        {
            return;
        }

        List<Gift> giftList = playerInbox.Values.ToList();

        int scrollContainerWidth = this.ScrollContainer.width;
        
        if(giftList.Count > 0)
        {
            Destroy(EmptyInboxItem);
        }

        foreach (Gift gift in giftList)
        {
            UnityEngine.GameObject standardGift = NGUITools.AddChild(this.Table, StandardGiftPrefab);
			
			// Each row is anchored to the scroll container's width and given the table and scroll
			// view.
			ListUtil.AnchorWidth(this.ScrollContainer.transform, standardGift.GetComponent<UIWidget>());

            InboxItemController itemController = standardGift.GetComponent<InboxItemController>();
            itemController.Initialize(gift, this.Table.GetComponent<UITable>(), this.ScrollView);
        }

        this.StartCoroutine(this.Reposition());
    }
}
