public static class FormatNumbers
{
	public static string IntToString(int value)
	{
		string s = value.ToString();
		// Each dot lengthens s, so i steps 4: 1234567 gives 1.234.567.
		for (int i = 3; i < s.Length - (value < 0 ? 1 : 0); s = s.Insert(s.Length - i, "."), i += 4)
		{
		}
		return s;
	}
}
