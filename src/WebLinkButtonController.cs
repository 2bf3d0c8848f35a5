using UnityEngine;
using ThriftDataModel;



/// <summary>
/// web link button controller.  required - button controller, box collider, UITable, UILabel
/// </summary>
public class WebLinkButtonController : ButtonController
{
    //lets you select which link it is
    public string linkKey;
    //link data for the selected key
    TutorialLink linkData;

    /// <summary>
    /// Sets up the button to call OnButtonPressed and looks up its link once startup has finished.
    /// </summary>
    void Start()
    {
        //proper reference for button 
        target = gameObject;
        functionName = "OnButtonPressed";

        //callback to get link after startup completes
        Singleton<StartupManager>.Instance.Callback( () =>
        {
            //data
            if (Singleton<DataModelManager>.Instance.DataModel.TutorialLinks.ContainsKey(linkKey))
                this.linkData = Singleton<DataModelManager>.Instance.DataModel.TutorialLinks[linkKey];
            else
                this.linkData = Singleton<DataModelManager>.Instance.DataModel.TutorialLinks["Default"];
        } );
    }

    void OnButtonPressed()
    {
        // Presses before startup completes do nothing, because linkData is still null.
        if (linkData != null)
        {
            //open webview
            WebviewPopupSceneModel webviewModel = new WebviewPopupSceneModel(linkData.LinkUrl);
            PopupManager.Show( webviewModel );
        }
    }
}
