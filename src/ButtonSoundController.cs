/*
 * Gives a UI element hover and click feedback. Pointer enter plays a select sound and sets
 * mouse_over, which Update uses to grow the element toward 1.1 scale. Pointer exit lets it shrink
 * back to 1, and a press plays a click sound. Both sounds are spawned prefabs with a small random
 * pitch change.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSoundController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    [SerializeField]
    private GameObject SelectSoundPrefab;

    [SerializeField]
    private GameObject ClickSoundPrefab;

    [HideInInspector]
    public float sound_volume;

    [HideInInspector]
    public bool mouse_over = false;

    private void Start()
    {
        sound_volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
    }

    private void Update()
    {
        // Re-read every frame, so a changed SoundsVolume applies to the next sound played.
        sound_volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
        if (mouse_over == true)
        {
            // Dividing by timeScale turns scaled time back into real time, so the scale changes by
            // 1 per real second even when time is slowed; going from 1 to 1.1 takes 0.1 s.
            float ans = Mathf.Min(1.1f, transform.localScale.x + Time.deltaTime / Time.timeScale);
            transform.localScale = new Vector3(ans, ans, ans);
        }
        else
        {
            float ans = Mathf.Max(1f, transform.localScale.x - Time.deltaTime / Time.timeScale);
            transform.localScale = new Vector3(ans, ans, ans);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouse_over = true;
        AudioSource sound_instance = Instantiate(SelectSoundPrefab).GetComponent<AudioSource>();
        sound_instance.pitch = Random.Range(0.95f, 1.05f);
        // Multiplies the prefab's own volume rather than replacing it.
        sound_instance.volume *= sound_volume;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouse_over = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        AudioSource sound_instance = Instantiate(ClickSoundPrefab).GetComponent<AudioSource>();
        sound_instance.pitch = Random.Range(0.95f, 1.05f);
        sound_instance.volume *= sound_volume;
    }

    private void OnDisable()
    {
        // Resetting here keeps a hidden button from reappearing enlarged or still marked as
        // hovered.
        transform.localScale = new Vector3(1f, 1f, 1f);
        mouse_over = false;
    }
}
