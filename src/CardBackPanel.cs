/*
 * Lets the player pick one of twenty-five card backs, stored as an index in
 * CommonSetting.Instance.CardBack. Each pick moves the selection marker under the matching list
 * entry and asks NewGamePage to redraw its cards. The choice is written with Save, and
 * SettingPanel refreshed, only when Hide runs, whether from the close button or the back key. Show
 * and Hide add and remove the orientation handler that rescales the panel.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Data;
using System.Security.Policy;
using Assets.Scripts.Component.Page;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CardBackPanel : MonoBehaviour
{

	public static CardBackPanel Instance;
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
		// Deactivating first and letting the orientation handler reactivate the panel keeps it
		// hidden until the CanvasScaler reference resolution matches the current orientation.
		gameObject.SetActive (false);
		Refresh ();
		BackKeyManager.Init.ReceiveDelegateArgsFunc ("CardBackPanel", OnBackKeyPressed, false, 1);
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
		// Zeroing the local position after reparenting centres the marker on the chosen card back.
		SelectBgImage.transform.SetParent (CardBackList [CommonSetting.Instance.CardBack]);
		SelectBgImage.transform.localPosition = Vector3.zero;
		if (NewGamePage.Instance != null) {
			NewGamePage.Instance.RefreshCardBack ();
		}
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
		BackKeyManager.Init.RescindDelegate ("CardBackPanel");
		if (SettingPanel.Instance != null) {
			SettingPanel.Instance.Refresh (SettingType.CardBack);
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
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			case 23:
			case 24:
				// Indices 0 to 24 are accepted, so CardBackList needs at least 25 entries. -1
				// closes the panel and any other index does nothing.
				CommonSetting.Instance.CardBack = index;
				Refresh ();
				break;
		}
	}
}
