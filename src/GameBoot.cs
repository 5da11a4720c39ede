/*
 * The boot object of the first scene: loading canvas, game data, play canvas preload (needed before
 * the first Esc), then the start screen.
 */
using System.Collections;
using UnityEngine;

public class GameBoot : MonoBehaviour
{
    private IEnumerator Start()
    {
        LoadUIManager loading = LoadUIManager.Instance;
        GameData.Instance.Init();
        yield return StartCoroutine(PlayUIManager.AsyPreLoad());
        StartUIManager.Instance.gameObject.SetActive(true);
        loading.HideLoading(() => Destroy(loading.gameObject));
    }
}
