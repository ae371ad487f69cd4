/*
 * Holds inspector settings for the win and lose screens: text keys, font, colours, timings and
 * sounds.
 */
using UnityEngine;

public class GUIConfig : MonoBehaviour
{
    public string winTextKey;
    public string loseTextKey;

    public Font gameOverFont;

    public Color loseTextColor;
    public Color winTextColor;
    public Color loseFadeColor;

    public float gameOverDuration;
    public float levelSwitchDuration;

    public AudioClip levelWinSound;
    public AudioClip levelLoseSound;
}
