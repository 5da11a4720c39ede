/*
 * Static helpers for cell geometry and for the '_'-joined text form used to store int and string
 * lists in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlaygroundUtil
{
    public static Vector3 CellHalfSizeInWorld(CreateGameLevel.CellInfo cellInfo)
    {
        // The cell's local width goes through its world matrix, and half of the resulting x is
        // returned as (+h, -h, 0), an offset from the centre to the right and down.
        float width = cellInfo.square.GetComponent<RectTransform>().sizeDelta.x;
        Vector3 length = cellInfo.square.transform.localToWorldMatrix.MultiplyVector(Vector3.one * width);
        return new Vector3(1f,-1f,0) * length.x/2f;
    }

    public static List<int> readIntListCache(string key)
    {
        string resultStr = PlayerPrefs.GetString(key, string.Empty);
        List<int> ret = new List<int>();

        if (resultStr != string.Empty)
        {
            string[] pieceRawArr = resultStr.Split('_');
            foreach (string g in pieceRawArr)
            {
                if (g != string.Empty)
                {
                    ret.Add(System.Convert.ToInt32(g));
                }
            }
        }
        return ret;
    }

    public static List<string> readStringListCache(string key)
    {
        string resultStr = PlayerPrefs.GetString(key, string.Empty);
        List<string> ret = new List<string>();
        if (resultStr != string.Empty)
        {
            // Unlike readIntListCache, empty pieces are kept: "a__b" gives ["a", "", "b"].
            ret = new List<string>(resultStr.Split('_'));
        }
        return ret;
    }

    /// <summary>
    /// Builds "1_2_3" from [1, 2, 3]; an empty list gives an empty string, which the readers turn
    /// back into an empty list.
    /// </summary>
    public static string IntListToString(List<int> list)
    {
        string result = string.Empty;

        for (int i = 0; i < list.Count; i++)
        {
            result = appendToString(list[i].ToString(), result);
        }

        return result;
    }

    public static string appendToString(string value, string result)
    {
        // An empty result counts as nothing appended yet, so an empty first value is dropped and
        // the next value starts the string without a separator.
        if (result == string.Empty)
        {
            result = value;
        }
        else
        {
            result = result + "_" + value;
        }
        return result;
    }
}
