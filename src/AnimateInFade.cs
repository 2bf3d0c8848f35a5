/*
 * Fades a sprite in as one link of an AnimateIn chain. The object stays hidden after preparation,
 * and it is shown and faded when its turn comes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class AnimateInFade : AnimateIn {

	public override void PrepareAnimation() {
		base.PrepareAnimation();
		// Hides the object only after the rest of the chain has been prepared.
		gameObject.SetActive(false);
	}

    public override void StartAnimating() {
		gameObject.SetActive(true);

        Sequence s = new Sequence(new SequenceParms()
                                      .OnComplete(DoneAnimating));
        UISprite sprite = GetComponent<UISprite>();
        Color faded = sprite.color;
        faded.a = 0f;
        // HOTween.From tweens from the given color to the sprite's current color, so the sprite
        // fades from alpha 0 to its set alpha over 0.5 seconds.
        s.Append(HOTween.From(sprite, 0.5f, "color", faded));

        s.Play();
    }
}
