/*
 * Shows the loading canvas with a picture chosen by the saved Loading index, and hides it by
 * playing a Spine animation before running a callback. Instance finds an existing manager or
 * instantiates the LoadCanvas prefab; Awake keeps only the first instance and initializes it,
 * also when Instance found it before Awake ran.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Random = UnityEngine.Random;

public class LoadUIManager : MonoBehaviour {
	private static LoadUIManager _instance = null;

    public static LoadUIManager Instance { 
		get { 
			if (_instance == null) {
				_instance =  FindObjectOfType<LoadUIManager>();
				if (_instance == null) {
					_instance = Instantiate(ResourceManager.LoadMono<LoadUIManager> ("Prefab/Canvas", "LoadCanvas"));
					_instance.gameObject.SetActive(true);
				}
			}
			return _instance ; 
		}
	}

	public SkeletonAnimation loadingBarAnimation;

	public Image loadingImage;

	public Sprite[] images;

	void Awake () {
		if (_instance == null || _instance == this) {
			_instance = this;
			Initialize();
		}
	}

	void Initialize(){
		GetComponent<Canvas>().worldCamera = Camera.main;
		SetLoadingImage();
	}

	void SetLoadingImage(){
		// The stored index must lie within images, since it is used without a check.
		var index = PlayerPrefs.GetInt("Loading", 0);
		loadingImage.sprite = images[index];
		loadingImage.SetNativeSize();
	}


	public void HideLoading (Action endCall) {
		// Plays tc once on track 0; endCall runs only after it completes.
		TrackEntry track = loadingBarAnimation.AnimationState.SetAnimation(0, "tc", false);
		track.Complete += delegate (TrackEntry trackEntry) {
			Debug.Log ("完成。。。。") ;
			endCall.Invoke();
		};
	}
}
