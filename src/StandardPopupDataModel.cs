/*
 * Data for the standard popup: texts, two button labels with their actions, and a type that picks
 * its sound. Instances come from the static factories, all of which go through Full and target
 * StandardPopupScene; the named factories fill in translated labels and texts. The left button is
 * the cancel or no side and the right button the confirm side.
 */
using UnityEngine;
using System;

public class StandardPopupDataModel : PopupController.Model {
    public string title;
    public string message;
    public string leftLabel;
    public string rightLabel;
    public Action leftAction;
    public Action rightAction;

    public StandarPopupType PopupType;

    public enum StandarPopupType {
        Normal,
        Warning,
        Error
    }

    /// <summary>
    /// Texts for a popup telling the player to update; the default constructor fills in
    /// placeholders and an empty url.
    /// </summary>
    public class BinaryUpdateRequiredConfig {
        public string title;
        public string message;
        public string button;
        public string url;

        public BinaryUpdateRequiredConfig() {
            title = I18N.text("Unset");
            message = I18N.text("Unset");
            button = I18N.text("OK");
            url = string.Empty;
        }

        public BinaryUpdateRequiredConfig(string title, string message, string button, string url) {
            this.title = title;
            this.message = message;
            this.button = button;
            this.url = url;
        }
    }

    /// <summary>
    /// Protected, so code outside the class and its subclasses goes through the factories.
    /// </summary>
    protected StandardPopupDataModel() { }

    public static StandardPopupDataModel Full(string title, string message, string leftLabel, Action leftAction, string rightLabel, Action rightAction, StandarPopupType type = StandarPopupType.Normal)
    {
        return new StandardPopupDataModel {
            scene = SceneRegistry.Scene.StandardPopupScene,
            title = title,
            message = message,
            leftLabel = leftLabel,
            leftAction = leftAction,
            rightLabel = rightLabel,
            rightAction = rightAction,
			PopupType = type
        };
    }

    /// <summary>
    /// The ok action goes on the right button and the optional cancel on the left, so CancelOk(t,
    /// m, quit) gives Cancel on the left with no action.
    /// </summary>
    public static StandardPopupDataModel CancelOk(string title, string message, Action okAction, Action cancelAction = null, StandarPopupType type = StandarPopupType.Normal)
    {
        return Full(title, message, I18N.text("Cancel"), cancelAction, I18N.text("OK"), okAction, type);
    }

    public static StandardPopupDataModel NoYes(string title, string message, Action yesAction, Action noAction = null, StandarPopupType type = StandarPopupType.Normal)
    {
        return Full(title, message, I18N.text("No"), noAction, I18N.text("Yes"), yesAction, type);
    }

    /// <summary>
    /// A null left label makes StandardPopupController hide the left button and center the right
    /// one.
    /// </summary>
    public static StandardPopupDataModel One(string title, string message, string buttonLabel, Action buttonAction, StandarPopupType type = StandarPopupType.Normal)
    {
        return Full(title, message, null, null, buttonLabel, buttonAction, type);
    }

    /// <summary>
    /// Plain notice: the OK button only closes the popup.
    /// </summary>
    public static StandardPopupDataModel Ok(string title, string message, StandarPopupType type = StandarPopupType.Normal)
    {
        return Full(title, message, null, null, I18N.text("OK"), null, type);
    }

    public static StandardPopupDataModel Ok(string title, string message, Action okAction, StandarPopupType type = StandarPopupType.Normal)
    {
        return Full(title, message, null, null, I18N.text("OK"), okAction, type);
    }

    /// <summary>
    /// A single Retry button that runs retry, with the Error type.
    /// </summary>
    public static StandardPopupDataModel NetworkError(Action retry) {
        return One(I18N.text("Cannot Connect"), I18N.text("Please try again."), I18N.text("Retry"), retry, StandarPopupType.Error);
    }

    public static StandardPopupDataModel NetworkErrorNonFatal(Action okAction) {
        return Ok(I18N.text("Cannot Connect"), I18N.text("Please try again later."), okAction, StandarPopupType.Error);
    }

    /// <summary>
    /// The single button opens the config url and then quits.
    /// </summary>
    public static StandardPopupDataModel BinaryUpdateRequired(BinaryUpdateRequiredConfig config) {
        return One(config.title, config.message, config.button, delegate {
            Application.OpenURL(config.url);  // Open URL and die.
            QuitUtility.Quit();
        },StandarPopupType.Normal);
    }

    public static StandardPopupDataModel Maintenance(string message) {
        // Maintenance uses the Normal type and quits when OK is pressed.
        return Ok(I18N.text("We'll be Right Back"), message, QuitUtility.Quit);
    }

    public static StandardPopupDataModel OutOfSync(string message, Action okAction) {
        return Ok(I18N.text("Out of Sync"), message, okAction, StandarPopupType.Error);
    }
}
