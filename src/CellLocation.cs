/*
 * Pairs a word with a letter index and converts lists of them to and from JSON; null or empty text
 * reads as an empty list.
 */
using System.Collections.Generic;

[System.Serializable]
public class CellLocation
{
	public string word;

	public int letter_index;

	public static string toString(List<CellLocation> cellIndexs)
	{
		return JsonUtil.SerializeObject(cellIndexs);
	}

	public static List<CellLocation> fromString(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return new List<CellLocation>();
		}
		return JsonUtil.DeserializeObject<List<CellLocation>>(s);
	}
}
