/*
 * A button that spawns the dictionary prefab and, while gifts are ready, shows a tag that shines
 * about every eight seconds. OnEnable starts the shine loop by name so that OnDisable can stop it
 * by the same name. The loop hides the tag once the ready list empties.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DictionaryButton : MonoBehaviour {

    [SerializeField]
    private GameObject DictionaryPrefab;

    [SerializeField]
    private GameObject _tag;

    [SerializeField]
    private Material Material_Shine;
    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // No parent is given, so the prefab appears at the scene root, at this button's position.
        GameObject.Instantiate(DictionaryPrefab, transform.position, transform.rotation);
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        }
    }

    private void OnEnable()
    {
        if (GameData.Dic_GiftReadyList.Count > 0)
        {
            _tag.SetActive(true);
            StartCoroutine("WaitTagShine");
        }
        else
        {
            _tag.SetActive(false);
        }
    }

    private void OnDisable()
    {
        StopCoroutine("WaitTagShine");
    }

    private IEnumerator WaitTagShine()
    {
        yield return new WaitForSeconds(3f);
        while (_tag.activeInHierarchy)
        {
            Tag_Shine();
            // The list is checked once per second for eight seconds. Hiding the tag also ends the
            // outer loop.
            for (int i = 0, n = 8;  i < n; i++)
            {
                yield return new WaitForSeconds(1f);
                if (GameData.Dic_GiftReadyList.Count < 1)
                {
                    _tag.SetActive(false);
                    break;
                }
            }
        }
    }

    public void Tag_Shine()
    {
        if (!_tag.activeInHierarchy)
        {
            return;
        }

        Image tmpImage = _tag.GetComponent<Image>();
        // A fresh copy of the material for each shine keeps the tweens off the shared asset.
        Material tmpMaterial = Instantiate(Material_Shine);
        tmpImage.material = tmpMaterial;

        tmpMaterial.SetFloat("_ProcessValue", 2f);
        tmpMaterial.SetFloat("_OverLight", 0f);
        tmpMaterial.DOFloat(-0.5f, "_ProcessValue", 2f).OnComplete(() =>
        {
            tmpMaterial.SetFloat("_OverLight", 0f);
        });

        // The overlay pulse (0.3 + 0.8 + 0.8 = 1.9 s) ends before the 2 s sweep, whose completion
        // resets _OverLight.
        this.delayCall(() =>
        {
            tmpMaterial.DOFloat(1, "_OverLight", 0.8f).OnComplete(() =>
            {
                tmpMaterial.DOFloat(0, "_OverLight", 0.8f);
            });
        }, 0.3f);
    }
}
