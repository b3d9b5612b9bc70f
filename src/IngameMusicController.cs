/*
 * Plays music tracks chosen at random from a menu set or a gameplay set, fading each in over its
 * first second and out over its last before choosing the next. Start begins with a menu track and
 * keeps the object across scene loads only when started in the MenuFromStart scene. SceneChanged
 * switches sets when the active scene moves between menu-type and gameplay scenes, and
 * VolumeChanged re-reads the saved music volume. Each volume array is indexed like its track
 * array, so it must be at least as long.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class IngameMusicController : MonoBehaviour
{
    private float music_volume;

    private float timer_to_end;
    private float timer_from_start;

    private AudioSource Music;

    [SerializeField]
    private AudioClip[] AllGameplayTracks;
    [SerializeField]
    private AudioClip[] AllMenuTracks;

    [SerializeField]
    private float[] gameplayVolumes;

    [SerializeField]
    private float[] menuVolumes;
    /// <summary>
    /// Starts false, so the first SceneChanged call from a menu scene still counts as a switch and
    /// picks a new menu track.
    /// </summary>
    private bool is_in_menu;

    private float volume_multiplier;


    // Start is called before the first frame update
    void Start()
    {
        Music = GetComponent<AudioSource>();
        music_volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);

        int new_clip_id = Random.Range(0, AllMenuTracks.Length);
        AudioClip clip = AllMenuTracks[new_clip_id];
        volume_multiplier = menuVolumes[new_clip_id];
        Music.clip = clip;
        timer_to_end = clip.length;
        timer_from_start = 1f;
        Music.Play();
        if (SceneManager.GetActiveScene().name == "MenuFromStart")
        {
            DontDestroyOnLoad(gameObject);
        }

    }

    public void PauseMusic()
    {
        Music.Pause();
    }

    public void ResumeMusic()
    {
        Music.UnPause();
    }

    public void VolumeChanged()
    {
        music_volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
    }

    public void SceneChanged()
    {
        string active_scene_name = SceneManager.GetActiveScene().name;
        // Scenes other than these three count as gameplay, so moving between two gameplay scenes
        // keeps the current track.
        if(active_scene_name == "Menu" || active_scene_name == "MenuFromStart" || active_scene_name == "EndScreen")
        {
            if(is_in_menu == false)
            {
                is_in_menu = true;
                ChooseNewClip();
            }
        }
        else
        {
            if(is_in_menu == true)
            {
                is_in_menu = false;
                ChooseNewClip();
            }
        }
    }

    private void Update()
    {
        timer_to_end -= Time.deltaTime;
        if(timer_from_start > 0f)
        {
            timer_from_start -= Time.deltaTime;
            // Fade-in: with music_volume 0.5 and multiplier 0.8, 0.25 s after the start the volume
            // is 0.5 × 0.8 × 0.25 = 0.1.
            Music.volume = music_volume * volume_multiplier * (1f - timer_from_start);
        }
        else if(timer_to_end > 1f)
        {
            Music.volume = music_volume * volume_multiplier;
        }
        else
        {
            // Over the last second the volume follows the remaining time, and once that drops
            // below zero the next clip starts.
            Music.volume = music_volume * volume_multiplier * timer_to_end;

            if (timer_to_end < 0f)
            {
                ChooseNewClip();
            }
        }
    }

    public void ChooseNewClip()
    {
        if(is_in_menu == true)
        {
            int new_clip_id = Random.Range(0, AllMenuTracks.Length);
            AudioClip clip = AllMenuTracks[new_clip_id];
            // Redraws until the clip differs from the current one. With a single track in the set,
            // that track is reused.
            while (AllMenuTracks.Length > 1 && clip == Music.clip)
            {
                new_clip_id = Random.Range(0, AllMenuTracks.Length);
                clip = AllMenuTracks[new_clip_id];
            }
            volume_multiplier = menuVolumes[new_clip_id];
            Music.clip = clip;
            timer_to_end = clip.length;
            timer_from_start = 1f;
        }
        else
        {
            int new_clip_id = Random.Range(0, AllGameplayTracks.Length);
            AudioClip clip = AllGameplayTracks[new_clip_id];
            while (AllGameplayTracks.Length > 1 && clip == Music.clip)
            {
                new_clip_id = Random.Range(0, AllGameplayTracks.Length);
                clip = AllGameplayTracks[new_clip_id];
            }
            volume_multiplier = gameplayVolumes[new_clip_id];
            Music.clip = clip;
            timer_to_end = clip.length;
            timer_from_start = 1f;
        }

        Music.Play();
    }
}
