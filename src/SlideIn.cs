/*
 * A TweenPosition subtype that DebriefScreen looks up by type for slide-in tweens.
 */
using UnityEngine;

public class SlideIn : TweenPosition {
}
