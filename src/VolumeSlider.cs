/*
 * Drives one exposed AudioMixer parameter from the attached Slider. Awake takes the mixer from
 * GameOptions and hooks SetVolume to the slider's value changes. SetVolume picks the parameter
 * name for this component's VolumeType from GameOptions and writes the slider value to it. If
 * GameOptions is absent in Awake, no listener is added and moving the slider changes nothing.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class VolumeSlider : MonoBehaviour
{
	public VolumeType type;
	public AudioMixer mainMixer1;
	public Slider slider1;
	
	// Use this for initialization
	void Awake ()
	{
		if(GameOptions.Instance == null)
		{
			Debug.Log("[VolumeSlider] No GameOptions component running.");
			return;
		}
		
		mainMixer1 = GameOptions.Instance.mainMixer;
		
		//get a reference to the slider, since we are coupled it should just be this gameobjects Slider component
		slider1 = this.gameObject.GetComponent<Slider>();
		
		if(slider1 != null)
		{
			//add an AddListener method to this slider to detect when the value changes
			//adding an anonymous function will fix the problem of not activating the onValueChanged event after loading the menu
			slider1.onValueChanged.AddListener(delegate{SetVolume(); });
		}
	}
	
	/// <summary>
	/// The slider value is written unchanged, so the slider's range must be in the parameter's own
	/// units, such as decibels for a volume.
	/// </summary>
	public void SetVolume()
	{
		if(slider1 == null || mainMixer1 == null)
		{
			Debug.Log("[VolumeSlider] Slider or Audio Mixer not set.");
			return;
		}
		
		if(type == VolumeType.Master)
		{
			mainMixer1.SetFloat(GameOptions.Instance.masterVolMixerParam, slider1.value);
		}
		
		if(type == VolumeType.Music)
		{
			mainMixer1.SetFloat(GameOptions.Instance.musicVolMixerParam, slider1.value);
		}
		
		if(type == VolumeType.Combat)
		{
			mainMixer1.SetFloat(GameOptions.Instance.combatVolMixerParam, slider1.value);
		}
		
		if(type == VolumeType.Footsteps)
		{
			mainMixer1.SetFloat(GameOptions.Instance.footstepsVolMixerParam, slider1.value);
		}
		
		if(type == VolumeType.MasterReverb)
		{
			mainMixer1.SetFloat(GameOptions.Instance.reverbVolMixerParam, slider1.value);
		}
		
		if(type == VolumeType.MasterBass)
		{
			mainMixer1.SetFloat(GameOptions.Instance.bassVolMixerParam, slider1.value);
		}
		
		if(type == VolumeType.Voice)
		{
			mainMixer1.SetFloat(GameOptions.Instance.voiceVolMixerParam, slider1.value);
		}
		
		if(type == VolumeType.SFX)
		{
			mainMixer1.SetFloat(GameOptions.Instance.sfxVolMixerParam, slider1.value);
		}
		
		if(type == VolumeType.Ambience)
		{
			// Ambience uses a fixed parameter name instead of one from GameOptions.
			mainMixer1.SetFloat("ambianceVol", slider1.value);
		}
	}
	
	/// <summary>
	/// Returns the slider's position as a fraction of its range, not multiplied by 100; with min
	/// -80, max 0 and value -40 it gives about 0.5.
	/// </summary>
	public float CalculateSliderPercent()
	{
		float minV = slider1.minValue;
		float maxV = slider1.maxValue;
		float value = slider1.value;
				
		if(minV == 0)
			minV = 0.000001f;
		
		if(value == 0)
			value = 0.000001f;
		
		if(maxV == 0)
			maxV = 0.000001f;
			
		float t = maxV - minV;
		return System.Math.Abs((value-minV) / t);
	}
}
