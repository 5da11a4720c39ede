/*
 * Opened when the player declines to applaud the game: asks what went wrong and sends the text
 * through SDKBridge.Feedback.
 */
using UnityEngine;
using UnityEngine.UI;

public class BadReviewPanel : MonoBehaviour
{
    private static BadReviewPanel _instance;

    /// <summary>
    /// Looks for a panel already in the scene first. Failing that, it instantiates the
    /// BadReviewCanvas prefab and deactivates the copy, so it stays hidden until Show moves its
    /// Scaler in.
    /// </summary>
    public static BadReviewPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BadReviewPanel>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<BadReviewPanel>("Prefab/Canvas", "BadReviewCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    public InputField input;

    private GameObject _scaler;

    /// <summary>
    /// Lazily cached child named "Scaler". The UIMovement calls animate this child, not the canvas
    /// object itself.
    /// </summary>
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

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        // Points the canvas at the main camera so it draws with the rest of the scene's UI.
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void Show()
    {
        // Clears text typed on an earlier opening.
        input.text = string.Empty;
        UIMovement.GetInstance().UI_MyMoveIn(Scaler);
    }

    public void OnSubmitClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        string content = input.text.Trim();
        // Empty or whitespace-only input does nothing: nothing is sent and the panel stays open.
        if (content.Length == 0)
        {
            return;
        }
        SDKBridge.GetInstance().Feedback(content);
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }

    public void OnCloseClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }
}
