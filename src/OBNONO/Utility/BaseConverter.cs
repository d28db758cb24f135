namespace OBNONO.Utility
{
	/// <summary>
	/// Writes numbers in base 26 with the letters A (0) to Z (25); a negative number gets a leading
	/// minus sign.
	/// </summary>
	public static class BaseConverter
	{
		public static string ToBase26(long value)
		{
			ulong rest = value < 0 ? (ulong)(-(value + 1)) + 1 : (ulong)value;
			string text = string.Empty;
			do
			{
				text = (char)('A' + (int)(rest % 26)) + text;
				rest /= 26;
			}
			while (rest > 0);
			return value < 0 ? "-" + text : text;
		}
	}
}
