/*
 * Moves the main camera after the player. While the player is alive, CameraMoveUpdate moves x and
 * y separately toward the player, clamped to the level borders, with a dead zone the camera does
 * not chase into and a speed that grows with distance and player velocity. Once the player has
 * been nearly still for 0.9 s, the dead zone drops to zero so the camera centres on the player.
 * When is_dead is set, the camera instead zooms in and homes on the player within borders widened
 * by 7 on x and 4 on y.
 */
using UnityEngine;

public class CameraMovementController : MonoBehaviour
{
    [HideInInspector]
    public bool is_dead = false;
    private GameObject CachedCameraGO;
    private Camera CachedCamera;

    [HideInInspector]
    public GameObject Player;

    [SerializeField]
    private float camera_movement_speed = 4f;

    private float camera_movement_diff_x = 1.25f;
    private float camera_movement_diff_y = 0.9f;

    [SerializeField]
    private float negative_x_border;

    [SerializeField]
    private float positive_x_border;

    [SerializeField]
    private float negative_y_border;

    [SerializeField]
    private float positive_y_border;

    private float player_idle_timer = 0f;

    private Rigidbody2D PlayerRB;

    // Start is called before the first frame update
    void Start()
    {
        CachedCamera = Camera.main;
        CachedCameraGO = CachedCamera.gameObject;
        Player = GameObject.FindGameObjectWithTag("Player");
        PlayerRB = Player.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (is_dead == true)
        {
            // Zoom-in: 1/size grows by deltaTime, so size 5 with a 0.02 s frame gives 1/(0.2+0.02)
            // ≈ 4.55. The size never goes below 1.
            CachedCamera.orthographicSize = Mathf.Max(1f, 1f / (1f / CachedCamera.orthographicSize + Time.deltaTime));
            Vector3 new_camera_pos = new Vector3(Mathf.Clamp(Player.transform.position.x, negative_x_border - 7f, positive_x_border + 7f),
                                                    Mathf.Clamp(Player.transform.position.y, negative_y_border - 4f, positive_y_border + 4f), -10);
            float dist = Vector3.Distance(CachedCameraGO.transform.position, new_camera_pos);
            // The step length is proportional to the remaining distance, so the camera closes a
            // fixed share of the gap per frame and slows as it arrives.
            CachedCameraGO.transform.position = Vector3.MoveTowards(CachedCameraGO.transform.position,
                                                                        new_camera_pos, Time.deltaTime * camera_movement_speed * 2.5f * dist);
        }
        else
        {
            if (Mathf.Abs(PlayerRB.velocity.x) + Mathf.Abs(PlayerRB.velocity.y) < 0.1f)
            {
                // Idle time accumulates only while the player is still and is reset by any
                // movement, so centring starts only after 0.9 s without motion.
                if (player_idle_timer > 0.9f)
                {
                    CameraMoveUpdate(0f, 0f);
                }
                else
                {
                    player_idle_timer += Time.deltaTime;
                    CameraMoveUpdate(camera_movement_diff_x, camera_movement_diff_y);
                }
            }
            else
            {
                CameraMoveUpdate(camera_movement_diff_x, camera_movement_diff_y);
                player_idle_timer = 0f;
            }
        }
    }

    private void CameraMoveUpdate(float diff_x, float diff_y)
    {
        // The velocity factor is about 0.93 at rest and about 1.36 at 10 units/s.
        float pow_x = Mathf.Pow(Mathf.Abs(PlayerRB.velocity.x) + 0.5f, 0.1f);
        // The clamp range is widened by diff_x because the camera stops diff_x short of its
        // target. A player far to the right targets positive_x_border + diff_x, and the camera
        // settles at positive_x_border itself.
        Vector3 new_camera_pos_x = new Vector3(Mathf.Clamp(Player.transform.position.x, negative_x_border - diff_x, positive_x_border + diff_x),
                                                CachedCameraGO.transform.position.y, CachedCameraGO.transform.position.z);
        float dist = Vector3.Distance(CachedCameraGO.transform.position, new_camera_pos_x);

        // Nothing moves inside the dead zone. Beyond it, speed grows with the square root of the
        // excess: dist 3.25 with diff 1.25 gives √2 ≈ 1.41 × camera_movement_speed × pow_x.
        CachedCameraGO.transform.position = Vector3.MoveTowards(CachedCameraGO.transform.position, new_camera_pos_x,
                                                                Time.deltaTime * Mathf.Sqrt(Mathf.Max(dist - diff_x, 0f)) * camera_movement_speed * pow_x);


        float pow_y = Mathf.Pow(Mathf.Abs(PlayerRB.velocity.y) + 0.75f, 0.4f);
        // This reads the camera position after the horizontal step and keeps x fixed, so dist_y is
        // purely vertical. The 1.5 exponent makes vertical catch-up steeper than horizontal.
        Vector3 new_camera_pos_y = new Vector3(CachedCameraGO.transform.position.x,
                                                Mathf.Clamp(Player.transform.position.y, negative_y_border - diff_y, positive_y_border + diff_y),
                                                CachedCameraGO.transform.position.z);
        float dist_y = Vector3.Distance(CachedCameraGO.transform.position, new_camera_pos_y);
        CachedCameraGO.transform.position = Vector3.MoveTowards(CachedCameraGO.transform.position, new_camera_pos_y,
                                                                Time.deltaTime * Mathf.Pow(Mathf.Max(dist_y - diff_y, 0f), 1.5f) * camera_movement_speed * pow_y);
    }
}
