/*
 * Lets the player pick one of twelve table backgrounds, stored as an index in
 * CommonSetting.Instance.Background. Each pick updates the setting, moves the selection marker and
 * asks NewGamePage to redraw, so the change can be previewed. The setting is saved, and
 * SettingPanel refreshed, only when Hide runs. Show keeps the panel hidden until the orientation
 * handler has set the CanvasScaler resolution, and Hide removes that handler.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Data;
using System.Security.Policy;
using Assets.Scripts.Component.Page;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BackGroundPanel : MonoBehaviour
{

	public static BackGroundPanel Instance;
	public Image SelectBgImage;
	public List<Transform> CardBackList;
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
		BackKeyManager.Init.ReceiveDelegateArgsFunc ("BackGroundPanel", OnBackKeyPressed, false, 1);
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
		// Reparenting the marker under the chosen entry and zeroing its local position centres it
		// on that entry. Background must be a valid index into CardBackList.
		SelectBgImage.transform.SetParent (CardBackList [CommonSetting.Instance.Background]);
		SelectBgImage.transform.localPosition = Vector3.zero;
		if (NewGamePage.Instance != null) {
			NewGamePage.Instance.RefreshBackground ();
		}
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
		BackKeyManager.Init.RescindDelegate ("BackGroundPanel");
		if (SettingPanel.Instance != null) {
			SettingPanel.Instance.Refresh (SettingType.Background);
		}
		CommonSetting.Instance.Save ();
		DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
	}

	public void OnClick (int index)
	{
		if (GameRoot.Instance != null) {
			GameRoot.Instance.PlayOneShot ("button_click");
		}
		switch (index) {
			// -1 closes the panel, 0 to 11 select a background, and any other index does nothing.
			case -1:
				Hide ();
				break;
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
				CommonSetting.Instance.Background = index;
				Refresh ();
				break;
		}
	}
}
