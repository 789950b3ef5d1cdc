/*
 * Slide-up prompt shown over a mask and reached through the static Instance that Awake sets. Show
 * first runs the one-time Start setup if Unity has not called it yet, then activates the mask and
 * tweens the panel up. Hide tweens the panel down and deactivates it when the tween ends. The show
 * flag turns repeated Show or Hide calls into no-ops, and both buttons close the panel before
 * handing control to NewGamePage.
 */
using Language;
using Assets.Scripts;
using Assets.Scripts.Data;
using System.Security.Policy;
using Assets.Scripts.Component.Page;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class AutoCompeltePanel : MonoBehaviour
{

	public static AutoCompeltePanel Instance;
	public Transform PanelTransform;
	public GameObject UIMask;
	private bool show = false;
	private bool init = false;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
        // Show may call Start before Unity does, and this guard keeps Unity's later Start call
        // from hiding a panel that is already on screen.
        if (init)
        {
            return;
        }
        init = true;
        UIMask.SetActive (false);
		PanelTransform.gameObject.SetActive (false);
	}

	public void Show ()
	{
		if (!init) {
			Start ();
		}
		if (show) {
			return;
		}
		show = true;
		UIMask.SetActive (true);
		if(!PanelTransform.gameObject.activeSelf){
			PanelTransform.gameObject.SetActive (true);
		}
		// SetUpdate(true) lets the 0.5-second slide run even while Time.timeScale is zero.
		PanelTransform.DOLocalMoveY (12, 0.5f).SetUpdate(true).SetEase (Ease.OutQuad);
		BackKeyManager.Init.ReceiveDelegateArgsFunc ("AutoCompeltePanel", OnBackKeyPressed, false, 1);
	}

	private bool OnBackKeyPressed (string args)
	{
		OnClick (0);
		return false;
	}

	public void Hide ()
	{
        if (!show)
        {
            return;
        }
	    show = false;
        UIMask.SetActive (false);
		PanelTransform.DOLocalMoveY (-240, 0.5f).SetUpdate(true).SetEase (Ease.OutQuad).OnComplete (() => {
			PanelTransform.gameObject.SetActive (false);
		});
        BackKeyManager.Init.RescindDelegate("AutoCompeltePanel");
    }

    public void OnClick (int index)
	{
		if (GameRoot.Instance != null) {
			GameRoot.Instance.PlayOneShot ("button_click");
		}
		switch (index) {
			case 0:
				Hide ();
				NewGamePage.Instance.AutoCompleteAction (true);
				break;
			case 1:
				Hide ();
				NewGamePage.Instance.OnBgDoubleClick ();
				break;
		}
	}
}
