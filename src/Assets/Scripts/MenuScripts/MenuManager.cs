/*
 * Drives the main menu: at start it loads the saved sound and music volumes from PlayerPrefs into
 * the sliders and icons, and shows only the main panel. The button handlers switch which of the
 * three panels is active, load the level stored as progress after a fade, or quit after a short
 * delay. A slider change saves the new volume and refreshes the matching icon, and only music
 * changes are passed on to the IngameMusicController found in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    float sound_volume;
    float music_volume;

    [SerializeField]
    private GameObject FadeOut;

    [Space(20)]

    //SOUNDS SETTINGS ZONE ---------------------------------------------
    [Header("SoundObjects")]
    [Space(10)]
    [SerializeField]
    private Slider SoundsSlider;
    [SerializeField]
    private Slider MusicSlider;
    [SerializeField]
    private Image SoundsIcon;
    [SerializeField]
    private Image MusicIcon;
    [SerializeField]
    private Sprite[] VolumeIcons;
    //------------------------------------------------------------------

    [Space(30)]

    //Panels ZONE ------------------------------------------------------
    [Header("Panels")]
    [Space(10)]
    [SerializeField]
    private GameObject MainPanel;
    [SerializeField]
    private GameObject SettingsPanel;
    [SerializeField]
    private GameObject AboutPanel;
    //------------------------------------------------------------------

    IngameMusicController MusicController;
    void Start()
    {
        // The scene needs an object tagged MusicController that carries an IngameMusicController,
        // because SoundSliderChange uses this reference for music changes.
        MusicController = GameObject.FindGameObjectWithTag("MusicController").GetComponent<IngameMusicController>();

        MusicController.SceneChanged();
        MusicController.VolumeChanged();

        // Missing keys fall back to 0.5, which SetVolumeIcons maps to the middle icon.
        sound_volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
        music_volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        
        SoundsSlider.value = sound_volume;
        MusicSlider.value = music_volume;

        MainPanel.SetActive(true);
        SettingsPanel.SetActive(false);
        AboutPanel.SetActive(false);
        // Called once for each channel, since each call updates only one icon.
        SetVolumeIcons(true);
        SetVolumeIcons(false);
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Picks the icon from the cached volume field, not from the slider: above 0.7 gives index 2,
    /// above 0 gives index 1, and 0 or less gives index 0, so VolumeIcons needs at least three
    /// sprites; 0.7 itself gives index 1.
    /// </summary>
    void SetVolumeIcons(bool is_sound)
    {
        if(is_sound)
        {
            if(sound_volume > 0.7f) SoundsIcon.sprite = VolumeIcons[2];
            else
            {
                if(sound_volume > 0f) SoundsIcon.sprite = VolumeIcons[1];
                else SoundsIcon.sprite = VolumeIcons[0];
            }
        }
        else 
        {
            if(music_volume > 0.7f) MusicIcon.sprite = VolumeIcons[2];
            else
            {
                if(music_volume > 0f) MusicIcon.sprite = VolumeIcons[1];
                else MusicIcon.sprite = VolumeIcons[0];
            }
        }
        
    }

    //BUTTONS ZONE ------------------------------------------------------
    public void Play()
    {
        // Progress defaults to 1, so with nothing saved this loads Level1; a stored 3 loads
        // Level3.
        LoadSceneWithFadeOut("Level" + PlayerPrefs.GetInt("Progress", 1));
    }
    public void Back()
    {
        MainPanel.SetActive(true);
        SettingsPanel.SetActive(false);
        AboutPanel.SetActive(false);
    }
    public void Settings()
    {
        MainPanel.SetActive(false);
        SettingsPanel.SetActive(true);
        AboutPanel.SetActive(false);
    }
    public void About()
    {
        MainPanel.SetActive(false);
        SettingsPanel.SetActive(false);
        AboutPanel.SetActive(true);
    }
    public void Quit()
    {
        StartCoroutine(QuitWithFadeOut());
    }
    void LoadSceneWithFadeOut(string scene_name)
    {
        // The fade object is shown at once, while the load waits one second inside the local
        // coroutine, which captures scene_name.
        FadeOut.SetActive(true);
        StartCoroutine(LoadScene());
        IEnumerator LoadScene()
        {
            yield return new WaitForSeconds(1f);
            SceneManager.LoadScene(scene_name);
        }
    }

    public void SoundSliderChange(bool is_sound)
    {
        if(is_sound)
        {
            // The cached field must change before SetVolumeIcons runs at the end, because the icon
            // is chosen from it.
            sound_volume = SoundsSlider.value;
            PlayerPrefs.SetFloat("SoundsVolume", sound_volume);
        }
        else
        {
            music_volume = MusicSlider.value;
            PlayerPrefs.SetFloat("MusicVolume", music_volume);
            // Only the music channel notifies the controller, and only after the new value has
            // been written to PlayerPrefs.
            MusicController.VolumeChanged();
        }
        SetVolumeIcons(is_sound);
    }
    //------------------------------------------------------------------


    //APPLICATION CONTROLLERS -----------------------------------------
    static IEnumerator QuitWithFadeOut()
    {
        // Waits 0.3 seconds and, unlike a scene load, does not show FadeOut.
        yield return new WaitForSeconds(0.3f);
        Application.Quit();
    }
    //-----------------------------------------------------------------

}
