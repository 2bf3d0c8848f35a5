/*
 * Lays out one panel per gacha in a horizontal scroller, in DisplayOrder, showing only gachas
 * whose start and end dates include the server time. Awake registers SessionReadyCallback with
 * StartupManager. When that callback runs and Gachas is null, a retry popup is shown. Otherwise
 * SyncData takes the table and PopulateStoreList builds the panels. Each panel gets a name, a
 * description whose font size follows the panel width, a countdown, and a
 * GachaTypeButtonController holding the gacha id, the proxy and the gacha for its image. After the
 * loop, contentBoundry is sized and centred to span the first panel through the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

public class StoreGachaSceneController : GameSceneController<StoreGachaSceneModel>
{
    public GameObject gachaTypePanelPrefab;
    public UIWidget contentBoundry;
    public ScrollerViewport viewPort;
    public UIDraggableCamera draggableCamera; //Pull to move the camera
    public GameObject scrollerItemParent;
    public PrefabProxy masterProxy;
    /// <summary>
    /// Holds the step between panel positions. Only x is set, from the most recently placed panel's
    /// width.
    /// </summary>
    private Vector2 buttonOffset;
    private Dictionary<int, Gacha> gachas;
    /// <summary>
    /// The description font size is the panel width divided by this value. A panel 400 wide gives
    /// 400 / 21.33 ≈ 18.75, which is truncated to 18.
    /// </summary>
    private float fontSizeDivisor = 21.33f;
    public float scrollItemOffsetScale = 1.3f;
    /// <summary>
    /// Replaced by the gacha count in SyncData; until then it is 8.
    /// </summary>
    private int itemCount = 8;

    public StoreGachaSceneController()
    {
    }

    public override void Awake()
    {
        base.Awake();

        StartupManager.Instance.Callback(() =>
        {
            SessionReadyCallback();
        });
    }

    protected void SessionReadyCallback()
    {
        if (DataModelManager.Instance.DataModel.Gachas == null)
        {
            var popupDataModel = StandardPopupDataModel.Ok(I18N.text("Gachas load timeout"), I18N.text("Please retry"), StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(popupDataModel);
        }
        else
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// Only configures the top HUD heading and subheading. The panels are built from
    /// SessionReadyCallback.
    /// </summary>
    private void Start()
    {
        PersistentSceneObjects persistentObjects = GetComponent<PersistentSceneObjects>();
        TopHUDController hud = persistentObjects.GetPersistentObjectComponent<TopHUDController>();
        hud.heading.text = I18N.text("SPACE BRIDGE");
        hud.subHeading.text = string.Empty;
        hud.heading.color = new Color(1f, 1f, 1f);
    }
    
    private void UpdateUI()
    {
        SyncData();
        PopulateStoreList();
    }
    
    private void PopulateStoreList()
    {       
        if (itemCount > 0)
        {
            GameObject first = null;
            GameObject current = null;
            // The local x in scrollerItemParent's space where the next panel will be placed.
            Vector3 position = new Vector3 (0f, 0f, 0f);

            var sortedGachas = SortGachasByDisplayOrder();            
            
            for (int i = 0; i < sortedGachas.Count; i++)
            {
                // Null dates become empty strings so that Replace works and IsAtDisplayTime treats
                // the dates as absent.
                if (sortedGachas[i].StartAt == null)
                    sortedGachas[i].StartAt = string.Empty;
                if (sortedGachas[i].EndAt == null)
                    sortedGachas[i].EndAt = string.Empty;

                // Gachas outside their display window are logged and skipped, and they take up no
                // position.
                if (!IsAtDisplayTime(sortedGachas[i].StartAt.Replace("\"", " "), sortedGachas[i].EndAt.Replace("\"", " ")))
                {
                    Debug.Log("gacha id " + sortedGachas[i].GachaId + " is not displaying according to time limit");
                    continue;
                }

                current = CreateScrollButtonWithDefaultsAtPosition(gachaTypePanelPrefab, position);

                // The first panel shown, even when earlier gachas were skipped, gets the
                // half-width shift and becomes first for the boundary below.
                if (first == null)
                {
                    first = current;
                    position = current.transform.localPosition;
                    position.x += current.GetComponentInChildren<UIWidget>().width / 2f;
                    current.transform.localPosition = position;
                }

                // The step is the panel width times scrollItemOffsetScale, added after the panel
                // is placed. With panels 400 wide and a scale of 1.3, the first panel sits at 200
                // (half its width), the next at 720, then 1240.
                int width = current.GetComponentInChildren<UIWidget>().width;
                buttonOffset.x = width * scrollItemOffsetScale;
                position.x += buttonOffset.x;

                var uiLabels = current.GetComponentsInChildren<UILabel>();
                for (int j = 0; j < uiLabels.Length; j++)
                {
                    if (uiLabels[j].name == "NameLabel")
                    {
                        uiLabels[j].text = sortedGachas[i].Name;
                    }
                    else if (uiLabels[j].name == "InfoLabel")
                    {
                        uiLabels[j].text = sortedGachas[i].Description;

                        int newFontSize = (int)(current.GetComponentInChildren<UIWidget>().width / fontSizeDivisor);

                        uiLabels[j].fontSize = newFontSize;        
                    }
                }
                 
                // The panel prefab must have a GachaTypePanel01/TimeLeft child, which
                // DisplayCountDown either hides or fills.
                DisplayCountDown(sortedGachas[i], current.transform.Find("GachaTypePanel01/TimeLeft").gameObject);

                var gachaButtonController = current.GetComponentInChildren<GachaTypeButtonController>();                
                gachaButtonController.gachaTypeId = sortedGachas[i].GachaId;
                gachaButtonController.masterProxy = masterProxy;
                gachaButtonController.ShowImage(sortedGachas[i]);
            }
            // Both are null when every gacha was skipped, and the boundary is then left as it was.
            if (first != null && current != null)
            {
                // The width is the distance between the first and last panel positions plus one
                // panel width. With panels at 200 and 1240 and a width of 400, that is 1440. The
                // boundary is then centred on the midpoint of the two panels' world positions.
                contentBoundry.width = (int)Mathf.Abs(first.transform.localPosition.x - current.transform.localPosition.x) + current.GetComponentInChildren<UIWidget>().width;
                contentBoundry.transform.position = (first.transform.position + current.transform.position) / 2;
            }
        }
    }

    /// <summary>
    /// Sorts a new list ascending by DisplayOrder. List.Sort is not stable, so gachas with equal
    /// DisplayOrder may come out in any order.
    /// </summary>
    private List<Gacha> SortGachasByDisplayOrder()
    {
        var gachaList = gachas.Values.ToList();
        gachaList.Sort(delegate(Gacha currentValue, Gacha nextValue)
        {
            return currentValue.DisplayOrder.CompareTo(nextValue.DisplayOrder);
        });

        return gachaList;
    }

    private void DisplayCountDown(Gacha gacha, GameObject timeLeftObj)
    {        
        if (timeLeftObj == null)
        {
            return;
        }

        // A CountDown of 0 hides the time-left object. Any other value shows the days and hours
        // left until EndAt.
        if (gacha.CountDown == 0)
        {
            timeLeftObj.SetActive(false);            
        }
        else
        {
            timeLeftObj.SetActive(true);
            timeLeftObj.GetComponentInChildren<UILabel>().text = GetTimeLeft(gacha.EndAt.Replace("\"", " "), TimeUtility.ServerDateTime.ToString());
        }
    }

    /// <summary>
    /// Returns whole days and remaining hours through I18N: 2 days, 7 hours and 15 minutes gives "2
    /// D 7 h left!". An empty endAt gives an empty string, and so does an unparsable date, with a
    /// warning.
    /// </summary>
    private string GetTimeLeft(string endAt, string now)
    {           
        if (endAt != string.Empty)
        {
            DateTime endTime;
            DateTime currentTime;
            if (DateTime.TryParse(endAt, out endTime) && DateTime.TryParse(now, out currentTime))
            {
                TimeSpan ts = endTime - currentTime;
                return string.Format(I18N.text("{0} D {1} h left!"), ts.Days.ToString(), ts.Hours.ToString());  
            }
            else
            {
                Log.Warning("Gacha dates are not in right formats");
            }

            
        }        

        return string.Empty;  
    }

    /// <summary>
    /// A gacha shows when the server time is at or after startAt and before endAt. An empty bound
    /// is open, so two empty strings always show.
    /// </summary>
    private Boolean IsAtDisplayTime(string startAt, string endAt)
    {
        Boolean isAtDisplayTime = false;
        Debug.Log("Checking gacha display time...current server time: " + TimeUtility.ServerDateTime);

        DateTime startTime;
        DateTime endTime = default(DateTime);
        // When both dates parse, the rule is start ≤ now < end. A start of yesterday and an end of
        // tomorrow shows the gacha, while an end equal to now hides it.
        if (DateTime.TryParse(startAt, out startTime) && DateTime.TryParse(endAt, out endTime))
        {
            if (startTime.CompareTo(TimeUtility.ServerDateTime) <= 0 && endTime.CompareTo(TimeUtility.ServerDateTime) > 0)
            {
                isAtDisplayTime = true;
            }
        }
        else if (startAt == string.Empty && endAt != string.Empty)
        {
            // only endAt available
            if (DateTime.TryParse(endAt, out endTime) && endTime.CompareTo(TimeUtility.ServerDateTime) > 0)
            {
                isAtDisplayTime = true;
            }
        }
        else if (startAt != string.Empty && endAt == string.Empty)
        {
            // only startAt available
            if (DateTime.TryParse(startAt, out startTime) && startTime.CompareTo(TimeUtility.ServerDateTime) <= 0)
            {
                isAtDisplayTime = true;
            }
        }
        else if (startAt == string.Empty && endAt == string.Empty)
        {
            // no dates available
            isAtDisplayTime = true;
        }
        else {
            //Either startAt or EndAt or both not satisfy DateTime.TryParse
            Log.Warning("Gacha dates are not in right formats");
        }

        // A non-empty date that fails to parse hides the gacha. When the other bound is empty, the
        // failed parse simply fails its check without a warning. When both bounds are non-empty,
        // the final branch logs a warning.
        return isAtDisplayTime;
    }
    
    /// <summary>
    /// Places the panel in scrollerItemParent's local space. It stretches the first UIWidget's
    /// height to the viewport's vertical span, the absolute difference of topLeft y and bottomRight
    /// y. It also hands the scene's draggable camera to the panel's UIDragCamera so that dragging
    /// the panel moves that camera.
    /// </summary>
    private GameObject CreateScrollButtonWithDefaultsAtPosition(GameObject prefab, Vector3 localPos)
    {
        GameObject item = (GameObject)UnityEngine.Object.Instantiate(prefab);
        UIDragCamera itemDragCamera = item.GetComponentInChildren<UIDragCamera>();

        item.transform.parent = scrollerItemParent.transform;
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        item.transform.localPosition = localPos;
        item.GetComponentInChildren<UIWidget>().height = (int)Mathf.Abs(viewPort.topLeft.localPosition.y - viewPort.bottomRight.localPosition.y);
        
        //we assigned prefab's draggableCamera to the instantited GameObject
        itemDragCamera.draggableCamera = draggableCamera;

        return item;        
    }

    /// <summary>
    /// Takes the gacha table by reference and sets itemCount to its size, so an empty table builds
    /// no panels.
    /// </summary>
    private void SyncData()
    {
        gachas = DataModelManager.Instance.DataModel.Gachas;
        itemCount = gachas.Count;
    }
}
