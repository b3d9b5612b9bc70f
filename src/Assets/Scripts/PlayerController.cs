/*
 * Moves and animates the player in a 2D level. Each frame Update reads the keyboard axes, picks an
 * animation state (0 idle, 1 run, 2 jump, 3 airborne, 4 push, 5 climb up, 6 climb down) and writes
 * the Rigidbody2D velocity. The trigger and collision callbacks set the ladder, pushing and
 * surface-colour state that Update reads. Death comes from spikes or from every PlayerDeathPoint
 * suffocating, and it scatters body-part prefabs. Pause, restart, menu and level completion also
 * live here, and every scene change goes through a one-second fade coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
public class PlayerController : MonoBehaviour
{
    float movement_speed = 7f;
    float pushing_movement_speed = 5f;
    float jump_power = 13f;
    float ladder_speed = 4f;
    [SerializeField] GameObject[] RunSoundPrefabs;
    [SerializeField] GameObject[] JumpSoundPrefabs;
    [SerializeField] GameObject StarCollectPrefab;
    Rigidbody2D rb;
    Animator anim;
    bool on_ladder;
    bool is_pushing;
    bool is_dead;
    bool is_completed;
    bool is_restarting;
    [SerializeField] PlayerDeathPoint[] DeathPoints;
    [SerializeField] GameObject[] BodyParts;
    [SerializeField] GameObject MainPanel;
    [SerializeField] GameObject PausePanel;
    [SerializeField] GameObject FadeOut;
    FeetColliderIndicator grounded_indicator;
    bool is_grounded;
    float jump_timer;
    /// <summary>
    /// Seconds the jump state lasts. Update treats jump_timer &gt; 0 as still rising and allows a
    /// new jump only once it is below 0.
    /// </summary>
    const float JUMP_TIMER_SET = 0.43333334f;
    [SerializeField] GameObject StarParticles;
    [SerializeField] GameObject RunParticles;
    [SerializeField] GameObject JumpParticles;
    /// <summary>
    /// Countdown to the next footstep, shared by the run and push branches of Update.
    /// </summary>
    float running_timer;
    /// <summary>
    /// Colour of the last touched sprite, used to tint run and jump particles. It stays transparent
    /// black until the first contact.
    /// </summary>
    Color TouchingColor;
    bool paused;
    float sound_volume;
    float music_volume;
    [SerializeField] Transform StarPos;
    [SerializeField] GameObject StarPointer;
    SpriteRenderer StarPointerSprite;
    [SerializeField] GameObject DeathSound;
    IngameMusicController MusicController;
    Vector3 last_frame_pos;
    void Start()
    {
        last_frame_pos = transform.position;
        MusicController = GameObject.FindGameObjectWithTag("MusicController").GetComponent<IngameMusicController>();
        MusicController.SceneChanged();
        StarPointerSprite = StarPointer.GetComponent<SpriteRenderer>();
        // The first child must carry FeetColliderIndicator, and its is_grounded_out is the only
        // ground test.
        grounded_indicator = transform.GetChild(0).GetComponent<FeetColliderIndicator>();
        sound_volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
        music_volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        // Scene names must be a five-character prefix followed by the level number: "Level3"
        // stores Progress 3, and any other form makes int.Parse throw.
        PlayerPrefs.SetInt("Progress", int.Parse(SceneManager.GetActiveScene().name.Substring(5, SceneManager.GetActiveScene().name.Length - 5)));

        is_dead = false;
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // Time.timeScale survives scene loads, so a pause left over from the previous scene is
        // undone here.
        Time.timeScale = 1;
        paused = false;
        MainPanel.SetActive(true);
        PausePanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Dead, completed or restarting freezes the body and ignores input. While restarting,
        // alpha drops by deltaTime per frame, reaching zero after about one second, the same
        // length as the fade wait.
        if (is_dead || is_completed || is_restarting)
        {
            if (is_restarting)
            {
                Color color = GetComponent<SpriteRenderer>().color;
                GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, color.a - Time.deltaTime);
            }
            rb.gravityScale = 0;
            rb.velocity = Vector2.zero;
            return;
        }
        // While paused only Escape is read, and it resumes and lets the rest of the frame run.
        // Escape while unpaused pauses, and the frame also continues.
        if (paused)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                Resume();
            else
                return;
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
            Pause();
        if (Input.GetKeyDown(KeyCode.R))
            Restart();

        // Death needs all points suffocated at once, so the loop stops at the first point that is
        // not.
        bool all_dead = true;
        for (int i = 0; i < DeathPoints.Length; i++)
        {
            all_dead = DeathPoints[i].suffocated;
            if (!all_dead)
                break;
        }
        if (all_dead)
            Die();

        // A grounded reading ends the jump only after 0.1 s have passed (timer below about 0.333),
        // so the ground contact still present at takeoff is ignored. Falling faster than 0.5 ends
        // it at once.
        jump_timer -= Time.deltaTime;
        if (grounded_indicator.is_grounded_out && JUMP_TIMER_SET - jump_timer > 0.1f)
            jump_timer = -1f;
        if (rb.velocity.y < -0.5f)
            jump_timer = -1;
        is_grounded = grounded_indicator.is_grounded_out;

        // Every 0.4167 s of running a random footstep plays and dust spawns 0.2 units behind the
        // player. Adding the interval instead of resetting keeps the rhythm steady when a frame
        // overshoots.
        if (anim.GetInteger("CurrentAnimation") == 1)
        {
            running_timer -= Time.deltaTime;
            bool facing_left = transform.eulerAngles.y == 180f;
            if (running_timer < 0f)
            {
                SpawnSound(RunSoundPrefabs[Random.Range(0, RunSoundPrefabs.Length)], 1);
                GameObject p = Instantiate(
                    RunParticles,
                    transform.position + new Vector3((facing_left ? 1 : -1) * 0.2f, -0.7f, 0f),
                    Quaternion.identity
                );
                p.transform.eulerAngles = new Vector3(facing_left ? -67.5f : -112.5f, 90, -90);
                var particle_settings = p.GetComponent<ParticleSystem>().main;
                particle_settings.startColor = TouchingColor;
                running_timer += 0.41666666f;
            }
        }
        else if (anim.GetInteger("CurrentAnimation") == 4)
        {
            running_timer -= Time.deltaTime;
            if (running_timer < 0f)
            {
                SpawnSound(RunSoundPrefabs[Random.Range(0, RunSoundPrefabs.Length)], 0.6f);
                running_timer += 0.33333334f;
            }
        }
        else
            running_timer = Mathf.Max(0.08333333f, running_timer - Time.deltaTime);

        if (Input.GetAxisRaw("Horizontal") > 0f)
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        else if (Input.GetAxisRaw("Horizontal") < 0f)
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);

        // On a ladder, a rising jump keeps gravity unless Up is held, so jumps pass through
        // ladders. Space after the jump state has ended jumps off. Otherwise gravity is off and
        // the input sets the velocity directly.
        if (on_ladder)
        {
            if (jump_timer > 0f && rb.velocity.y > 0.25f && Input.GetAxisRaw("Vertical") <= 0f)
            {
                rb.gravityScale = 1f;
                anim.SetInteger("CurrentAnimation", 2);
                HorizontalMovementChange(movement_speed);
            }
            else if (Input.GetKeyDown(KeyCode.Space) && jump_timer < 0f)
            {
                rb.gravityScale = 1f;
                Jump(jump_power, JUMP_TIMER_SET, true);
            }
            else
            {
                rb.gravityScale = 0;
                rb.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * movement_speed, Input.GetAxisRaw("Vertical") * ladder_speed);
                anim.SetFloat("LadderVelocity", Mathf.Abs(Input.GetAxisRaw("Vertical")));
                // With no vertical input the current climb animation is kept, or 5 is chosen when
                // arriving from another state.
                if (Input.GetAxisRaw("Vertical") > 0f)
                    anim.SetInteger("CurrentAnimation", 5);
                else if (Input.GetAxisRaw("Vertical") < 0f)
                    anim.SetInteger("CurrentAnimation", 6);
                else if (anim.GetInteger("CurrentAnimation") != 5 && anim.GetInteger("CurrentAnimation") != 6)
                    anim.SetInteger("CurrentAnimation", 5);
                // Holding the timer at -1 keeps a jump available at any moment while climbing.
                jump_timer = -1f;
            }
        }
        else
        {
            rb.gravityScale = 1f;
            // The animation is chosen by priority: rising jump (2), then airborne with vertical
            // speed above 0.25 (3), then pushing at the slower speed (4), then run (1) or idle
            // (0).
            if (!is_grounded && jump_timer > 0f)
            {
                anim.SetInteger("CurrentAnimation", 2);
                HorizontalMovementChange(movement_speed);
            }
            else if (!is_grounded && Mathf.Abs(rb.velocity.y) > 0.25f)
            {
                anim.SetInteger("CurrentAnimation", 3);
                HorizontalMovementChange(movement_speed);
            }
            else if (is_pushing)
            {
                anim.SetInteger("CurrentAnimation", 4);
                HorizontalMovementChange(pushing_movement_speed);
                anim.SetFloat("PushingVelocity", 1);
            }
            else
            {
                HorizontalMovementChange(movement_speed);
                if (Input.GetAxisRaw("Horizontal") != 0)
                    anim.SetInteger("CurrentAnimation", 1);
                else
                    anim.SetInteger("CurrentAnimation", 0);
            }

            // Both ground contact and an ended jump state are required, which blocks a second jump
            // in mid-air.
            if (Input.GetKeyDown(KeyCode.Space) && jump_timer < 0f && is_grounded)
            {
                Jump(jump_power, JUMP_TIMER_SET, true);
            }
        }

        last_frame_pos = transform.position;
    
        // The distance weights the vertical gap by 1.77778. Below 5 the pointer is hidden. Beyond
        // that its alpha is min(1,(dist-5)^3/100)*0.8, so dist 7 gives 0.064 and about 9.64 or
        // more gives the full 0.8.
        Vector3 pos = StarPos.position - transform.position;
        float dist = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(StarPos.position.x - transform.position.x), 2) + Mathf.Pow(Mathf.Abs(StarPos.position.y - transform.position.y) * 1.77778f, 2));
        pos.z = 0;
        pos = pos.normalized;
        if (dist < 5f)
            StarPointerSprite.color = new Color(1, 1, 1, 0);
        else
        {
            StarPointerSprite.color = new Color(1, 1, 1, Mathf.Min(1, Mathf.Pow(dist - 5f, 3) / 100f) * 0.8f);
            // The pointer sits 1.5 units toward the star. Its angle is measured from straight
            // down, minus 90, so a star directly to the right gives 90-90 = 0.
            StarPointer.transform.position = transform.position + pos * 1.5f;
            float angle = Vector2.SignedAngle(-Vector2.up, pos) - 90;
            StarPointer.transform.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    /// <summary>
    /// Zeroing vertical velocity first makes the impulse give the same height whether the body was
    /// rising or falling. Setting jump_timer starts the jump animation and blocks another jump
    /// until it runs out.
    /// </summary>
    public void Jump(float power, float timer_set, bool block_external_forces)
    {
        if (block_external_forces)
            rb.velocity = new Vector2(rb.velocity.x, 0);
        SpawnSound(JumpSoundPrefabs[Random.Range(0, JumpSoundPrefabs.Length)], 1);
        var particle_settings = Instantiate(
                JumpParticles,
                transform.position + new Vector3(0f, -0.5f, 0f),
                Quaternion.identity
            ).GetComponent<ParticleSystem>().main;
        particle_settings.startColor = TouchingColor;
        rb.AddForce(transform.up * power, ForceMode2D.Impulse);
        jump_timer = timer_set;
    }

    void HorizontalMovementChange(float speed)
    {
        rb.velocity = new Vector2(Input.GetAxisRaw("Horizontal") * speed, rb.velocity.y);
    }

    /// <summary>
    /// Varies the spawned sound's pitch by ±5% and scales its volume by the saved sound volume
    /// times the multiplier.
    /// </summary>
    void SpawnSound(GameObject soundPrefab, float volume_multiplier = 1f)
    {
        AudioSource audioSource = Instantiate(soundPrefab).GetComponent<AudioSource>();
        audioSource.pitch = audioSource.pitch * Random.Range(0.95f, 1.05f);
        audioSource.volume = audioSource.volume * (sound_volume * volume_multiplier);
    }

    /// <summary>
    /// Stay runs every physics step, so if Exit from one of two overlapping ladders clears the
    /// flag, the other ladder sets it again on the next step.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Ladder"))
            on_ladder = true;
        else if (coll.gameObject.CompareTag("Moveable"))
            is_pushing = true;
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Ladder"))
            on_ladder = false;
        else if (coll.gameObject.CompareTag("Moveable"))
            is_pushing = false;
    }

    void Die()
    {
        if (is_dead)
            return;

        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<CapsuleCollider2D>().enabled = false;
        rb.gravityScale = 0f;
        rb.velocity = Vector2.zero;
        StarPointer.SetActive(false);

        // Searches for a free point for the head. It starts 0.5 above the player and, while that
        // point hits a collider, tries a direction 30° above or below horizontal on either side,
        // or straight up or down, at a distance growing 0.1 per try. The first try is (0.2165,
        // 0.125).
        Vector2 body_spawn_offset = transform.position + new Vector3(0, 0.5f);
        Collider2D coll = Physics2D.OverlapPoint(body_spawn_offset);
        int type = 0;
        float length = 0.25f;
        Vector3 force_position_dependant = Vector2.zero;
        // The counter is shared by the head and all six parts. Past 1000 tries the searches stop,
        // and any later part spawns at its start point.
        int sec_timer = 0;
        while (coll != null)
        {
            if (sec_timer > 1000)
                break;
            sec_timer++;
            switch (type)
            {
                case 0:
                    force_position_dependant = new Vector2(Mathf.Sqrt(3) / 2 * length, 0.5f * length);
                    break;
                case 1:
                    force_position_dependant = new Vector2(-Mathf.Sqrt(3) / 2 * length, 0.5f * length);
                    break;
                case 2:
                    force_position_dependant = new Vector2(Mathf.Sqrt(3) / 2 * length, -0.5f * length);
                    break;
                case 3:
                    force_position_dependant = new Vector2(-Mathf.Sqrt(3) / 2 * length, -0.5f * length);
                    break;
                case 4:
                    force_position_dependant = new Vector2(0, length);
                    break;
                case 5:
                    force_position_dependant = new Vector2(0, -length);
                    break;
            }
            length += 0.1f;
            type = Random.Range(0, 6);
            body_spawn_offset = transform.position + new Vector3(0, 0.5f) + force_position_dependant;
            coll = Physics2D.OverlapPoint(body_spawn_offset);
        }
        GameObject body = Instantiate(BodyParts[0], body_spawn_offset, transform.rotation);
        body.GetComponent<Rigidbody2D>().AddForce(force_position_dependant * 15 + new Vector3(0, 5), ForceMode2D.Impulse);
        CameraMovementController cameraObj = GameObject.FindGameObjectWithTag("GameController").GetComponent<CameraMovementController>();
        cameraObj.is_dead = true;
        cameraObj.Player = body;
        // Parts 1 to 6 use the same search with random growth of 0.05–0.25 and a weaker launch, so
        // BodyParts needs at least seven entries.
        for (int i = 1; i < 7; i++)
        {
            Vector2 body_spawn_offset_ = transform.position + new Vector3(0, 0.5f);
            Collider2D coll_ = Physics2D.OverlapPoint(body_spawn_offset_);
            int type_ = 0;
            float length_ = 0.25f;
            Vector3 force_position_dependant_ = Vector2.zero;
            while (coll_ != null)
            {
                if (sec_timer > 1000)
                    break;
                sec_timer++;
                switch (type_)
                {
                    case 0:
                        force_position_dependant_ = new Vector2(Mathf.Sqrt(3) / 2 * length_, 0.5f * length_);
                        break;
                    case 1:
                        force_position_dependant_ = new Vector2(-Mathf.Sqrt(3) / 2 * length_, 0.5f * length_);
                        break;
                    case 2:
                        force_position_dependant_ = new Vector2(Mathf.Sqrt(3) / 2 * length_, -0.5f * length_);
                        break;
                    case 3:
                        force_position_dependant_ = new Vector2(-Mathf.Sqrt(3) / 2 * length_, -0.5f * length_);
                        break;
                    case 4:
                        force_position_dependant_ = new Vector2(0, length_);
                        break;
                    case 5:
                        force_position_dependant_ = new Vector2(0, -length_);
                        break;
                }
                length_ += Random.Range(0.05f, 0.25f);
                type_ = Random.Range(0, 6);
                body_spawn_offset_ = transform.position + new Vector3(0, 0.5f) + force_position_dependant_;
                coll_ = Physics2D.OverlapPoint(body_spawn_offset_);
            }
            GameObject BodyPart = Instantiate(BodyParts[i], body_spawn_offset_, transform.rotation);
            BodyPart.GetComponent<Rigidbody2D>().AddForce(force_position_dependant_ * 10 + new Vector3(0, 2.5f), ForceMode2D.Impulse);
        }
        GameObject.FindGameObjectWithTag("ScalerDestroyer").GetComponent<ScalerDestroyer>().DestroyScalers();
        SpawnSound(DeathSound);
        // Restart comes before is_dead is set because it returns early when is_dead is true.
        Restart();
        is_dead = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Spike"))
        {
            Destroy(collision.collider);
            Die();
        }
        else if (collision.gameObject.CompareTag("Star") && !is_dead)
        {
            Instantiate(StarParticles, collision.transform.position, Quaternion.identity);
            Destroy(collision.gameObject);
            SpawnSound(StarCollectPrefab);
            GameObject.FindGameObjectWithTag("ScalerDestroyer").GetComponent<ScalerDestroyer>().DestroyScalers();
            // The next level is loaded by number: Level3 loads Level4, and Level9 leads to
            // EndScreen through LoadSceneWithFadeOut. is_completed then freezes Update during the
            // fade.
            int level = int.Parse(SceneManager.GetActiveScene().name.Substring(5, SceneManager.GetActiveScene().name.Length - 5)) + 1;
            LoadSceneWithFadeOut("Level" + level.ToString());
            is_completed = true;
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<CapsuleCollider2D>().enabled = false;
            rb.gravityScale = 0f;
            rb.velocity = Vector2.zero;
            GetComponent<Animator>().enabled = false;
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        // Any touched object with a SpriteRenderer supplies the tint, and the last one reported
        // wins.
        if (coll.gameObject.TryGetComponent<SpriteRenderer>(out SpriteRenderer rend))
        {
            TouchingColor = rend.color;
        }
    }

    // 0 - pause; 1 - resume; 2 - restart; 3 - menu
    public void ButtonClickAction(int type)
    {
        switch (type)
        {
            case 0:
                Pause();
                break;
            case 1:
                Resume();
                break;
            case 2:
                Restart();
                break;
            case 3:
                Menu();
                break;
        }
    }

    void Pause()
    {
        if (is_dead)
            return;
        if (is_restarting)
            return;
        MainPanel.SetActive(false);
        PausePanel.SetActive(true);
        MusicController.PauseMusic();
        // This is a tiny positive timeScale, not zero, so motion practically stops while Update
        // still polls Escape.
        Time.timeScale = 0.00000001f;
        paused = true;
    }

    void Resume()
    {
        if (is_dead)
            return;
        if (is_restarting)
            return;
        Time.timeScale = 1;
        paused = false;
        MainPanel.SetActive(true);
        PausePanel.SetActive(false);
        MusicController.ResumeMusic();
    }

    void Restart()
    {
        if (is_dead)
            return;
        if  (is_restarting)
            return;
        // timeScale must be 1 before the fade, because WaitForSeconds counts scaled time and would
        // barely advance while paused.
        Time.timeScale = 1;
        is_restarting = true;
        MusicController.ResumeMusic();
        MusicController.ChooseNewClip();
        rb.gravityScale = 0;
        rb.velocity = Vector2.zero;
        GetComponent<Animator>().enabled = false;
        paused = false;
        LoadSceneWithFadeOut(SceneManager.GetActiveScene().name);
    }

    void Menu()
    {
        if (is_dead)
            return;
        if (is_restarting)
            return;
        // Unlike Restart, is_restarting stays false, so Update keeps reading input during the
        // fade.
        Time.timeScale = 1;
        MusicController.ResumeMusic();
        paused = false;
        LoadSceneWithFadeOut("Menu");
    }

    void LoadSceneWithFadeOut(string scene_name)
    {
        if (scene_name == "Level10")
            scene_name = "EndScreen";
        FadeOut.SetActive(true);
        StartCoroutine(_LoadSceneWithFadeOut(scene_name));
    }

    /// <summary>
    /// Waits one second of scaled time while FadeOut is shown, then loads the scene.
    /// </summary>
    IEnumerator _LoadSceneWithFadeOut(string scene_name)
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(scene_name);
    }
}
