/// <summary>
/// Colour of a score pop, one label pool each in FXManager. The two shot colours that
/// GameManager.addScoreFeedback passes use the pools of the same look: white the silver one,
/// yellow the gold one.
/// </summary>
public enum ScoreColor
{
	BRONZE,
	SILVER,
	GOLD,
	SCORE_WHITE = SILVER,
	SCORE_YELLOW = GOLD
}
