using System.Globalization;

/// <summary>
/// Stand-in for the program's hidden string table: it decodes nothing and returns each id's own
/// decimal text, so captions show their ids and every file or resource name is that id.
/// </summary>
public static class StringLookup
{
	public static string Get(int id)
	{
		return id.ToString(CultureInfo.InvariantCulture);
	}
}
