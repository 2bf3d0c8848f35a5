/*
 * Runs the final review screen of a gacha reveal. It may first show a bonus-items popup, then
 * moves the camera to its review pose. After that the player steps through the revealed gear with
 * the left and right buttons. Each step refreshes the labels and rarity effects for the current
 * item and waits for the holder's slide to finish before any button is enabled again. Browsing
 * starts at the last item, which is the rarest, because GearModelsHolder sorts by rarity in
 * ascending order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftProtocol;
using UnityEngine;

public class ReviewPhase : MonoBehaviour
{
    //Inspector Tweak Variables

    public GameObject statContainer;

    #region Item UI Display Variables
    public UILabel gearName;
    public UILabel gearPower;
    public UILabel gearType;
    public UILabel gearLevel;
    public UILabel[] gearStat;
    public UILabel[] gearStatVals;
    #endregion
    #region Button Controllers
    public ButtonController leftButton;
    public ButtonController rightButton;
    #endregion
    #region Effect/Detail Controllers
    public RarityController uiRarityController;
    public RarityController gearRarityController;
    public UILabel recievedCount;
    #endregion

    public GearModelsHolder gearModels;

    public float cameraMoveTime;        //Time to translate the camera
    public Transform endCamPos;         //End camera position, in world coordinates

    public Transform cam3DTransform;    //Transform of the main camera

    public float gearTranslateTime;     //Time to translate between each gear model.

    public GameObject pedestalSpinner;  //Pedestal upon which the gear spin.
    public RarityColorHolder rarityColor;   //Holder of the color of the rarity
    //Private stuffs
    private int currentIndex;            //Current Gear Index


    // Use this for initialization
    void Start()
    {
        if (gearModels.bonusItems != null)
        {
            Debug.LogWarning("Loading gacha bonus scene!  bonusItems: " + gearModels.bonusItems.Count);
            PopupManager.Show(
                            new GachaBonusPopupModel() { 
                            bonusItems = gearModels.bonusItems, 
                            scene = SceneRegistry.Scene.GachaBonusPopup,
                            title = I18N.text("PURCHASE BONUS RECEIVED!"),
                            leftLabel = string.Empty,
                            rightLabel = I18N.text("OK")
                            });    
        }

        foreach (var gear in gearModels.unlockedList)
        {
            gear.proxy.gameObject.SetChildrenActiveRecursively(true);
        }

        this.gearRarityController.gameObject.SetActive(true);

        StartCoroutine(LazyStart());
    }

    /// <summary>
    /// Starts the stuffs after some time has passed!
    /// </summary>
    private IEnumerator LazyStart()
    {
        float totalTime = 0;

        Vector3 startPos = cam3DTransform.position;
        Quaternion startRot = cam3DTransform.rotation;
        Vector3 endPos = endCamPos.position;
        Quaternion endRot = endCamPos.rotation;
        // Lerp clamps its ratio, so the last frame lands exactly on the end pose even when
        // totalTime passes cameraMoveTime.
        while(totalTime <= cameraMoveTime)
        {
            totalTime += Time.deltaTime;
            cam3DTransform.position = Vector3.Lerp(startPos, endPos, totalTime / cameraMoveTime);
            cam3DTransform.rotation = Quaternion.Lerp(startRot, endRot, totalTime / cameraMoveTime);
            yield return null;
        }

        // Starting at the last index shows the rarest item first.
        currentIndex = gearModels.unlockedList.Length - 1;

        statContainer.SetActive(true);

        // With fewer than two items the arrows are hidden, and EnableButtonsBasedOnIndex never
        // enables them either.
        if (gearModels.unlockedList.Length < 2)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
        }


        StartCoroutine(MoveGear());
    }

    /// <summary>
    /// Updates the UI to reflect the current gear.
    /// </summary>
    private void UpdateUI()
    {
        GachaRevealObject gear = gearModels.unlockedList[currentIndex];

        gearName.text = gear.gearName;
        gearPower.text = gear.gearPower;
        gearType.text = gear.gearType;
        gearLevel.text = gear.gearLevel;

        uiRarityController.SetRarity(gear.rarity);
        gearRarityController.SetRarity(gear.rarity);
        pedestalSpinner.renderer.materials[0].SetColor(GachaRevealSceneModel.SHADER_GLOW_PARAM_PEDESTAL, rarityColor.GetColorForRarity(gear.rarity));


        // Exactly three stat labels are expected. A null or empty stat name hides only its name
        // label and leaves the text of its value label unchanged.
        for (int i = 0; i < 3; ++i)
        {
            if(String.IsNullOrEmpty(gear.gearStats[i]))
            {
                gearStat[i].gameObject.SetActive(false);
            }
            else
            {
                gearStat[i].gameObject.SetActive(true);
                gearStat[i].text = gear.gearStats[i];
                gearStatVals[i].text = gear.gearStatVals[i];
            }
        }

        // The counter counts from the end: with 5 items, index 4 shows "1/5" and index 0 shows
        // "5/5".
        recievedCount.text = (gearModels.unlockedList.Length - currentIndex) + "/" + (gearModels.unlockedList.Length);
    }

    /// <summary>
    /// Callback for right/left button
    /// </summary>
    public void OnRightButtonPressed()
    {
        // Right moves toward index 0. The index is not bounded here; EnableButtonsBasedOnIndex
        // keeps the right button off at index 0, which keeps the index in range.
        currentIndex--;
        StartCoroutine(MoveGear());
    }

    /// <summary>
    /// Left moves toward the last index, and stays in range because the left button is kept off at
    /// that index.
    /// </summary>
    public void OnLeftButtonPressed()
    {
        currentIndex++;
        StartCoroutine(MoveGear());
    }

    /// <summary>
    /// Callback for Continue Button
    /// </summary>
    public void OnContinueButtonPressed()
    {
        SceneTransitionManagerHelper.PopScene();
    }

    /// <summary>
    /// Offsets the gear model so that we can visualize the next one.
    /// </summary>
    private IEnumerator MoveGear()
    {
        // Both buttons are off during the slide so a second press cannot start an overlapping
        // move; the labels switch at the start of the slide.
        leftButton.Enable(false);
        rightButton.Enable(false);

        UpdateUI();
        yield return StartCoroutine(gearModels.OffsetGear(currentIndex, gearTranslateTime));
        
        EnableButtonsBasedOnIndex();
    }

    private void EnableButtonsBasedOnIndex()
    {
        if (gearModels.unlockedList.Length > 1)
        {
            // At index 0 only left is enabled and at the last index only right; an index in
            // between enables both.
            if (currentIndex == 0)
            {
                leftButton.Enable(true);
            }
            else if (currentIndex == gearModels.unlockedList.Length - 1)
            {
                rightButton.Enable(true);
            }
            else
            {
                rightButton.Enable(true);
                leftButton.Enable(true);
            }
        }
    }
}
