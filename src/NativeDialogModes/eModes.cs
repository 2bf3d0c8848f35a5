/*
 * Two dialog modes, WEBVIEW_DIALOG_MODE as 0 and FAST_APP_SWITCH_SHARE_DIALOG as 1, by declaration
 * order.
 */
namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE,
        FAST_APP_SWITCH_SHARE_DIALOG,
    }
}
