using UnityEngine;

/// <summary>
/// Turns the player's touches and the HUD's action buttons into the player's actions. A swipe left or right changes
/// lane, up jumps and down dashes. The shoot and transform buttons act while held: the HUD sends the Start message
/// when one is pressed and the End message when it is let go.
/// </summary>
public class InputController : MonoBehaviour
{
	public static InputController instance;

	/// <summary>
	/// Screen pixels a touch must travel to be a swipe; a shorter one does nothing.
	/// </summary>
	public float minSwipeDistance = 50f;

	private int swipeFinger = -1;
	private Vector2 swipeStart;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Only the first finger down is followed, from where it touched to where it was lifted.
	/// </summary>
	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && swipeFinger < 0)
			{
				swipeFinger = touch.fingerId;
				swipeStart = touch.position;
			}
			else if (touch.fingerId == swipeFinger && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
			{
				swipeFinger = -1;
				if (touch.phase == TouchPhase.Ended)
				{
					OnSwipe(touch.position - swipeStart);
				}
			}
		}
	}

	private void OnSwipe(Vector2 move)
	{
		if (move.magnitude < minSwipeDistance)
		{
			return;
		}
		PlayerController player = PlayerController.instance;
		if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
		{
			player.ChangeLane(move.x > 0f ? 1 : -1);
		}
		else if (move.y > 0f)
		{
			player.Jump();
		}
		else
		{
			player.Dash();
		}
	}

	public void OnShootStart()
	{
		PlayerController.instance.StartShooting();
	}

	public void OnShootEnd()
	{
		PlayerController.instance.StopShooting();
	}

	public void OnTransformStart()
	{
		PlayerController.instance.ChangeForm(PlayerActionState.CarForm);
	}

	public void OnTransformEnd()
	{
		PlayerController.instance.ChangeForm(PlayerActionState.RobotForm);
	}

	public void OnMelee()
	{
		PlayerController.instance.MeleeAttack();
	}
}
