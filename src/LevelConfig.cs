/*
 * Holds one level's letter grid as a flat array of cells, plus its star positions and hints. It
 * can list the distinct cell values and every horizontal or vertical run of three or more filled
 * cells. A null or empty cell counts as a gap.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class LevelConfig : ScriptableObject
{
	public int row;
	public int column;

	[Header("是否有蝴蝶")]
	public bool butterfly;

	[Header("字母数据")]
	public string[] abcData;

	[Header("星星")]
	public List<IntVector2> stars = new List<IntVector2>();

	[Header("消除星星后的提示")]
	public List<IntVector2> starHints = new List<IntVector2>();

	public void SetABC(int x, int y, string abc)
	{
		// Cells are stored column by column: x picks a block of row entries and y the entry inside
		// it. For example, with row 4, cell (2,1) is index 9. No bounds check here.
		var index = x * row + y;
		abcData[index] = abc;
	}

	public string GetABC(int x, int y)
	{
		var index = x * row + y;
		return abcData[index];
	}

	/// <summary>
	/// Nothing is filtered, so empty cell values are in the set too.
	/// </summary>
	public HashSet<string> GetAllExistABC()
	{
		HashSet<string> result = new HashSet<string>();
		for(int i = 0; i < abcData.Length; i++)
		{
			result.Add(abcData[i]);
		}
		return result;
	}

	/// <summary>
	/// x is checked against column and y against row; out-of-range cells return null, which callers
	/// treat as a gap.
	/// </summary>
	private string GetABCAndCheckRange(int x, int y)
	{
		if (x < 0 || y < 0 || x >= column || y >= row)
		{
			return null;
		}
		return GetABC(x, y);
	}

	//找单词
	private int GetHorizontalWord(int x, int y, out string word)
	{
		// Joins cells rightwards until a gap or the edge. The return value counts cells, not
		// characters, and word stays null when the start cell is empty.
		word = null;
		var len = 0;
		while (true)
		{
			var ab = GetABCAndCheckRange(x, y);
			if (string.IsNullOrEmpty(ab))
			{
				break;
			}
			len++;
			if (word == null)
			{
				word = string.Empty;
			}
			word += ab;
			x++;
		}
		return len;
	}
	/// <summary>
	/// Same as the horizontal scan, but moves down by increasing y.
	/// </summary>
	private int GetVeticalWord(int x, int y, out string word)
	{
		word = null;
		var len = 0;
		while (true)
		{
			var ab = GetABCAndCheckRange(x, y);
			if (string.IsNullOrEmpty(ab))
			{
				break;
			}
			len++;
			if (word == null)
			{
				word = string.Empty;
			}
			word += ab;
			y++;
		}
		return len;
	}

	/// <summary>
	/// A run is started only where the previous cell in that direction is a gap, so each full run
	/// is reported once and never as its own suffixes. For example, a row reading C,A,T then a gap
	/// adds "CAT" once. Two-cell runs are skipped, and repeated words stay in the list.
	/// </summary>
	public List<string> GetAllExistWords()
	{
		List<string> result = new List<string>();

		//从左上角开始找
		for (int x = 0; x < column; x++)
		{
			for (int y = 0; y < row; y++)
			{
				var abc = GetABC(x, y);
				if (string.IsNullOrEmpty(abc))
				{
					continue;
				}
				//找横向的词
				{
					var prevAbc = GetABCAndCheckRange(x - 1, y);
					if (string.IsNullOrEmpty(prevAbc))
					{
						//根据这个点找
						string word;
						var len = GetHorizontalWord(x, y, out word);
						if (len >= 3)
						{
							result.Add(word);
						}
					}
				}
				//找纵向的词
				{
					var prevAbc = GetABCAndCheckRange(x, y - 1);
					if (string.IsNullOrEmpty(prevAbc))
					{
						//根据这个点找
						string word;
						var len = GetVeticalWord(x, y, out word);
						if (len >= 3)
						{
							result.Add(word);
						}
					}
				}
			}
		}

		return result;
	}
}
