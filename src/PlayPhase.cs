using System;
using System.Collections;
using UnityEngine;

public class PlayPhase : MonoBehaviour
{
    /// <summary>
    /// Per-piece state for the tesseract cubes: each one travels out along its axis, waits, travels
    /// back, and repeats.
    /// </summary>
    private class CubeAnimData
    {
        /// <summary>
        /// Starting at -1 makes the first update flip direction and choose a distance straight
        /// away.
        /// </summary>
        public float worldDisplacement = -1.0f;
        public Vector3 oriLocalPos;
        public Vector3 currentDir;
        public Transform cubeRef;
        public bool isMovingAway;
        public float endWait;
    }
    private const string CUBE_PARENT_ANIM_NAME = "cubeanim";
    private const string PEDESTAL_ANIM_NAME = "pedestalanim";

    #region Inspector Variables

    public SwipeGestureController swipe;

    public float dragMultiplier;    //Drag Multiplier
    public float maxDrag;            //Cap on drag velocity
    public float decaySpeed;        //Rate of decay of drag

    public float rotationMultiplier;		//Rotation speed of the spark cube
    public float pedestalRotationMultiplier;	//Rotation speed of the pedestal.

    public float endRevealSpinDelay;  //Delay after which, we are going to quicken the revealing of the gear

    public float cubeDestWaitTime;				//Wait time between each tess cube end point collisions.
    public float minDisplaceAnimSpeed;			//Speed at which the tess cube axis travels with 0 intensity
    public float maxDisplaceAnimSpeed;			//Speed at which the tess cube axis travels with 0.99 intensity.
    public float displaceDistMultiplier;	//The length of the lines from the cube will travel in multiples of intensitites
    public float endExplosiveForce;         //The intensity of the explosion resultant from the animation.
    public Transform explosionPoint;       //The point at which the explosion occurs.

    public MonoBehaviour nextPhase;

    public GearModelsHolder gearModels;

    public UISprite interactionBackground;
    public UISprite interactionFiller;

    public float timeToNextPhase;			//How much time it should take to transition from slow to fast animation speed

    public ParticleController currentParticleSystem;			//Particle system on the scene

    public GameObject sparkCube;			//Hierarchy of the spark cube system of the scene
    public GameObject sparkCubeParent;		//Hierarchy of the spark cube root
    public GameObject pedestalSpinner;		//Hierarchy of the spinning pedestal in the scene.
    public GameObject loadingDisplay;		//Display for ...ummm...loading.

    public RarityColorHolder rarityColor;	//Object that holds the rarity colors
    public float maxColorChangeSpeed;		//the fastest that the color can change
    public float minColorChangeSpeed;		//the slowest that the color can change

	public GachaRevealAudioController audioController;
	
    #endregion

    #region Private Variables

    /// <summary>
    /// Drag velocity. Its sign gives the spin direction and its magnitude stays between 1 and
    /// maxDrag.
    /// </summary>
    private float dragVelocity;	//Current drag velocity
    private float sceneTime;	//Current Time of the Scene in seconds
    private CubeAnimData[] tessCube;
    private float colorIndex;	//Current Index of the color.
    private float minCubeSpeed; //Minimum Speed allowed for the Cube
    private float maxCubeSpeed; //Maximum Speed allowed for the Cube
    
    private bool doneSpinning;

    #endregion

    void Start()
    {
        minCubeSpeed = 0.0f;
        maxCubeSpeed = 0.25f;
        doneSpinning = false;

		audioController.PlayLoopSfx();
		
        swipe.dragDelegate = InputDrag;

        currentParticleSystem.gameObject.SetActive(true);

        interactionBackground.gameObject.SetActive(true);
        interactionFiller.gameObject.SetActive(true);

        sparkCubeParent.gameObject.SetActive(true);
        sparkCube.gameObject.SetActive(true);
        sceneTime = 0;

        int index = 0;
        tessCube = new CubeAnimData[sparkCube.transform.childCount];

        foreach (Transform cube in sparkCube.transform)
        {
            tessCube[index] = new CubeAnimData();
            tessCube[index].cubeRef = cube;
            tessCube[index].oriLocalPos = cube.localPosition;
            tessCube[index].currentDir = (-cube.localPosition).normalized;

            index++;
        }

        StartCoroutine(Transition());
    }

    /// <summary>
    /// Animates all the stuffs
    /// </summary>
    void FixedUpdate()
    {
        sceneTime += Time.fixedDeltaTime;

        // Both limits rise over timeToNextPhase until they reach 1, so intensity hits 1 even with
        // no input. The max limit reaches 1 after half of timeToNextPhase.
        minCubeSpeed = Mathf.Clamp(0.0f + 1.0f * (sceneTime / timeToNextPhase), 0.0f, 1.0f);
        maxCubeSpeed = Mathf.Clamp(0.5f + 1.0f * (sceneTime / timeToNextPhase), 0.0f, 1.0f);

        float intensity = 0;
        
        if (dragVelocity >= 0)
        {
            dragVelocity -= Time.fixedDeltaTime * decaySpeed;
            // The clamp holds the magnitude at 1 or more, so the speed never decays to zero. For
            // example, with maxDrag 10 the normalised drag is never below 0.1.
            dragVelocity = Mathf.Clamp(dragVelocity, 1.0f, maxDrag);
        }
        else
        {
            dragVelocity += Time.fixedDeltaTime * decaySpeed;
            dragVelocity = Mathf.Clamp(dragVelocity, -maxDrag, -1.0f);
        }

        // Dividing by maxDrag means maxDrag must not be zero.
        float normalizedIntensity = Mathf.Abs(dragVelocity / maxDrag);

        intensity = minCubeSpeed + normalizedIntensity * (maxCubeSpeed - minCubeSpeed);

        // Once intensity reaches 1 the Transition coroutine moves on to the burst.
        if (intensity >= 1.0f)
        {
            doneSpinning = true;
        }

        currentParticleSystem.intensity = intensity;

        interactionFiller.width = (int)(intensity * interactionBackground.width);

        sparkCubeParent.animation[CUBE_PARENT_ANIM_NAME].speed = intensity * rotationMultiplier;
        pedestalSpinner.animation[PEDESTAL_ANIM_NAME].speed = intensity * pedestalRotationMultiplier;

        colorIndex += Time.fixedDeltaTime * Mathf.Lerp(minColorChangeSpeed, maxColorChangeSpeed, intensity);

        // Cycles through the rarity colours at a rate that grows with intensity. The modulo wraps
        // the index so it stays inside the array.
        SetSplashColors(rarityColor.rarityColors[(int)colorIndex % rarityColor.rarityColors.Length]);
        UpdateCubeAnim(currentParticleSystem.intensity);
    }

    /// <summary>
    /// Callback called after drag.
    /// </summary>
    /// <param name="delta">Delta.</param>
    public void InputDrag(Vector2 delta)
    {
        // A rightward swipe adds speed and a leftward one takes it away. The value is clamped on
        // the next FixedUpdate.
        dragVelocity += delta.x * dragMultiplier;        
    }

    /// <summary>
    /// Calculates cube movement from intensity
    /// </summary>
    /// <param name="intensity">Intensity.</param>
    private void UpdateCubeAnim(float intensity)
    {
        float animSpeed = minDisplaceAnimSpeed + intensity * (maxDisplaceAnimSpeed - minDisplaceAnimSpeed);
        float maxWorldDisplacement = intensity * displaceDistMultiplier;

        for (int i = 0; i < tessCube.Length; ++i)
        {
            if (tessCube[i].endWait > 0)
            {
                tessCube[i].endWait -= Time.fixedDeltaTime;
                continue;
            }

            if (tessCube[i].worldDisplacement <= 0)
            {
                tessCube[i].isMovingAway = !tessCube[i].isMovingAway;

                tessCube[i].currentDir = -tessCube[i].currentDir;

                if (tessCube[i].isMovingAway == false)
                {
                    // When a cube turns back, the return distance is measured from where it
                    // actually is, so it comes home to its rest position.
                    tessCube[i].worldDisplacement = (tessCube[i].cubeRef.localPosition - tessCube[i].oriLocalPos).magnitude;
                }
                else
                {
                    tessCube[i].worldDisplacement = UnityEngine.Random.Range(0, maxWorldDisplacement);
                } 

                // A random pause at each end keeps the cubes from moving in step.
                tessCube[i].endWait = UnityEngine.Random.value * cubeDestWaitTime;
            }

            Vector3 moveDir = tessCube[i].currentDir;
            
            tessCube[i].worldDisplacement -= moveDir.magnitude * animSpeed * Time.fixedDeltaTime;
            tessCube[i].cubeRef.localPosition += moveDir * animSpeed * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Transition State.
    /// </summary>
    IEnumerator Transition()
    {

        while(!doneSpinning)
        {
            yield return null;
        }

		audioController.PlayOpenSfx();
		
        // The burst waits for every gear asset to finish loading, because the later phases show
        // those models.
        if (gearModels.IsGearLoading)
        {
            loadingDisplay.SetActive(true);

            while (gearModels.IsGearLoading)
            {
                yield return null;
            }

            loadingDisplay.SetActive(false);
        }

        swipe.dragDelegate = null;

        interactionBackground.gameObject.SetActive(false);
        interactionFiller.gameObject.SetActive(false);

        // Disabling the component stops FixedUpdate before the cubes are handed to physics.
        this.enabled = false;
        sparkCubeParent.animation.Stop();

        foreach (CubeAnimData cube in tessCube)
        {
            cube.cubeRef.collider.enabled = true;
            // Each cube is re-parented out of the spinning hierarchy so the explosion and gravity
            // act on it freely.
            cube.cubeRef.parent = sparkCubeParent.transform.parent;
            cube.cubeRef.rigidbody.useGravity = true;
            cube.cubeRef.rigidbody.AddExplosionForce(endExplosiveForce, explosionPoint.position, 30);
        }

        nextPhase.enabled = true;
        currentParticleSystem.StopAllParticles();

        float totalTime = 0;
        float sparkHideTime = endRevealSpinDelay;

        float startRotateSpeed = pedestalSpinner.animation[PEDESTAL_ANIM_NAME].speed;

        // Over endRevealSpinDelay the pedestal spin slows from its last speed down to 1.
        while (totalTime <= sparkHideTime)
        {
            totalTime += Time.deltaTime;
            pedestalSpinner.animation[PEDESTAL_ANIM_NAME].speed = Mathf.Lerp(startRotateSpeed, 1.0f, totalTime / sparkHideTime);
            yield return null;
        }
    }

    private void SetSplashColors(Color currentColor)
    {
        currentParticleSystem.color = currentColor;
        
        pedestalSpinner.renderer.materials[0].SetColor(GachaRevealSceneModel.SHADER_GLOW_PARAM_PEDESTAL, currentColor);
        
        // Both statements do the same thing; the second has no further effect.
        interactionFiller.color = currentColor;
        interactionFiller.color = currentColor;
    }
}
