/*
 * Base MonoBehaviour that makes every derived UI panel implement its own Show and Hide.
 */
using UnityEngine;


public abstract class AbstractUI : MonoBehaviour {
    public abstract void Show();
    public abstract void Hide();
}
