/*
 * Sets the shared scaler sound to 40 percent of saved volume, jitters its pitch, and starts it
 * paused.
 */
using UnityEngine;

public class ScalerSound : MonoBehaviour
{
    void Start()
    {
        AudioSource scaler_sound = GetComponent<AudioSource>();
        scaler_sound.volume = PlayerPrefs.GetFloat("SoundsVolume") * 0.4f;
        scaler_sound.pitch = Random.Range(0.95f, 1.05f);
        scaler_sound.Pause();
    }
}
