/*
 * Extends a message-sending button with press tinting, disable tinting and a click sound. Target
 * widgets default to every child widget, and the first sprite and first label among them are
 * exposed as Background and TextLabel. Tints multiply the colors captured on the first tint, and
 * SetOriginalColor puts those captured colors back. While disabled, presses do not tint and clicks
 * neither play a sound nor Send.
 */
using UnityEngine;

public class ButtonController : UIButtonMessage {
    public UIWidget[] targets;
    protected Color[] originalTargetsColor;
    protected bool hasOriginalColors = false;

    public AudioClip customPressSound; //Set as null for the default sound.
    private UILabel textLabel;
    private UISprite background;
    
    private bool convenienceSetup = false;
    
    /// <summary>
    /// Both tints are multiplied into the captured colors, so 155/255 darkens each channel to about
    /// 61% and 75/255 to about 29%.
    /// </summary>
    private Color highlightColor = new Color(155.0f / 255.0f, 155.0f / 255.0f, 155.0f / 255.0f);
    private Color disableColor = new Color(75.0f / 255.0f, 75.0f / 255.0f, 75.0f / 255.0f);
    private bool buttonEnable = true;

    public UILabel TextLabel {
        get {
            SetupConvenienceVariables();
            return textLabel;
        }
    }

    public UISprite Background {
        get {
            SetupConvenienceVariables();
            return background;
        }
    }

    private void Awake() {
        SetupConvenienceVariables();
    }

    /// <summary>
    /// Enabling restores the captured colors; it changes nothing visible if no tint was ever
    /// applied, since then nothing was captured.
    /// </summary>
    public void Enable(bool enable) {
        buttonEnable = enable;

        if (buttonEnable) {
            SetOriginalColor();
        } else {
            SetColor(disableColor);
        }

    }

    public bool IsEnabled() {
        return buttonEnable;
    }

    /// <summary>
    /// Runs once, from Awake or from whichever property is read first; targets left empty are
    /// filled with every UIWidget on this object and its children, and the color array is sized to
    /// match.
    /// </summary>
    private void SetupConvenienceVariables() {
        if (convenienceSetup) {
            return;
        }

        convenienceSetup = true;

        // Convenience for all sub widgets if none were specified
        if (targets == null || targets.Length == 0) {
            System.Collections.Generic.List<UIWidget> widgets = new System.Collections.Generic.List<UIWidget>();
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>()) {
                widgets.Add(widget);
            }
            targets = widgets.ToArray();
        }

        originalTargetsColor = new Color[targets.Length];

        // Keeps the first sprite and the first label in targets order.
        for (int i = 0; i < targets.Length; i++) {
            if (targets[i] as UISprite != null && background == null) {
                background = targets[i] as UISprite;
            }
            if (targets[i] as UILabel != null && textLabel == null) {
                textLabel = targets[i] as UILabel;
            }
        }
    }

    private void OnPress(bool pressed) {
        if (buttonEnable) {
            if (pressed) {
                SetColor(highlightColor);
            } else {
                SetOriginalColor();
            }
        }
    }

    private void OnPressHint(bool pressed) {
        OnPress(pressed);
    }

    private void SetColor(Color color) {
        // Original colors are captured lazily on the first tint, so any color set before then
        // counts as the original. ForgetOriginalColors makes the next tint capture them again.
        if (!hasOriginalColors) {
            hasOriginalColors = true;

            SetupConvenienceVariables();

            for (int i = 0; i < targets.Length; i++) {
                originalTargetsColor[i] = GetWidgetColor(targets[i]);
            }
        }
        // Each target gets the tint times its own captured color, so a white label pressed becomes
        // 155/255 gray.
        for (int i = 0; i < targets.Length; i++) {
            SetWidgetColor(targets[i], color * originalTargetsColor[i]);
        }
    }

    private void SetOriginalColor() {
        if (!hasOriginalColors) {
            return;
        }

        for (int i = 0; i < targets.Length; i++) {
            SetWidgetColor(targets[i], originalTargetsColor[i]);
        }
    }

    private void SetWidgetColor(UIWidget widget, Color color) {
        UITexture texture = widget as UITexture;
        // Textures whose material has a _Color property are tinted through the material instead of
        // the widget color.
        if (texture != null && texture.material != null && texture.material.HasProperty("_Color")) {
            texture.material.color = color;
        } else {
            widget.color = color;
        }
    }

    private Color GetWidgetColor(UIWidget widget) {
        UITexture texture = widget as UITexture;
        if (texture != null && texture.material != null && texture.material.HasProperty("_Color")) {
            return texture.material.color;
        }
        return widget.color;
    }

    private void OnClick() {
        if (buttonEnable) {
            AudioClip pressClip = customPressSound;
			// A null customPressSound falls back to the scene's shared default, but only when a
			// SharedUIGlobals instance exists.
			if(pressClip == null && PerSceneSingleton<SharedUIGlobals>.FindInstance() != null ) {
                pressClip = PerSceneSingleton<SharedUIGlobals>.Instance.defaultButtonPressSound;
            }
            if (pressClip) {
                NGUITools.PlaySound(pressClip);
            }
            Send();
        }
    }

    /// <summary>
    /// Until the next tint, SetOriginalColor does nothing, so a tint showing now stays in place.
    /// </summary>
    public void ForgetOriginalColors() {
        hasOriginalColors = false;
    }

    public void SetDisabledColor(Color disabledColor) {
        disableColor = disabledColor;
    }
}
