/*
 * Component whose RefreshFound method takes no action.
 */
using UnityEngine;

public class UIScrollWordGoldTip : MonoBehaviour {

    public void RefreshFound()
    {
    }

}
