using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outline drawn around a Text or Image in effectColor (the colour is set per state by its owner).
/// </summary>
[AddComponentMenu("UI/Effects/CustomOutline")]
public class CustomOutline : Shadow
{
}
