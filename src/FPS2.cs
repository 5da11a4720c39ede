/*
 * Shows frames per second in this object's Text, recomputed every f_UpdateInterval seconds of real
 * time. The object survives scene loads and stays active only when Test.IsTest is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class FPS2 : MonoBehaviour
{
	public float f_UpdateInterval = 0.5f;
	private float f_LastInterval;
	private int i_Frames = 0;
	private float f_Fps;
	private Text m_text;

	private void Start()
	{
		Object.DontDestroyOnLoad(this.gameObject);
		f_LastInterval = Time.realtimeSinceStartup;
		i_Frames = 0;
        m_text = GetComponent<Text>();

        transform.gameObject.SetActive(MonoSingleton<Test>.Instance.IsTest);
	}

	void Update()
	{
		++i_Frames;

		if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
		{
			// Frames counted over the real time elapsed, e.g. 30 frames in 0.5 s gives 60.00.
			f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
			i_Frames = 0;
			f_LastInterval = Time.realtimeSinceStartup;
		}

        m_text.text = "FPS:" + f_Fps.ToString("f2");
    }
}
