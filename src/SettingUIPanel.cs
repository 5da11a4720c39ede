/*
 * Keeps one SettingUIPanel reachable through Instance. Awake registers the first instance to wake;
 * otherwise the getter finds one in the scene or instantiates the SettingsCanvas prefab inactive.
 * AsyPreLoad can create it ahead of time through the asynchronous loader. Scaler and UIManager
 * look up a child and a component on first use and cache them.
 */
using System.Collections;
using UnityEngine;

public class SettingUIPanel : MonoBehaviour
{
    private static SettingUIPanel _instance;

    public static SettingUIPanel Instance
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so a panel lost with its
            // scene is resolved again here.
            if (_instance == null)
            {
                _instance = FindObjectOfType<SettingUIPanel>();
            
            
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<SettingUIPanel>("Prefab/Canvas", "SettingsCanvas"));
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
            string path = "Prefab/Canvas/SettingsCanvas";
            
            AsynResourceLoader.Instance.Load(path, (SettingUIPanel obj) =>
            {
            
                // Checked again because Instance or Awake may have set the panel while the load
                // was pending; only the first panel is kept.
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
            
                wait = false;
            });
            
            // Yields one frame at a time until the load callback has run.
            while(wait)
            {
                yield return null;
            }
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private GameObject _scaler;
    private PausedUIManager _uiManager;

   

    public GameObject Scaler
    {
        get
        {
            if (_scaler == null)
            {
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    public PausedUIManager UIManager
    {
        get
        {
            if (_uiManager == null)
            {
                _uiManager = GetComponent<PausedUIManager>();
            }
            return _uiManager;
        }
    }
}
