/*
 * Moves the player every frame once started is set: chooses a forward speed from the action state,
 * slides sideways, runs the jump phases, keeps x inside the lanes and reports forward distance to
 * PathManager. It also moves PlayerController's dash offset node and records the player's previous
 * position. CalculateDeceleration must run after carSpeed and moveSpeed are set, or leaving car
 * form never slows down. Jump() only arms the rise, and the phases advance only while the state
 * machine is in Jump.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PlayerController))]
public class PlayerMotor : MonoBehaviour 
{
	[HideInInspector]
	public bool started = false;
	
	public float moveSpeed;
	public float carSpeed;
	public float carAcceleration;
	public float carDecelerationTime = 1.4f;
	public float jumpSpeed;
	public float dashSpeed;
	public float returnSpeed;
	public float roadRageSpeed;
	public float crashThruPenalty;
	public float dashPenalty;
	public float horizontalSpeed;
	public float jumpUpVelocity;
	public float jumpDownVelocity;
	public float jumpMaxHeight;
	public float jumpHoverTime;
	
	public float currSpeed;
	private float deceleration;
	private CharacterForm form;
	
	private Vector3 prevLoc = Vector3.zero;
	
	private Transform thisTransform;
	private PlayerStateMachine stateMachine;
	
	private enum JumpPhase
	{
		None,
		Up,
		Hover,
		Down
	}
	
	private JumpPhase jumpPhase;
	private float currJumpHoverTime;
	
	public void Start()
	{
		thisTransform = transform;
		stateMachine = GetComponent<PlayerStateMachine>();
		jumpPhase = JumpPhase.None;
		started = false;
	}
	
	public void Update()
	{
		if (!started) return;
		
		PlayerController.instance.prevPosition = PlayerController.instance.DashOffsetNode.position;

		float carPenalty = 0f;
		// The crash penalty is added to the fixed state speeds and to the walking floor, but not
		// to the car speed.
		if (stateMachine.InState(PlayerActionState.CrashThru))
		{
			carPenalty += crashThruPenalty;
		}
		
		// Order sets priority: RoadRage, then Jump, then Dash, then CarForm, then deceleration.
		// Car form adds carAcceleration per second up to carSpeed. Example: 10 per second over a
		// 0.02 s frame adds 0.2.
		if (stateMachine.InState(PlayerActionState.RoadRage))
		{
			currSpeed = roadRageSpeed + carPenalty;
		}
		else if (stateMachine.InState(PlayerActionState.Jump))
		{
			currSpeed = jumpSpeed + carPenalty;
		}
		else if (stateMachine.InState(PlayerActionState.Dash))
		{
			currSpeed = dashSpeed + carPenalty;
		}
		else if (stateMachine.InState(PlayerActionState.CarForm))
		{
			currSpeed += carAcceleration * Time.deltaTime;
			if (currSpeed > carSpeed) currSpeed = carSpeed;
		}
		else
		{
			// Outside the listed states, speed falls at the rate set by CalculateDeceleration
			// until it reaches moveSpeed plus any penalty.
			currSpeed -= deceleration * Time.deltaTime;
			if (currSpeed < moveSpeed + carPenalty) currSpeed = moveSpeed + carPenalty;
		}
		
		UpdateOffsetNode();
		
		// When neither form state is active, the previous form is kept.
		if (stateMachine.InState(PlayerActionState.CarForm))
		{
			form = CharacterForm.Alt;
		}
		else if (stateMachine.InState(PlayerActionState.RobotForm))
		{
			form = CharacterForm.Robot;
		}
		
		Vector3 newOffset = thisTransform.forward * currSpeed * Time.deltaTime;
		
		UpdateHorizontalMove(ref newOffset);
		// Zeroing y after the forward and sideways steps means only UpdateJump can change height,
		// even if the transform is tilted.
		newOffset.y = 0;
		UpdateJump(ref newOffset);

		thisTransform.position += newOffset;
		ClampToLaneWidth();
		UpdatePathManager();
	}
	
	public CharacterForm CurrentForm()
	{
		return form;
	}
	
	private void UpdateOffsetNode()
	{
		float returnSpeedBonus = 0f;
		
		Transform playerAttackDashNode = PlayerController.instance.DashOffsetNode;
		// Outside AttackDash, the node's local z grows by returnSpeed per second, always kept
		// between 0 and nightmareAttackDist.
		if (!stateMachine.InState(PlayerActionState.AttackDash))
		{
			returnSpeedBonus = returnSpeed;
		}	
	
		Vector3 dashNodeOffset = playerAttackDashNode.localPosition;
		dashNodeOffset.z += returnSpeedBonus * Time.deltaTime;
		dashNodeOffset.z = Mathf.Clamp(dashNodeOffset.z, 0, PlayerController.instance.nightmareAttackDist);
		playerAttackDashNode.localPosition = dashNodeOffset;
		
		if (stateMachine.InState(PlayerActionState.CarForm))
		{
			// In car form the node turns toward rotImpulse at 60 degrees a second. Once within
			// 0.01 degrees, the impulse is cleared, so the node swings back to 0 at 30 degrees a
			// second.
			float rotSpeed = (PlayerController.instance.rotImpulse == 0) ? 30.0f : 60.0f;
			float newY = Mathf.MoveTowardsAngle(playerAttackDashNode.eulerAngles.y, PlayerController.instance.rotImpulse, Time.deltaTime * rotSpeed);
			playerAttackDashNode.eulerAngles = new Vector3(0, newY, 0);
			if (PlayerController.instance.rotImpulse != 0 && Mathf.Abs(Mathf.DeltaAngle(newY, PlayerController.instance.rotImpulse)) < .01f)
			{
				PlayerController.instance.rotImpulse = 0.0f;
			}
		}
		else
		{
			playerAttackDashNode.eulerAngles = Vector3.zero;
		}
	}
	
	private void UpdateHorizontalMove(ref Vector3 newOffset)
	{
		float move = horizontalSpeed * Time.deltaTime;
		// A nonzero destHorizontalPos caps the step so it stops on the target. Example: 1 unit of
		// move at x 3 toward 2.5 gives 0.5. A target of 0 leaves the step uncapped.
		if (stateMachine.InState(PlayerActionState.SlideLeft))
		{
			if (PlayerController.instance.destHorizontalPos != 0)
			{
				move = Mathf.Clamp(move, 0, (thisTransform.position.x - PlayerController.instance.destHorizontalPos));
			}
			newOffset += -thisTransform.right * move;
		}
		
		if (stateMachine.InState(PlayerActionState.SlideRight))
		{
			if (PlayerController.instance.destHorizontalPos != 0)
			{
				move = Mathf.Clamp(move, 0, PlayerController.instance.destHorizontalPos - thisTransform.position.x);
			}
			newOffset += thisTransform.right * move;
		}
	}
	
	private void UpdateJump(ref Vector3 newOffset)
	{
		if (stateMachine.InState(PlayerActionState.Jump))
		{	
			switch(jumpPhase)
			{
			case JumpPhase.Up:
				// Below 75% of max height the rise is linear. Above it, the rise is scaled by (max
				// - y) * 2 / max + 0.3, which is 0.8 at 75% and tends to 0.3 near the top.
				if (thisTransform.position.y < jumpMaxHeight)
				{
					if (thisTransform.position.y > jumpMaxHeight * .75f)
					{
						newOffset.y += jumpUpVelocity * Time.deltaTime * ((jumpMaxHeight - thisTransform.position.y) * 2 / jumpMaxHeight + .3f);
					}
					else
					{
						newOffset.y += jumpUpVelocity * Time.deltaTime;
					}
				}
				else 
				{
					//move to exactly max height
					newOffset.y -= thisTransform.position.y - jumpMaxHeight;
					
					jumpPhase = JumpPhase.Hover;
					currJumpHoverTime = 0;
				}
				break;
			case JumpPhase.Hover:
				currJumpHoverTime += Time.deltaTime;
				// After jumpHoverTime seconds the jump moves to the Down phase.
				if (currJumpHoverTime > jumpHoverTime)
				{
					jumpPhase = JumpPhase.Down;
				}
				break;
			case JumpPhase.Down:
				// Above 90% of max height the descent is eased by the same factor, which is 0.5 at
				// 90%.
				if (thisTransform.position.y > jumpMaxHeight * .9f)
				{
					newOffset.y += jumpDownVelocity * Time.deltaTime * ((jumpMaxHeight - thisTransform.position.y) * 2 / jumpMaxHeight + .3f);
				}
				else
				{
					newOffset.y += jumpDownVelocity * Time.deltaTime;
				}
				
				// A step that would go below the ground snaps the player to y 0 and ends the Jump
				// state.
				if (thisTransform.position.y + newOffset.y < 0)
				{
					newOffset.y = -thisTransform.position.y;
					jumpPhase = JumpPhase.None;
					stateMachine.AttemptEndState(PlayerActionState.Jump);
				}
				break;
			}
		}
	}
	
	private void ClampToLaneWidth()
	{
		// Runs after the move so a slide never leaves the player past the lane edge.
		if (thisTransform.position.x < -Constants.laneWidth)
		{
			//always lock to exactly -10
			Vector3 newPos = transform.position;
			newPos.x = -Constants.laneWidth;
			thisTransform.position = newPos;
		}
		else if (thisTransform.position.x > Constants.laneWidth)
		{
			//always lock to exactly 10
			Vector3 newPos = transform.position;
			newPos.x = Constants.laneWidth;
			thisTransform.position = newPos;
		}
	}
	
	private void UpdatePathManager()
	{
		// A previous position of exactly zero is treated as unset, so the first frame reports
		// nothing. Only movement along forward counts, so sideways and vertical motion are
		// excluded.
		if (prevLoc != Vector3.zero) {
			Vector3 moved = thisTransform.position - prevLoc;
			float dist = Vector3.Dot(moved, thisTransform.forward);
			PathManager.instance.Run(dist);
		}
		prevLoc = thisTransform.position;
	}
	
	public IEnumerator Jump()
	{
		jumpPhase = JumpPhase.Up;
		yield return null;
	}
	
	public void CalculateDeceleration()
	{
		// Sets the rate that takes car top speed down to walking speed in carDecelerationTime.
		// Example: 40 and 26 over 1.4 s give 10 per second.
		float dif = carSpeed - moveSpeed;
		deceleration = dif / carDecelerationTime;
	}
}
