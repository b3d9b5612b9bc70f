/*
 * Drives a crystal that passes the player's position and its own to its material each frame, plays
 * ambient sounds at random intervals, and shrinks while an object with a ScalerController stays in
 * its trigger. The crystal and the scaler share the shrinking state: entering sets both
 * is_decreacing flags and leaving clears them. When the crystal shrinks to 0.1, it clears the
 * scaler's flag, spawns particles and a sound, and destroys itself.
 */
using UnityEngine;

public class CrystallController : MonoBehaviour
{
    private Material crystallMaterial;
    private Transform Player;
    private Collider2D cachedCollidedObject;

    private bool is_decreacing = false;

    [SerializeField]
    private GameObject DeathParticles;

    [SerializeField]
    private GameObject Ambient;
    [SerializeField]
    private GameObject DestroySound;

    private float ambient_sound_cooldown;
    private float sound_volume;

    private void Start()
    {
        sound_volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
        ambient_sound_cooldown = Random.Range(1f, 3f);
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        // Reading .material gives this renderer its own material instance, so the shader values
        // set in Update do not affect other crystals.
        crystallMaterial = GetComponent<SpriteRenderer>().material;

    }

    // Update is called once per frame
    void Update()
    {
        ambient_sound_cooldown -= Time.deltaTime;
        if(ambient_sound_cooldown <= 0)
        {
            // The first ambient sound comes after 1–3 s and later ones every 3–5 s. Each is
            // parented to the crystal, so it follows the crystal.
            ambient_sound_cooldown = Random.Range(3f, 5f);
            AudioSource audio = Instantiate(Ambient, transform.position, Quaternion.identity, transform).GetComponent<AudioSource>();
            audio.gameObject.transform.localScale = transform.localScale / 2f;
            audio.volume = sound_volume * 0.4f;
            audio.pitch = Random.Range(0.8f, 1.2f);
        }

        crystallMaterial.SetVector("_PlayerPos", Player.position);
        crystallMaterial.SetVector("_Pos", transform.position);

        if (is_decreacing == true)
        {
            // Shrinks by 1 unit of scale per second, so a crystal at scale 1 reaches 0.1 in 0.9 s.
            float new_scale = transform.localScale.x - Time.deltaTime;
            if(new_scale <= 0.1f)
            {
                if(cachedCollidedObject != null)
                {
                    cachedCollidedObject.gameObject.GetComponent<ScalerController>().is_decreacing = false;
                }
                Instantiate(DeathParticles, transform.position, Quaternion.identity);
                Instantiate(DestroySound);
                Destroy(gameObject);
            }
            transform.localScale = new Vector3(new_scale, new_scale, 1f);
            // The first child is kept at half the crystal's scale, so the crystal must have at
            // least one child.
            transform.GetChild(0).localScale = new Vector3(new_scale / 2f, new_scale / 2f, 1f);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.TryGetComponent(out ScalerController scaler))
        {
            cachedCollidedObject = collision;
            scaler.is_decreacing = true;
            is_decreacing = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent(out ScalerController scaler))
        {
            cachedCollidedObject = collision;
            scaler.is_decreacing = false;
            is_decreacing = false;
        }
    }
}
