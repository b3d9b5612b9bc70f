/*
 * Animates the menu's background character and dims the menu when the user is idle. Each frame,
 * hovering a button or moving the mouse resets an idle timer, sets the depth of field focus to 0.1
 * and brightens the button images. After 1.5 seconds with neither, focus goes to 1 and the images
 * dim. Separately, a countdown switches the character between running and standing, and it turns
 * around at x = ±11.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class MenuPlayerController : MonoBehaviour
{
    Animator anim;
    Rigidbody2D rb;
    bool is_running;

    float state_timer;

    [SerializeField]
    private VolumeProfile volumeProfile;
    DepthOfField depthOfField;

    Vector2 previous_frame_mouse_pos;

    [SerializeField]
    private ButtonSoundController[] AllButtons;
    [SerializeField]
    private Image[] AllButtonImages;

    /// <summary>
    /// Starts at the 1.5 threshold, so until the mouse first moves, a still frame already counts as
    /// idle and the buttons dim.
    /// </summary>
    float afkTimer = 1.5f;

    void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        anim.SetInteger("CurrentAnimation", 1);

        // Leaves depthOfField null if the profile has no DepthOfField override, and Update writes
        // to it every frame.
        volumeProfile.TryGet(out depthOfField);
        previous_frame_mouse_pos = Input.mousePosition;
        
    }

    void Update()
    {
        // With several buttons hovered, the brightening step runs once per hovered button in that
        // frame.
        for (int i = 0; i < AllButtons.Length; i++)
        {
            if(AllButtons[i].mouse_over)
            {
                afkTimer = 0;
                depthOfField.focusDistance.value = 0.1f;
                foreach(var img in AllButtonImages)
                {
                    Color temp = img.color;
                    // Brightening adds 2.5 per second to RGB and 10 per second to alpha, capped at
                    // 1: from 0.4, RGB reaches 1 after 0.24 seconds.
                    img.color = new Color(Mathf.Min(1f, temp.r + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.g + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.b + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.a + Time.deltaTime * 10f));
                }
            }
        }

        Vector2 current_frame_mouse_pos = Input.mousePosition;
        // Movement under 0.01 pixels counts as still; while a button is hovered the timer was just
        // reset to 0, so this branch stays under 1.5 and keeps brightening.
        if (Vector2.Distance(previous_frame_mouse_pos, current_frame_mouse_pos) < 0.01f)
        {
            afkTimer += Time.deltaTime;
            if(afkTimer > 1.5f)
            {
                depthOfField.focusDistance.value = 1f;
                foreach(var img in AllButtonImages)
                {
                    Color temp = img.color;
                    // Dimming removes 1 per second from RGB down to 0.4 and 4 per second from
                    // alpha down to 0.2: from full white, RGB bottoms out after 0.6 seconds and
                    // alpha after 0.2.
                    img.color = new Color(Mathf.Max(0.4f, temp.r - Time.deltaTime), Mathf.Max(0.4f, temp.g - Time.deltaTime), Mathf.Max(0.4f, temp.b - Time.deltaTime), Mathf.Max(0.2f, temp.a - Time.deltaTime * 4f));
                }
            }
            else
            {
                depthOfField.focusDistance.value = 0.1f;
                foreach(var img in AllButtonImages)
                {
                    Color temp = img.color;
                    img.color = new Color(Mathf.Min(1f, temp.r + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.g + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.b + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.a + Time.deltaTime * 10f));
                }
            }
        }
        else 
        {
            afkTimer = 0;
            depthOfField.focusDistance.value = 0.1f;
            foreach(var img in AllButtonImages)
            {
                Color temp = img.color;
                img.color = new Color(Mathf.Min(1f, temp.r + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.g + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.b + Time.deltaTime * 2.5f), Mathf.Min(1f, temp.a + Time.deltaTime * 10f));
            }
        }
        previous_frame_mouse_pos = Input.mousePosition;

        //MOVING AND ANIMATIONS
        state_timer -= Time.deltaTime;
        // state_timer starts at 0, so the first frame enters here with is_running false, sets
        // animation 1 and runs for 10 to 15 seconds; then animation 0 keeps the character still
        // for 2 to 5 seconds.
        if (state_timer < 0)
        {
            if(is_running)
            {
                anim.SetInteger("CurrentAnimation", 0);
                state_timer = Random.Range(2f, 5f);
            }
            else
            {
                anim.SetInteger("CurrentAnimation", 1);
                state_timer = Random.Range(10f, 15f);
            }
            is_running = !is_running;
        }

        // Quaternion y is 0 for Euler(0,0,0) and 1 for Euler(0,180,0), so the character moves at 7
        // units per second toward where it faces.
        if(is_running) rb.velocity = new Vector2(7f * (transform.rotation.y == 0f ? 1f : -1f), 0f);
        else rb.velocity = Vector2.zero;

        // Turning past ±11 reverses the velocity direction on the next frame.
        if(transform.position.x > 11f) transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        else if(transform.position.x < -11f) transform.rotation = Quaternion.Euler(0f, 0f, 0f);
    }
}
