/*
 * Asset holding the selected theme; the enum values are set explicitly from 0 to 4.
 */
using UnityEngine;

[System.Serializable]
public class Themes : ScriptableObject
{
    public ThemesState ThemesState;
}

public enum ThemesState
{
    Cheese=0,Day=1,Night=2,Easter=3,Thanksgiving=4
}
