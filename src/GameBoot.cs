/*
 * The boot object of the first scene: shows the loading canvas, loads the game's data, preloads the
 * play canvas (needed before the first Esc), shows the start screen with its pop-up chain and then
 * hides the loading canvas.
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
