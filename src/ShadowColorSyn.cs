using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ShadowColorSyn : MonoBehaviour {
    public Shadow shadow;
    public Text txt;
	// Update is called once per frame
	void Update () {
        if (shadow != null && txt != null)
        {
            shadow.effectColor = txt.color;
        }
	}
}
