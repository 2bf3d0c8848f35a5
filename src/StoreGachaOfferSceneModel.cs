/*
 * Scene model carrying a gacha type id, which is -1 until set, and its image.
 */
using UnityEngine;

public class StoreGachaOfferSceneModel : SceneModel
{
	public int gachaTypeId = -1;
	public Texture gachaTypeImage;
}
