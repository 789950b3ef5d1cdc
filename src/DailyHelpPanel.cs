/*
 * Shows a paged help guide for the daily challenge, with one page object per step, a row of dots
 * with a moving selection marker, and a localized tip per page. Show resets to the first page,
 * places the icon beside the title, registers the back key and subscribes to orientation changes.
 * The panel stays inactive until the first orientation pass turns it on. The left and right
 * buttons step currentIndex and redraw through ShowStep, and Hide destroys the panel and releases
 * both registrations.
 */
using Assets.Scripts;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyHelpPanel : MonoBehaviour
{
    public static DailyHelpPanel Instance;
    public Text TipText;
    public Text TitleText;
    public Button BtnLeft;
    public Button BtnRight;
    public Button BtnOk;
    public Image SelectPointImage;
    public Image DailyHelpIcon;
    public List<GameObject> StepList;
    public List<Image> PointList;


    private int currentIndex;
    private bool firstshow;

    private CanvasScaler UICanvasScaler;

    void Awake()
    {
        Instance = this;
    }
    public void Show()
    {
        currentIndex = 0;
        ShowStep();

        // Puts the icon 48 units left of the title's left edge, e.g. a title centred at x 0 with
        // preferred width 200 puts the icon at -148.
        DailyHelpIcon.transform.localPosition = new Vector3(TitleText.transform.localPosition.x - TitleText.preferredWidth/2-48, DailyHelpIcon.transform.localPosition.y);


        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyHelpPanel",OnBackKeyPressed);


        firstshow = true;
        // Kept inactive until the orientation handler has set the canvas size; the handler turns
        // it on only on its first call.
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
            UICanvasScaler.referenceResolution = new Vector2(720f, 1280f);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280f, 720f);
        }
        if (firstshow)
        {
            gameObject.SetActive(true);
        }
        firstshow = false;
    }

    private void ShowStep()
    {

        // The left button is off on the first page and the right one on the last, which keeps
        // currentIndex within the pages from the UI.
        if (currentIndex == 0)
        {
            BtnLeft.interactable = false;
            BtnRight.interactable = true;
        }
        else if (currentIndex == PointList.Count - 1)
        {
            BtnLeft.interactable = true;
            BtnRight.interactable = false;
        }
        else
        {
            BtnLeft.interactable = true;
            BtnRight.interactable = true;
        }

        if (currentIndex > PointList.Count)
        {
            return;
        }

        // The selection marker is reparented to the current dot and centred on it.
        for (int i = 0; i < StepList.Count; i++)
        {
            if (currentIndex == i)
            {
                StepList[i].gameObject.SetActive(true);
                SelectPointImage.transform.SetParent(PointList[i].transform);
                SelectPointImage.transform.localPosition = Vector3.zero;
            }
            else
            {
                StepList[i].gameObject.SetActive(false);
            }
        }

        // The tip key is numbered from 1, so page 0 reads DailyChallenge.Help1.
        TipText.text = Language.LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Help" + (currentIndex + 1));
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    /// <summary>
    /// Destroy takes effect at frame end, so the rescind and unsubscribe after it still run.
    /// </summary>
    public void Hide()
    {
        Destroy(gameObject);
        BackKeyManager.Init.RescindDelegate("DailyHelpPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    public void OnClick(int index)
    {
        PlayButtonClickSound();
        switch (index)
        {
            case 0:
                Hide();
                break;
            case 1:
                currentIndex--;
                ShowStep();
                break;
            case 2:
                currentIndex++;
                ShowStep();
                break;
        }
    }

    private void PlayButtonClickSound()
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
    }
}
