/// <summary>
/// String helpers: null-tolerant formatting, a null-or-empty test, and turning the two characters
/// backslash and n into a real newline.
/// </summary>
public static class StringExtensions
{
	public static string FormatWith(this string str, params object[] args)
	{
		if (str == null)
		{
			return string.Empty;
		}

		return string.Format(str, args);
	}

	public static bool IsNullOrEmpty(this string str)
	{
		return string.IsNullOrEmpty(str);
	}

	public static string FixLineBreaks(this string str)
	{
		if (str.IsNullOrEmpty())
		{
			return str;
		}

		return str.Replace(@"\n", "\n");
	}
}
