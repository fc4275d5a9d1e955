/*
 * Loads the haptic and sound preferences into the toggles and the mixer's "Volume" parameter at
 * Start, and the toggle handlers save them back. Haptic is stored as 1 or 0. Sound is stored as
 * the mixer volume in dB, 0 for on and -80 for off, so the sound toggle shows on when the stored
 * value is 0. Player reads Haptic before it vibrates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Settings : Singleton<Settings>
{

    [SerializeField]
    private AudioMixer mainMixer;
    [SerializeField]
    private Toggle hapticToggle;
    [SerializeField]
    private Toggle soundsToggle;

    private bool haptic;

    public bool Haptic { get { return haptic; } }

    private void Start()
    {
        int hapticActive = PlayerPrefs.GetInt("haptic", 0);
        haptic = (hapticActive == 1) ? true : false;
        hapticToggle.isOn = hapticActive == 1 ? true : false;

        mainMixer.SetFloat("Volume", PlayerPrefs.GetFloat("sounds", 0));
        soundsToggle.isOn = PlayerPrefs.GetFloat("sounds", 0) == 0 ? true : false;
    }

    public void HandleHaptics()
    {
        haptic = hapticToggle.isOn;

        PlayerPrefs.SetInt("haptic", hapticToggle.isOn ? 1 : 0);
    }

    public void HandleSounds()
    {
        mainMixer.SetFloat("Volume", soundsToggle.isOn ? 0 : -80);

        PlayerPrefs.SetFloat("sounds", soundsToggle.isOn ? 0 : -80);
    }


}
