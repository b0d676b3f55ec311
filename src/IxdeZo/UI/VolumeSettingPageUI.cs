/*
 * Keeps the two volume sliders of the settings volume page in step with the GameSetting singleton.
 * RefreshUI copies the stored background and overall volumes into the sliders, and SetBgmVolume
 * and SetAudioVolume write each slider's value back.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
public class VolumeSettingPageUI : MonoBehaviour {
	UISlider totalVolumeSlider;
	UISlider backVolumeSlider;

	// Use this for initialization
	void Awake () {
		LoadContent ();
	}

	public void LoadContent()
	{
		// Both sliders are found in Awake, so RefreshUI needs this object to have woken first.
		totalVolumeSlider = FensaVel.UI.MMUIHelper.FindDeepChild<UISlider> (gameObject, "totalvolumeSlider");
		backVolumeSlider = FensaVel.UI.MMUIHelper.FindDeepChild<UISlider> (gameObject, "backVolumeSlider");

	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void RefreshUI()
	{
		backVolumeSlider.value = Singleton<GameSetting>.Instance.BgmVolumn;
		totalVolumeSlider.value = Singleton<GameSetting>.Instance.AudioVolumn;
	}
	
	public void SetBgmVolume()
	{
		Singleton<GameSetting> .Instance.BgmVolumn = backVolumeSlider.value;
	}
	
	public void SetAudioVolume()
	{
		Singleton<GameSetting> .Instance.AudioVolumn = totalVolumeSlider.value;
	}
}
}
