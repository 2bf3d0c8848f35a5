using System.Collections.Generic;

using UnityEngine;

using ThriftDataModel;

using ThriftProtocol.Mission;


using Holoville.HOTween;

/// <summary>
/// Shows a results panel with blue, green and red spark rewards earned in the mission. ShouldShow
/// counts the positive spark amounts. Start waits for the results to initialize, recounts, picks
/// attach points by count, and spawns one spark per entry. The help popups are staggered, and their
/// open and close callbacks adjust the inherited lockCounter.
/// </summary>
public class SparksPanel : ResultsPanel {

    public Transform sparkAttachPoint1;

    public Transform sparkAttachPoint2;

    public Transform sparkAttachPoint3;

    public Transform SparkPrefab;

    /// <summary>
    /// Each spark's first-time help delay is this value times its 1-based position.
    /// </summary>
    public float rewardHelpPopupAfterTime;

    private Item blueSparkItem;

    private Item greenSparkItem;

    private Item redSparkItem;

    /// <summary>
    /// Maps item id to amount, and holds only the sparks with a positive amount.
    /// </summary>
    private Dictionary<int, int> itemMap = new Dictionary<int, int>();
    private List<Transform> attachPointList = new List<Transform>();

    private System.Collections.IEnumerator Start() {
        ResultsPanel results = GetComponent<ResultsPanel>();
        while(!results.initialized) yield return null;
        PlayerMissionStats missionStats = playerStats.GetMissionStats();

        CheckSparks(playerStats);
        if(itemMap.Count == 1) {
            // A single spark uses the middle point.
            attachPointList.Add(sparkAttachPoint2);
        }else if(itemMap.Count == 2) {

            // With two sparks, the outer points move halfway toward the middle. For example, x
            // values of -200, 0 and 200 become -100 and 100. The transforms stay moved.
            float pointX1 = (sparkAttachPoint2.localPosition.x + sparkAttachPoint1.localPosition.x) / 2.0f;
            sparkAttachPoint1.localPosition = new Vector3(pointX1, sparkAttachPoint1.localPosition.y,0.0f);

            float pointX2 = (sparkAttachPoint3.localPosition.x + sparkAttachPoint2.localPosition.x) / 2.0f;
            sparkAttachPoint3.localPosition = new Vector3(pointX2, sparkAttachPoint3.localPosition.y, 0.0f);

            attachPointList.Add(sparkAttachPoint1);
            attachPointList.Add(sparkAttachPoint3);

        }else if(itemMap.Count == 3) {
           attachPointList.Add(sparkAttachPoint1);
           attachPointList.Add(sparkAttachPoint2);
           attachPointList.Add(sparkAttachPoint3);
        }

        int idx = 0;
        foreach(KeyValuePair<int, int> item in itemMap) {
            // idx selects the attach point, and idx + 1 sets the popup delay multiplier.
            DisplaySpark(item.Key, attachPointList[idx], item.Value, idx + 1);
            idx++;
        }
        
    }

    /// <summary>
    /// Fills itemMap afresh, so calling this a second time on the same instance counts again.
    /// </summary>
    private int CheckSparks(PlayerStatTracker playerStats) {
        PlayerMissionStats missionStats = playerStats.GetMissionStats();
        itemMap.Clear();

        // Sparks are found by item name; a missing item or a zero amount leaves that colour out.
        blueSparkItem = Singleton<DataModelManager>.Instance.DataModel.ItemForName("blueSpark");
        if(blueSparkItem != null) {
            if(missionStats.BlueSparks > 0) itemMap.Add(blueSparkItem.Id, missionStats.BlueSparks);
        }

        greenSparkItem = Singleton<DataModelManager>.Instance.DataModel.ItemForName("greenSpark");
        if(greenSparkItem != null) {
            if(missionStats.GreenSparks > 0) itemMap.Add(greenSparkItem.Id, missionStats.GreenSparks);
        }

        redSparkItem = Singleton<DataModelManager>.Instance.DataModel.ItemForName("redSpark");
        if(redSparkItem != null) {
            if(missionStats.RedSparks > 0) itemMap.Add(redSparkItem.Id, missionStats.RedSparks);
        }
        return itemMap.Count;
    }

    private void DisplaySpark(int itemId , Transform attachPoint, int sparkAmount, int count) {
        DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
        Item item = dataModel.Items[itemId];

        // The spark is cloned under its attach point at its origin with unit scale.
        Transform sparkObj = Instantiate(SparkPrefab) as Transform;
        sparkObj.parent = attachPoint;
        sparkObj.localPosition = Vector3.zero;
        sparkObj.localScale = Vector3.one;

        UILabel sparkLabel = sparkObj.GetComponentInChildren<UILabel>();
        // For example, an amount of 5 shows "X 5".
        sparkLabel.text = "X " + sparkAmount;

        ItemDescriptionButtonController iconController =
            sparkObj.GetComponentsInChildren<ItemDescriptionButtonController>()[0];

        iconController.SetDetails(
            item.AssetName,
            dataModel.GetItemBundleId(item),
            item.DisplayName,
            item.Description,
            OnSparkHelpClicked,
            OnSparkHelpClosed,
            null);

        // The first-time popup waits rewardHelpPopupAfterTime times count; for example, 2 seconds
        // gives 2, 4 and 6 for three sparks.
        Singleton<ItemHelpCalloutSystem>.Instance.DisplayHelpPopupIfFirstTime(
            item,
            OnSparkHelpClicked,
            OnSparkHelpClosed,
            rewardHelpPopupAfterTime*count);
    }

    private void OnSparkHelpClicked() {
        // Opening help raises the inherited counter and closing lowers it, so each open should be
        // matched by a close.
        lockCounter++;
    }

    private void OnSparkHelpClosed() {
        lockCounter--;
    }

    public override bool ShouldShow(PlayerStatTracker playerStats,
                                    MissionFinishResponse serverResponse) {
        // True when at least one spark colour has a positive amount; the call also refills
        // itemMap.
        return CheckSparks(playerStats) > 0;
    }
}
