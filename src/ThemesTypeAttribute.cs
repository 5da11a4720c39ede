using UnityEngine;

/// <summary>
/// Marks an int field holding a theme type (a ThemesState value, named in ThemesTypeConfig).
/// </summary>
public class ThemesTypeAttribute : PropertyAttribute
{
}
