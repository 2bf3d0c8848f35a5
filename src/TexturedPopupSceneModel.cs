/*
 * Builds popup models that add a texture to the standard popup fields. FullWithTexture sets every
 * field and targets TexturedPopupScene. The other factories supply localized labels and forward to
 * it, putting the negative or quit choice on the left and the positive choice on the right.
 */
using System;

public class TexturedPopupSceneModel : StandardPopupDataModel
{
	public UnityEngine.Texture image;

	public static TexturedPopupSceneModel FullWithTexture(string title, string message, string leftLabel, Action leftAction, string rightLabel, Action rightAction, UnityEngine.Texture image)
	{
		return new TexturedPopupSceneModel { scene = SceneRegistry.Scene.TexturedPopupScene, title = title, message = message, image = image, leftLabel = leftLabel, leftAction = leftAction, rightLabel = rightLabel, rightAction = rightAction };
	}

	public static TexturedPopupSceneModel CancelOkWithTexture(UnityEngine.Texture image, string title, string message, Action okAction, Action cancelAction = null)
	{
		return FullWithTexture(title, message, I18N.text("Cancel"), cancelAction, I18N.text("OK"), okAction, image);
	}

	public static TexturedPopupSceneModel NoYesWithTexture(UnityEngine.Texture image, string title, string message, Action yesAction, Action noAction = null)
	{
		return FullWithTexture(title, message, I18N.text("No"), noAction, I18N.text("Yes"), yesAction, image);
	}

	public static TexturedPopupSceneModel OneWithTexture(UnityEngine.Texture image, string title, string message, string buttonLabel, Action buttonAction)
	{
		// A null left label and action leave only the right-hand button configured.
		return FullWithTexture(title, message, null, null, buttonLabel, buttonAction, image);
	}

	public static TexturedPopupSceneModel OkWithTexture(UnityEngine.Texture image, string title, string message)
	{
		return FullWithTexture(title, message, null, null, I18N.text("OK"), null, image);
	}

	/// <summary>
	/// Same as the overload above, but runs okAction when the OK button is chosen.
	/// </summary>
	public static TexturedPopupSceneModel OkWithTexture(UnityEngine.Texture image, string title, string message, Action okAction)
	{
		return FullWithTexture(title, message, null, null, I18N.text("OK"), okAction, image);
	}

	public static TexturedPopupSceneModel NetworkErrorWithTexture(UnityEngine.Texture image, Action retry)
	{
		// The left Quit button calls QuitUtility.Quit directly, and the right Retry button runs
		// retry.
		return FullWithTexture(I18N.text("Cannot Connect"), I18N.text("Would you like to try again?"), I18N.text("Quit"), QuitUtility.Quit, I18N.text("Retry"), retry, image);
	}

	public static TexturedPopupSceneModel NetworkErrorNonFatalWithTexture(UnityEngine.Texture image, Action okAction)
	{
		// The non-fatal variant offers a single OK button running okAction, with no quit choice.
		return OkWithTexture(image, I18N.text("Cannot Connect"), I18N.text("Please try again later."), okAction);
	}
}
