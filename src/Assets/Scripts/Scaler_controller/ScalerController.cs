/*
 * Grows or shrinks a sprite object while the player touches it, and tints it and any attached
 * sprites to show the state. Contact callbacks set is_scaling, while is_decreacing is set from
 * outside; Update applies whichever is active each frame, and growing wins if both are set. All
 * instances share one tagged AudioSource, which contact callbacks and Update pause and unpause. A
 * jump pad or box shakes through its material as its world x scale nears critical_scale and is
 * destroyed once past it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScalerController : MonoBehaviour
{

    private bool is_scaling;
    private bool was_decreacing;
    [HideInInspector] public bool is_decreacing;
    [SerializeField] private float scale_speed = 0.1f;

    private SpriteRenderer sprite;
    [SerializeField] GameObject[] Attached;
    [SerializeField] private bool is_jumpad;
    [SerializeField] private bool is_box;

    [SerializeField] private GameObject JumpadDestroyParticles;
    [SerializeField] private GameObject JumpadBreakSound;

    [SerializeField] private float critical_scale;

    private float sound_volume;

    /// <summary>
    /// Byte channel values divided by 255 into Unity's 0 to 1 range.
    /// </summary>
    private Color start_color = new Color(60, 49, 36, 255) / 255;
    private Color scale_color = new Color(0.2641509f, 0.09065933f, 0.05357778f, 1);
    private Color decreace_color = new Color(0.23137259f, 0.73885935f, 0.9960784f, 1);

    private Vector2 start_scale;
    private List<SpriteRenderer> AttachedSprites = new List<SpriteRenderer>();

    private Material ShakeMaterial;

    private AudioSource scaler_sound;
    void Start()
    {
        // Dividing by the geometric mean of the axes gives a shape vector whose product is 1, so
        // growth keeps the aspect ratio; scale (4, 1) gives side_1 2 and start_scale (2, 0.5).
        float side_1 = Mathf.Sqrt(transform.localScale.x * transform.localScale.y);
        start_scale = new Vector2(transform.localScale.x / side_1, transform.localScale.y / side_1);
        TryGetComponent(out sprite);
        sound_volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
        scaler_sound = GameObject.FindGameObjectWithTag("ScalerSound").GetComponent<AudioSource>();

        for (int i = 0; i < Attached.Length; i++)
        {
            AttachedSprites.Add(Attached[i].GetComponent<SpriteRenderer>());
        }

        if (is_jumpad)
        {
            // Jump pads shake their first attached sprite, so Attached must not be empty; boxes
            // shake their own sprite.
            ShakeMaterial = AttachedSprites[0].material;
            ShakeMaterial.SetFloat("_ShakeStrength", 0);
        }
        if (is_box)
        {
            ShakeMaterial = sprite.material;
            ShakeMaterial.SetFloat("_ShakeStrength", 0);
        }
    }
    void Update()
    {
        if (is_scaling)
        {
            scaler_sound.UnPause();
            // Grows by start_scale times scale_speed per second; with start_scale (2, 0.5) and
            // speed 0.1 that is 0.2 and 0.05 per second.
            Vector3 change = new Vector3(transform.localScale.x + start_scale.x * scale_speed * Time.deltaTime, transform.localScale.y + start_scale.y * scale_speed * Time.deltaTime, 1);
            transform.localScale = change;
        }
        else if (is_decreacing)
        {
            was_decreacing = true;
            scaler_sound.UnPause();
            // Shrinking runs 2.5 times faster than growing, 0.5 per second on x in the example
            // above.
            Vector3 change = new Vector3(transform.localScale.x - start_scale.x * scale_speed * Time.deltaTime * 2.5f, transform.localScale.y - start_scale.y * scale_speed * Time.deltaTime * 2.5f, 1);
            transform.localScale = change;
            if (sprite != null)
            {
                sprite.color = decreace_color;
                sprite.sortingOrder = 10;
            }
            for (int i = 0; i < Attached.Length; i++)
            {
                AttachedSprites[i].color = decreace_color;
                AttachedSprites[i].sortingOrder = is_jumpad ? 4 : 10;
            }
        }
        else
        {
            // Pauses the shared sound only on the first frame after shrinking ends, since this
            // branch runs on every idle frame.
            if (was_decreacing)
            {
                was_decreacing = false;
                scaler_sound.Pause();
            }
            if (sprite != null)
            {
                sprite.color = start_color;
                sprite.sortingOrder = 10;
            }
            for (int i = 0; i < Attached.Length; i++)
            {
                AttachedSprites[i].color = start_color;
                AttachedSprites[i].sortingOrder = is_jumpad ? 4 : 10;
            }
        }

        if (is_jumpad)
        {
            // Shake starts at 90 percent of critical_scale and reaches 0.15 at the limit; with
            // critical 2 and x 1.9, strength is (0.95 - 0.9) * 1.5 = 0.075.
            if (transform.lossyScale.x > 0.9f * critical_scale)
            {
                ShakeMaterial.SetFloat("_ShakeStrength", (transform.lossyScale.x / critical_scale - 0.9f) * 1.5f);
            }
            // Past the limit the jump pad spawns particles and a break sound at the saved volume
            // with slight pitch jitter, then removes its whole GameObject.
            if (transform.lossyScale.x > critical_scale)
            {
                Instantiate(JumpadDestroyParticles, transform.position, Quaternion.identity);

                AudioSource jumpad_sound = Instantiate(JumpadBreakSound).GetComponent<AudioSource>();
                jumpad_sound.pitch = Random.Range(0.98f, 1.02f);
                jumpad_sound.volume = sound_volume;

                Destroy(gameObject);
            }
        }
        if (is_box)
        { 
            if (transform.lossyScale.x > 0.9f * critical_scale)
            {
                Debug.Log(ShakeMaterial.GetFloat("_ShakeStrength"));
                ShakeMaterial.SetFloat("_ShakeStrength", (transform.lossyScale.x / critical_scale - 0.9f) * 1.5f);
            }
            if (transform.lossyScale.x > critical_scale)
            {
                // Boxes hand removal to their BoxDestroyerConrtoller component, which must be
                // present.
                GetComponent<BoxDestroyerConrtoller>().Destroy();
            }
        }
    }

    /// <summary>
    /// Contact with the player body keeps growth on for every physics step it lasts; order 12 draws
    /// the object above resting scalers at 10, while jump pad attachments stay at 4.
    /// </summary>
    private void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            scaler_sound.UnPause();
            is_scaling = true;
            if (sprite != null)
            {
                sprite.color = scale_color;
                sprite.sortingOrder = 12;
            }
            for (int i = 0; i < Attached.Length; i++)
            {
                AttachedSprites[i].color = scale_color;
                AttachedSprites[i].sortingOrder = is_jumpad ? 4 : 12;
            }
        }
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            scaler_sound.Pause();
            is_scaling = false;
            if (sprite != null)
            {
                sprite.color = start_color;
                sprite.sortingOrder = 10;
            }
            for (int i = 0; i < Attached.Length; i++)
            {
                AttachedSprites[i].color = start_color;
                AttachedSprites[i].sortingOrder = is_jumpad ? 4 : 10;
            }
        }
    }

    /// <summary>
    /// Same as the collision path but for the feet trigger, so standing on the object also grows
    /// it.
    /// </summary>
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("PlayerFeet"))
        {
            scaler_sound.UnPause();
            is_scaling = true;
            if (sprite != null)
            {
                sprite.color = scale_color;
                sprite.sortingOrder = 12;
            }
            for (int i = 0; i < Attached.Length; i++)
            {
                AttachedSprites[i].color = scale_color;
                AttachedSprites[i].sortingOrder = is_jumpad ? 4 : 12;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("PlayerFeet"))
        {
            scaler_sound.Pause();
            is_scaling = false;
            if (sprite != null)
            {
                sprite.color = start_color;
                sprite.sortingOrder = 10;
            }
            for (int i = 0; i < Attached.Length; i++)
            {
                AttachedSprites[i].color = start_color;
                AttachedSprites[i].sortingOrder = is_jumpad ? 4 : 10;
            }
        }
    }

    /// <summary>
    /// Restores the resting look and stops the sound; Destroy(this) resolves to Object.Destroy and
    /// removes only this component, leaving the object at its current size.
    /// </summary>
    public void Destroy()
    {
        scaler_sound.Pause();
        is_scaling = false;
        if (sprite != null)
        {
            sprite.color = start_color;
            sprite.sortingOrder = 10;
        }
        for (int i = 0; i < Attached.Length; i++)
        {
            AttachedSprites[i].color = start_color;
            AttachedSprites[i].sortingOrder = 10;
        }
        Destroy(this);
    }

}
