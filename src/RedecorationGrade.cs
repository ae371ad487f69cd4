/// <summary>
/// A at 0 to F at 5: GameManager builds the sprite and text names from the number.
/// </summary>
public enum RedecorationGrade
{
	REDECORATION_GRADE_A = 0,
	REDECORATION_GRADE_B = 1,
	REDECORATION_GRADE_C = 2,
	REDECORATION_GRADE_D = 3,
	REDECORATION_GRADE_E = 4,
	REDECORATION_GRADE_F = 5
}
