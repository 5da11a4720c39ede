/*
 * Stateless UI helpers: measure the nearest enclosing Canvas, map "1" to true, and sort or
 * randomly reorder a string's characters.
 */
using UnityEngine;

public static class Util
{
    public static float CanvasWidth(Component comp)
    {
        // The Canvas search starts on comp's own GameObject and walks up through its parents.
        float width = comp.GetComponentInParent<Canvas>().transform.GetComponent<RectTransform>().rect.width;
        return width;
    }
    public static float CanvasHeight(Component comp)
    {
        float height = comp.GetComponentInParent<Canvas>().transform.GetComponent<RectTransform>().rect.height;
        return height;
    }
    public static bool OneToTrue(string c)
    {
        // Only the exact string "1" gives true; "true" and " 1" give false.
        if (c == "1") return true;
        return false;
    }
    public static string SortString(string s)
    {
        char[] charArr = s.ToCharArray();
        // Sorts by character code, so "cab" becomes "abc" and uppercase letters come before
        // lowercase ones.
        System.Array.Sort(charArr);
        return new string(charArr);
    }
    public static string shuffle(this string s)
    {
        char[] charArr = s.ToCharArray();
        for (int i = 0; i < charArr.Length; i++)
        {
            char temp = charArr[i];
            // Unity's integer Range excludes its maximum, so this is always a valid index, and it
            // may equal i, which leaves that letter where it is.
            int random = Random.Range(0, charArr.Length);
            charArr[i] = charArr[random];
            charArr[random] = temp;
        }
        return new string(charArr);
    }
}
