/*
 * Sends text to MobageEditor.Profanity.checkProfanity and gives onComplete the status, the error
 * mapped by Convert.toError, and a textIsValid flag.
 */
using System;
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class Profanity {

#region Public interface implementation

    public static void checkProfanity(string text, checkProfanity_onCompleteCallback onComplete)
    {
        MobageEditor.Profanity.checkProfanity(text, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            bool textIsValid)
        {
            // textIsValid is passed on as received, and the wrapper never alters the text.
            onComplete(status, Convert.toError(error), textIsValid);
        });
    }

    public delegate void checkProfanity_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        bool textIsValid);

#endregion
}

} //namespace Mobage
