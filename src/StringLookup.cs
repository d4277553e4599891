/*
 * Stand-in for the obfuscator's string table, whose blob is lost: each call returns its key as
 * invariant decimal text. It decodes nothing, so every hidden string is distinct and stable.
 */
using System.Globalization;

internal static class StringLookup
{
	internal static string GetString(int key)
	{
		return key.ToString(CultureInfo.InvariantCulture);
	}

	internal static string cqu(int key)
	{
		return key.ToString(CultureInfo.InvariantCulture);
	}
}
