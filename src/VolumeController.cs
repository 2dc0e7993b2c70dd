/*
 * Drives a volume panel. Slider callbacks turn linear 0–1 values into decibel levels on an
 * AudioMixer, store the raw values in PlayerPrefs and pick icon sprites by level. A coroutine
 * fades the music parameter between a fixed floor and the music level that SetMusicLvl saved,
 * reading that level back from PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeController : MonoBehaviour
{
    public AudioMixer masterMixer;
    public GameObject panel;

    public Sprite[] volumeSprites;
    public Sprite[] musicSprites;

    public Image volIcon, musIcon;
    public Slider volSlider, musSlider;

    public void SetSliders(float vol, float mus)
    {
        volSlider.value = vol;
        musSlider.value = mus;
    }

    public void OnClickOpenClose()
    {
        bool open = !panel.activeInHierarchy;
        GameManager.instance.OnClickOpenClosePanel(panel, open);
    }

    public void SetVolumeLvl(float value)
    {
        // Converts linear amplitude to decibels: 1 gives 0 dB, 0.1 gives -20 dB and 0.5 gives
        // about -6 dB.
        float volume = Mathf.Log10(value) * 20;
        masterMixer.SetFloat("SFXVolume", volume);

        PlayerPrefs.SetFloat("SFXVolume", value);
        PlayerPrefs.Save();

        // The sprites split 0–1 evenly. With 4 sprites the step is 1/3, so a value of 0.5 first
        // passes the test at i = 2 (0.5 <= 0.667) and shows the third sprite. The 0.001 tolerance
        // keeps a value on a boundary in the lower slot despite float error.
        float step = 1f / (volumeSprites.Length - 1);
        for (int i = 0; i < volumeSprites.Length; i++)
        {
            if(value <= i * step + 0.001f)
            {
                volIcon.sprite = volumeSprites[i];
                break;
            }
        }
    }

    public void SetMusicLvl(float value)
    {
        float volume = Mathf.Log10(value) * 20;
        masterMixer.SetFloat("MusicVolume", volume);

        PlayerPrefs.SetFloat("MusicVolume", value);
        PlayerPrefs.Save();
        Debug.Log("NANI");
        float step = 1f / (musicSprites.Length - 1);
        for (int i = 0; i < musicSprites.Length; i++)
        {
            if (value <= i * step + 0.001f)
            {
                musIcon.sprite = musicSprites[i];
                break;
            }
        }
    }

    public void TurnMusicDown(bool down, float time)
    {
        StartCoroutine(TurnMusicDownC(down, time));
    }

    IEnumerator TurnMusicDownC(bool down, float lenght)
    {
        float time = 0;
        float minVolValue = 0.001f;
        float maxVolValue = PlayerPrefs.GetFloat("MusicVolume");
        Debug.Log(maxVolValue);

        while (time < lenght)
        {
            float perc = time / lenght;

            if(down)
            {
                // perc runs from 0 to 1 over the duration, and when fading down it is flipped to
                // run from 1 to 0.
                perc = 1 - perc;
            }

            // Interpolates linearly between the floor and the saved level before converting to dB.
            // The 0.001 floor equals -60 dB and keeps Log10 away from zero.
            float value = (perc * (maxVolValue - minVolValue)) + minVolValue;
            masterMixer.SetFloat("MusicVolume", Mathf.Log10(value) * 20);
            time += Time.deltaTime;
            yield return null;
        }

        // The loop can stop before perc reaches its end, so the exact end level is applied here.
        float finalValue = down ? minVolValue : maxVolValue;
        masterMixer.SetFloat("MusicVolume", Mathf.Log10(finalValue) * 20);
        musIcon.sprite = musicSprites[down ? 0 : 1];
    }
}
