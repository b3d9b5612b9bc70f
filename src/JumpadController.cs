/*
 * Launches the player on contact. Because OnCollisionStay2D fires every physics step, a 0.15 s
 * cooldown counted down in Update allows one launch per window. Each launch calls
 * PlayerController.Jump, plays a pitch-varied jump sound and pulses the Activated animator flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JumpadController : MonoBehaviour
{
    private Animator anim;
    private float activation_timer;

    private const float ACTIVATION_DELAY = 0.15f;

    [SerializeField]
    private GameObject JumpSound;
    private float sound_volume;

    void Start()
    {
        anim = GetComponent<Animator>();
        sound_volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if(activation_timer > 0f)
        {
            activation_timer -= Time.deltaTime;
        }
    }

    private void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Player") == true && activation_timer <= 0f)
        {
            activation_timer = ACTIVATION_DELAY;
            // Force scales with the square of the pad's world x scale, so force 10 at scale 2
            // gives 40. The second argument is force / 30, which is 0.333 for force 10.
            coll.gameObject.GetComponent<PlayerController>().Jump(jumping_force * transform.lossyScale.x * transform.lossyScale.x, 0.0333333333f * jumping_force, true);
            AudioSource sound_instance = Instantiate(JumpSound).GetComponent<AudioSource>();
            sound_instance.pitch = Random.Range(0.98f, 1.02f);
            sound_instance.volume = sound_volume;
            anim.SetBool("Activated", true);
            StartCoroutine(AnimationFix());
        }
    }

    [SerializeField, Range(5, 50)] private float jumping_force = 10f;

    IEnumerator AnimationFix()
    {
        // Clearing Activated 0.01 s later turns it into a short pulse.
        yield return new WaitForSeconds(0.01f);
        anim.SetBool("Activated", false);
    }
}
