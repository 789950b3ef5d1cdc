/*
 * Lets the player choose between two card-face styles, stored as 0 or 1 in
 * CommonSetting.Instance.CardFace, with one highlight object per option. Each pick updates the
 * setting, swaps the highlight and asks NewGamePage to refresh its card faces. The setting is
 * saved, and SettingPanel refreshed, only when Hide runs. Show keeps the panel hidden until the
 * orientation handler has set the CanvasScaler resolution.
 */
using Assets.Scripts;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Page;
using UnityEngine;
using UnityEngine.UI;

public class CardFacePanel : MonoBehaviour
{

	public static CardFacePanel Instance;
	public GameObject SelectImage0;
	public GameObject SelectImage1;
	private bool firstshow;
	private CanvasScaler UICanvasScaler;

	void Awake ()
	{
		Instance = this;
	}

	public void Show ()
	{
		gameObject.SetActive (false);
		Refresh ();
		BackKeyManager.Init.ReceiveDelegateArgsFunc ("CardFacePanel", OnBackKeyPressed, false, 1);
		firstshow = true;
		DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
		DeviceChangeOnOnOrientationChange ();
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
		if (firstshow) gameObject.SetActive(true);
		firstshow = false;
	}

	private bool OnBackKeyPressed (string key)
	{
		Hide ();
		return false;
	}

	void Refresh ()
	{
		// Any CardFace value other than 0 highlights the second option.
		if (CommonSetting.Instance.CardFace == 0) {
			SelectImage0.SetActive (true);
			SelectImage1.SetActive (false);
		} else {
			SelectImage0.SetActive (false);
			SelectImage1.SetActive (true);
		}
		if (NewGamePage.Instance != null) {
			NewGamePage.Instance.RefreshCardFace ();
		}
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
		BackKeyManager.Init.RescindDelegate ("CardFacePanel");
		if (SettingPanel.Instance != null) {
			SettingPanel.Instance.Refresh (SettingType.CardFace);
		}
		// Picks made while the panel is open are persisted only here, when it closes.
		CommonSetting.Instance.Save ();
		DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
	}

	public void OnClick (int index)
	{
		if (GameRoot.Instance != null) {
			GameRoot.Instance.PlayOneShot ("button_click");
		}
		switch (index) {
			// Unlike the background and card-back panels, index 0 closes this panel, and buttons 1
			// and 2 store CardFace 0 and 1.
			case 0:
				Hide ();
				break;
			case 1:
				CommonSetting.Instance.CardFace = 0;
				Refresh ();
				break;
			case 2:
				CommonSetting.Instance.CardFace = 1;
				Refresh ();
				break;
		}
	}
}
