using System.Collections;
using UnityEngine;

/// <summary>
/// Third phase: shows each model in sorted order with its rarity effect, then turns on nextPhase.
/// </summary>
public class RevealPhase : MonoBehaviour
{
    public RarityController revealEffect;
    public GearModelsHolder gearModels;
    public MonoBehaviour nextPhase;
    public GameObject skipButton;
    public GameObject pedestalSpinner;
    public RarityColorHolder rarityColor;


    public float displayWaitTime;       //How long it waits in each phase
    public float interactionSpeedup; //The total animation time gets multipled by this
    /// <summary>
    /// This counts down to zero in Update, and the skip button appears at that point.
    /// </summary>
    public float waitTimeForSpeedupDetect; //How much time should pass before we can speed up the display.
    public float gearTranslateTime;     //Time it takes to translate between each gear
	
	public GachaRevealAudioController audioController;

    void Start()
    {
        this.revealEffect.gameObject.SetActive(true);
        foreach (var gear in gearModels.unlockedList)
        {
            gear.proxy.gameObject.SetChildrenActiveRecursively(true);
        }

        StartCoroutine(RevealAllAnimation());
    }

    void Update()
    {
        if (waitTimeForSpeedupDetect > 0)
        {
            waitTimeForSpeedupDetect -= Time.deltaTime;
        }
        else if (!skipButton.activeSelf)
        {
            skipButton.SetActive(true);
        }
    }

    private void OnSkipButtonPressed()
    {
        // Zero times make the remaining waits and slides finish on their next frame.
        gearTranslateTime = 0;
        displayWaitTime = 0;
        skipButton.SetActive(false);
    }

    private IEnumerator RevealAllAnimation()
    {  
        int i = 0;
        while (i < gearModels.unlockedList.Length)
        {
            GachaRevealObject gear = gearModels.unlockedList[i];
            revealEffect.SetRarity(gear.rarity);    //Set the rarity of the current gear
            GameObject revealObject = revealEffect.CurrentRarityObject;
			
			audioController.PlayRaritySfx(gear.rarity);
            revealObject.particleSystem.Play();     //Start the reveal effect appropriate to the current gear's rarity
            pedestalSpinner.renderer.materials[0].SetColor(GachaRevealSceneModel.SHADER_GLOW_PARAM_PEDESTAL, rarityColor.GetColorForRarity(gear.rarity)); //Set the pedestal color.
            
            float timer = 0;
            while (timer < displayWaitTime)
            {
                timer += Time.deltaTime;
                yield return null;
            }


            // The last model stays in front, so ReviewPhase starts from the final index.
            if (i == gearModels.unlockedList.Length - 1)
            {
                break;
            }

            yield return StartCoroutine(gearModels.OffsetGear(i + 1, gearTranslateTime));
            i++;
        }

        this.revealEffect.gameObject.SetActive(false);
        skipButton.SetActive(false);
        this.enabled = false;
        nextPhase.enabled = true;
        Time.timeScale = 1;
    }
}
