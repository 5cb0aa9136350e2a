using System.Globalization;

/// <summary>
/// Text lookup. The keys are the English texts and no other language is shipped, so a key is its
/// own text.
/// </summary>
public static class L {

	public static string Get(string key) {
		return key;
	}

	public static string FormatNumber(int number) {
		return number.ToString("N0", CultureInfo.InvariantCulture);
	}
}
