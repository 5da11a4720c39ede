/*
 * Keeps caiDai at goldImage's world position plus _offSet every frame, and also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIScrollGoldImage : MonoBehaviour
{
	public Transform goldImage;
	public Transform caiDai;
	public Vector3 _offSet;
	
	void Update()
	{
		if(caiDai != null && goldImage != null)
		{
			caiDai.position = goldImage.position + _offSet;
		}
	}
}
