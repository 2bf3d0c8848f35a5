using UnityEngine;
using System;



/// <summary>
/// hidden scene to test the PopupManager.
/// visiting this scene from the in game options menu will 
/// present you with buttons to display each popup type
/// </summary>
public class PopupTestSceneController : GameSceneController<PopupTestSceneModel> 
{
    /// <summary>
    /// call this function to show a popup
    /// </summary>
    public void Popup1()
    {
        //make one
        StandardPopupDataModel popup = StandardPopupDataModel.CancelOk( "Hello", 
            "really long message here", this.Ok, this.Cancel, StandardPopupDataModel.StandarPopupType.Normal );

        //make it real
        PopupManager.Show( popup );
    }

    /// <summary>
    /// call this function to show another popup
    /// displays a popup with texture
    /// </summary>
    public void Popup2()
    {        
        // The texture is passed as null here, so the popup is shown without an image.
        StandardPopupDataModel popup = TexturedPopupSceneModel.OneWithTexture( null, "One button", 
            "suppossed to be a long one here", "Hm?", this.Ok );
        
        PopupManager.Show( popup );
    }

    /// <summary>
    /// These log only, so the test can confirm which callback fired.
    /// </summary>
    public void Ok()
    {
        print( "OK" );
    }

    public void Cancel()
    {
        print( "CANCEL" );
    }
}
