/*
 * An asset holding a list of sprites for one word entry.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/LinkPictureCombinationDomain", fileName = "combination")]
public class LinkPictureCombinationDomain : ScriptableObject {
    public List<Sprite> sprites = new List<Sprite>();
}
