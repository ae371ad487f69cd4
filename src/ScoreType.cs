public enum ScoreType
{
	SCORE_NOW,
	SCORE_BEST
}
