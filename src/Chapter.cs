using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chapter: its name, the names of its sections (Map/ChapterNNN/SectionNNN in order), the most
/// letters a wheel of it may have and its collection picture.
/// </summary>
[System.Serializable]
public class Chapter : ScriptableObject
{
    public string ChapterName;
    public List<string> Sections;
    public int letterCount;
    public Sprite collectionImage;
}
