using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the showroom turntable: spins the model root through its rigidbody and swaps the robot
/// and car models during transformations. While isAnimating is set, new animations and mode
/// switches are ignored.
/// </summary>
public class CharacterTurntableHolder : MonoBehaviour 
{
    /// <summary>
    /// These names must match the Animator parameters on the robot and car models. RobotToCar and
    /// CarToRobot pass the same names as literals, so a rename has to be made in both places.
    /// </summary>
    public class AnimationStrings
    {
        public const string ROBOT_ANIM_LEFT_HAND_EQUIP = "LHandEquip";
        public const string ROBOT_ANIM_RIGHT_HAND_EQUIP = "RHandEquip";
        public const string ROBOT_ANIM_FIGHT_POS = "FightingPose";
        public const string CAR_ANIM_TRANS_OUT = "altModeExit";
        public const string CAR_ANIM_TRANS_IN = "altModeEnter";
        public const string ROBOT_ANIM_TRANS_IN = "robotModeEnter";
        public const string ROBOT_ANIM_TRANS_OUT = "robotModeExit";
    }

    public bool IsCurrentlyAnimating
    {
        get
        {
            return isAnimating;
        }
    }

    /// <summary>
    /// Reference to the weapon manager for the character prep screen.  Assigned from the inspector
    /// </summary>
    public CharacterWeaponPlacementManager weaponPlacementManager; 
    /// <summary>
    /// Object containing both robot and car model.  Assigned from the inspector
    /// </summary>
    public GameObject parentModels; 
    /// <summary>
    /// Robot mode model. Assigned from the inspector
    /// </summary>
    public GameObject robotModel; 
    /// <summary>
    /// Altmode model.  Assigned from the inspector
    /// </summary>
    public GameObject carModel; 
    /// <summary>
    /// Time after starting the robot->car transformation animation to show the car. 
    /// Assigned from the inspector.
    /// </summary>
    public float robotToCarCarShowAfter;
    /// <summary>
    /// Time after starting the robot->car transformation animaition to hide the robot
    /// assigned from the inspector 
    /// </summary>
    public float robotToCarRobotHideAfter;
    /// <summary>
    /// Time after starting the car->robot transformation animation to show the robot.
    /// Assigned from the inspector 
    /// </summary>
    public float carToRobotRobotShowAfter;
    /// <summary>
    /// Time after starting the car->robot transformation animation to hide the car. 
    /// Assigned from the inspector
    /// </summary>
    public float carToRobotCarHideAfter;
    /// <summary>
    /// Audio clip to be played when the turntable rotates past the transformed character.
    /// Assigned in the inspector
    /// </summary>
    public AudioClip transformAudioClip;

    /// <summary>
    /// Value indicating whether any animation is playing
    /// </summary>
    private bool isAnimating;

    // Use this for initialization
	/// <summary>
    /// Unity function called before the first frame begins to run
    /// </summary>
	void Start () 
	{
        // The robot is the default form on entry, and SwitchToCar and SwitchToRobot decide which
        // way to go from which model is active.
        robotModel.SetActive( true );
        carModel.SetActive(false);
	}

    /// <summary>
    /// Resets the state of the turntable to face forward, with the robot model shown by default
    /// </summary>
    public void ResetInteractions()
    {
        // The spin is stopped before the rotation is reset. Otherwise leftover angular velocity
        // would turn the model away from forward again on the next physics step.
        parentModels.rigidbody.angularVelocity = Vector3.zero;
        parentModels.transform.localRotation = Quaternion.identity;

        // A transformation still running is stopped and its lock released, so it cannot toggle the
        // models again after this call.
        StopAllCoroutines();
        isAnimating = false;
        robotModel.SetActive(true);
        carModel.SetActive(false);
    }

    /// <summary>
    /// Method called to have the turntable pivot on its axis by the degree value passed in
    /// </summary>
    /// <param name="degreeOffset">Amount ot rotate the turntable by</param>
    public void RotateModel(float degreeOffset)
    {
        // This replaces the spin instead of adding to it. The value goes straight into
        // angularVelocity, which Unity reads in radians per second even though the parameter is
        // named in degrees.
        parentModels.rigidbody.angularVelocity = new Vector3(0,degreeOffset,0);
    }

    /// <summary>
    /// Plays one of the robot mode animations based on the value passed in, 
    /// and disables interactions with the turntable while that animation is playing.
    /// </summary>
    /// <param name="animationString">Animation to play</param>
    public void PlayRobotAnimation( string animationString, float disableInteractionTime = 0 )
    {
        // A call made while busy is dropped, not queued.
        if (!isAnimating)
        {
            // The bool is only set to true here, never cleared.
            robotModel.GetComponent<Animator>().SetBool(animationString, true);
            // With the default time of 0, the lock is only held until the coroutine resumes on a
            // following frame.
            StartCoroutine(DisableInteractionFlagSet(disableInteractionTime));
        }
    }

    /// <summary>
    /// Method to disable interactions with the turntable while an animation is playing
    /// </summary>
    /// <param name="time">How long to disablei interactions </param>
    /// <returns></returns>
    private IEnumerator DisableInteractionFlagSet(float time)
    {
        // This sets the shared lock that the switch methods also use.
        isAnimating = true;
        yield return new WaitForSeconds(time);
        isAnimating = false;
    }

    /// <summary>
    /// Method called by the Fast switch button to transform the robot in the turntable to the car
    /// </summary>
    public void SwitchToCar()
    {
        // Nothing happens if the car is already shown or another animation holds the lock.
        if (carModel.activeSelf || isAnimating)
            return;

        StartCoroutine(RobotToCar());
    }

    /// <summary>
    /// Method called by the Fast switch button to transform the car in the turntable to the robot
    /// </summary>
    public void SwitchToRobot()
    {
        // Nothing happens if the robot is already shown or another animation holds the lock.
        if (robotModel.activeSelf || isAnimating)
            return;

        StartCoroutine(CarToRobot());
    }

    /// <summary>
    /// Transforms the robot into the car, playign all the necessary animations, hiding and showing 
    /// models, and disable interactions while the transformation is happening.
    /// </summary>
    /// <returns></returns>
    private IEnumerator RobotToCar()
    {
        // The lock is held for the whole show and hide sequence. Example: showAfter 0.3 and
        // hideAfter 0.5 keep it for about 0.8 s.
        isAnimating = true;

        robotModel.GetComponent<Animator>().SetTrigger("robotModeExit");
        // Both models are visible between this wait and the next one. The waits run one after the
        // other, so the hide delay counts from when the car appears, not from the start.
        yield return new WaitForSeconds( robotToCarCarShowAfter );
        carModel.SetActive( true );
        carModel.GetComponent<Animator>().SetTrigger("altModeEnter");

        // The robot stays active until its exit animation has had time to play.
        yield return new WaitForSeconds(robotToCarRobotHideAfter);
        robotModel.SetActive(false);

        isAnimating = false;
    }

    /// <summary>
    /// Transforms the car into the robot, playing all the necessary animations, hiding and showing 
    /// models, and disables interactions while the transformation is happening.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CarToRobot()
    {
        // This is the mirror of RobotToCar. The hide delay again counts from when the robot is
        // shown.
        isAnimating = true;

        carModel.GetComponent<Animator>().SetTrigger("altModeExit");
        yield return new WaitForSeconds(carToRobotRobotShowAfter);
        // The robot is activated before its trigger is set, because an inactive object's Animator
        // does not evaluate.
        robotModel.SetActive(true);
        robotModel.GetComponent<Animator>().SetTrigger("robotModeEnter");

        yield return new WaitForSeconds(carToRobotCarHideAfter);
        carModel.SetActive(false);

        isAnimating = false;
    }
}
