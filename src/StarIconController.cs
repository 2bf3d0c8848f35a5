/*
 * Swaps a sprite between the lit and grey star names according to a flag.
 */
using UnityEngine;

public class StarIconController : MonoBehaviour 
{
    public UISprite sprite;

    private string activeSpriteName = "star";
    private string inactiveSpriteName = "star_grey";

    public void SetActive(bool active)
    {
        sprite.spriteName = active ? activeSpriteName : inactiveSpriteName;
    }

}
