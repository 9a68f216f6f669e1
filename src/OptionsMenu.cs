/*
 * Start fills a dropdown with every resolution the screen reports and preselects the one matching
 * the current resolution. UI callbacks then apply resolution, mixer volume, quality level and
 * fullscreen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using TMPro;
public class OptionsMenu : MonoBehaviour
{
    public AudioMixer AudioMixer;
    Resolution[] resolutions;
    public TMP_Dropdown ResolutionDropdown;
    // Start is called before the first frame update
    void Start()
    {
        int CurrentResulution = 0;
        resolutions = Screen.resolutions;

        ResolutionDropdown.ClearOptions();
        
        List<string> options = new List<string>();
        
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);
            // Only width and height are compared, so when several entries share a size the last
            // one found is selected.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
                CurrentResulution = i;
        }
        ResolutionDropdown.AddOptions(options);
        ResolutionDropdown.value = CurrentResulution;
        ResolutionDropdown.RefreshShownValue();
    }

    public void SetResolution (int ResolutionIndex)
    {
        // The dropdown index maps straight into resolutions because the options were added in the
        // same order.
        Resolution resolution = resolutions[ResolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
    public void SetVolume (float volume)
    {
        // "volume" must be an exposed parameter on the mixer; the value is passed on unchanged.
        AudioMixer.SetFloat("volume", volume);
    }
    public void SetQuality (int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }
    public void SetFullscreen (bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }
}
