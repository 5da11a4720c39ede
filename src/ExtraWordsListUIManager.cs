using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Provides one list canvas for ExtraWordsList: Instance returns a copy found in the scene or
/// instantiates an inactive one from the prefab, and AsyPreLoad can create it ahead of time through
/// the asynchronous loader. Awake registers the first copy and points its canvas at the main
/// camera. ExtraWordsListImage finds its child on first access and caches it.
/// </summary>
public class ExtraWordsListUIManager : MonoBehaviour
{
    private static ExtraWordsListUIManager _instance;

    private GameObject _extraWordsListImage;
    public GameObject ExtraWordsListImage
    {
        get
        {
            if (_extraWordsListImage == null)
            {
                _extraWordsListImage = transform.Find("ExtraWordsListImage").gameObject;
            }
            return _extraWordsListImage;
        }
    }
    public static ExtraWordsListUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ExtraWordsListUIManager>();
                if (_instance == null)
                {
                    _instance =
                        Instantiate(
                            ResourceManager.LoadMono<ExtraWordsListUIManager>("Prefab/Canvas",
                                "ExtraWordsListCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/ExtraWordsListCanvas";
            // The callback checks the instance again because Instance may have created one while
            // loading, and the loop yields each frame until the callback runs.
            AsynResourceLoader.Instance.Load<ExtraWordsListUIManager>(path,(ExtraWordsListUIManager obj) =>
            {
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while (wait)
            {
                yield return null;
            }
        }
    }
    void Awake()
    {
        if (_instance == null)
        {
            // Only the copy that claims the static instance sets its canvas camera; later copies
            // skip Initialize.
            _instance = this;
            Initialize();
        }
    }
    void Initialize()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
