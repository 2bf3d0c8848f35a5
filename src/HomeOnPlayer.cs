/*
 * Detaches from its parent and follows the player. Each frame y and z snap to the player plus
 * offset, while x approaches at homeSpeed units per second.
 */
using UnityEngine;

public class HomeOnPlayer : MonoBehaviour {
	
	public float homeSpeed = 5.0f;
	public Vector3 offset = new Vector3(0,3,0);
	
	public void Start(){
			// Unparenting keeps the position independent of the former parent's movement.
			transform.parent = null;
			if(PlayerController.instance != null)
			{
				transform.position = PlayerController.instance.transform.position + offset;
			}
	}
	
	public void Update(){
		if(PlayerController.instance != null)
		{
			Vector3 playerPosition = PlayerController.instance.transform.position;
			Vector3 newPosition = new Vector3(transform.position.x, playerPosition.y, playerPosition.z) + offset; // Assume that we've already reached the target height
			
			// dist between playerx and our x
			float difference = playerPosition.x - transform.position.x;
			
			float speed = homeSpeed * Time.deltaTime;
			
			// Within one frame's step (for example homeSpeed 5 × deltaTime 0.02 = 0.1), x snaps to
			// the player instead of overshooting.
			if(Mathf.Abs(difference) <= speed)
			{
				// close enough
				newPosition.x = playerPosition.x;
			}
			else
			{
				// step closer
				newPosition.x += speed * Mathf.Sign(difference);
			}
			transform.position = newPosition;
		}
	}
}
