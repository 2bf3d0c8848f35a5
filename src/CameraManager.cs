using UnityEngine;

/// <summary>
/// The mission camera. Once Init has been given the hero, it follows the player from followOffset,
/// looking at the point lookAhead of it, and eases toward both each frame so the view does not jerk
/// with every lane change or jump.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraManager : MonoBehaviour
{
	public Vector3 followOffset = new Vector3(0f, 8f, -15f);
	public Vector3 lookAhead = new Vector3(0f, 2f, 10f);
	/// <summary>
	/// The share of the remaining distance covered in one second.
	/// </summary>
	public float followSharpness = 8f;

	private Transform followed;
	private CameraState state;

	public Camera GetCameraComponent()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Starts following the player, placed at once where the follow puts it.
	/// </summary>
	public void Init(PlayerTransformer transformer)
	{
		followed = PlayerController.instance.transform;
		state.position = followed.position + followOffset;
		state.lookAt = followed.position + lookAhead;
		Apply();
	}

	void LateUpdate()
	{
		if (followed == null)
		{
			return;
		}
		float t = followSharpness * Time.deltaTime;
		state.position = Vector3.Lerp(state.position, followed.position + followOffset, t);
		state.lookAt = Vector3.Lerp(state.lookAt, followed.position + lookAhead, t);
		Apply();
	}

	private void Apply()
	{
		transform.position = state.position;
		transform.LookAt(state.lookAt);
	}
}
