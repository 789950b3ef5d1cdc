/*
 * Full-screen privacy-policy panel. Show registers the back key and the orientation handler, and
 * that handler makes the panel visible once the canvas reference resolution fits the orientation.
 * Closing by button or back key destroys the object, and OnDestroy rescinds the back-key
 * registration.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static PrivacyPolicyPanel Instance;

    /// <summary>
    /// True only until the first orientation callback after Show, which alone re-activates the
    /// object.
    /// </summary>
    bool firstshow;
    CanvasScaler UICanvasScaler;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        BackKeyManager.Init.ReceiveDelegateArgsFunc("PrivacyPolicyPanel", OnBackKeyPressed);

        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }

        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
        }
        if (firstshow)
            gameObject.SetActive(true);
        firstshow = false;
    }


    private bool OnBackKeyPressed(string key)
    {
        Hide();

        return false;
    }

    public void Hide()
    {
        // Destroy takes effect at the end of the frame, so the unsubscribe after it still runs.
        Destroy(gameObject);
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    void OnDestroy()
    {
        BackKeyManager.Init.RescindDelegate("PrivacyPolicyPanel");
    }


    /// <summary>
    /// Only index 0, close, has an action.
    /// </summary>
    public void OnClick(int index)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }

        switch (index)
        {
            case 0:
                {
                    Hide();
                    break;
                }
        }
    }
}
