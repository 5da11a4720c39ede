/*
 * Holds one base sprite plus an array of alternative sprites, marked serializable so Unity can
 * save it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Assertions;

[System.Serializable]
public class BatSprCfg
{
    public Sprite _sprBase;
    public Sprite[] _sprList;
}
