/*
 * An asset-menu ScriptableObject type with no fields or methods.
 */
using UnityEngine;
using UnityEngine.U2D;

[CreateAssetMenu(menuName = "WordCookie/Config/InitArchive", fileName = "InitArchive")]
public class InitArchiveConfig : ScriptableObject {
}
