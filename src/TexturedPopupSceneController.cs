/// <summary>
/// Standard popup that, after the base Start, puts the TexturedPopupSceneModel's texture on the
/// image widget when one is set.
/// </summary>
public class TexturedPopupSceneController : StandardPopupController
{
	public UITexture image;
	
	public override void Start ()
	{
		base.Start ();
		
		UnityEngine.Texture texture = ((TexturedPopupSceneModel) model).image;
		
		if (texture != null) {
			image.mainTexture = texture;
		}
	}
}
