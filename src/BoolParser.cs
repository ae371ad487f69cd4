/// <summary>
/// Reads a boolean sent by the server: "true"/"false" in any case, or a number (0 is false).
/// Anything else is false.
/// </summary>
public static class BoolParser
{
	public static bool GetValue(string value)
	{
		bool result;
		int number;
		if (bool.TryParse(value, out result))
		{
			return result;
		}
		return int.TryParse(value, out number) && number != 0;
	}
}
