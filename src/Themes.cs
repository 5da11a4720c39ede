using UnityEngine;

[System.Serializable]
public class Themes : ScriptableObject
{
    public ThemesState ThemesState;
}

public enum ThemesState
{
    Day=1,Night=2
}
