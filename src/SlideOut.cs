/*
 * A TweenPosition subtype that DebriefScreen looks up by type for slide-out tweens.
 */
using UnityEngine;

public class SlideOut : TweenPosition {
}
