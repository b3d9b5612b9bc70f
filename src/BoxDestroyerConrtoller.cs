/*
 * Breaks a box once nearly all of its probe points report being buried. Update counts the flagged
 * BoxDeathPoint entries each frame. When at most one point is still clear, it spawns break
 * particles and a break sound with a slightly varied pitch, then destroys the box.
 */
using UnityEngine;

public class BoxDestroyerConrtoller : MonoBehaviour
{
    [SerializeField]
    private GameObject BoxDestroyParticles;

    [SerializeField]
    private GameObject BoxBreakSound;
    private float sound_volume;

    [SerializeField]
    private BoxDeathPoint[] DeathPoints;

    private void Start()
    {
        sound_volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
    }


    private void Update()
    {
        int suffocated_points = 0;
        for (int i = 0; i < DeathPoints.Length; i++)
        {
            if(DeathPoints[i].suffocated == true)
            {
                suffocated_points += 1;
            }
        }
        // With four points, three flagged is enough (3 >= 3). With an empty array the threshold is
        // -1, so the box breaks on its first Update.
        if(suffocated_points >= (DeathPoints.Length - 1))
        {
            Destroy();
        }
    }

    public void Destroy()
    {
        Instantiate(BoxDestroyParticles, transform.position, Quaternion.identity);
        AudioSource sound_instance = Instantiate(BoxBreakSound).GetComponent<AudioSource>();
        sound_instance.pitch = Random.Range(0.98f, 1.02f);
        sound_instance.volume = sound_volume;
        Destroy(gameObject);
    }
}
