/*
 * Marks a scene object with a chapter index for other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionText : MonoBehaviour
{
    /// <summary>
    /// Serialized by Unity; no range check here.
    /// </summary>
    public int CharpterIndex;
}
