/*
 * Base for shop pages that purchase buttons ask to Refresh after a change.
 */
using UnityEngine;

public abstract class GoodContainer : MonoBehaviour
{
    public abstract void Refresh();
}
