/*
 * Flags suffocation while any trigger overlap persists from an object outside the excluded tags,
 * and clears it when such an overlap ends. PlayerController kills the player only when every point
 * is flagged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDeathPoint : MonoBehaviour
{
    [HideInInspector] public bool suffocated;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!collision.gameObject.CompareTag("Player") && !collision.gameObject.CompareTag("Star") && !collision.gameObject.CompareTag("Ladder") && !collision.gameObject.CompareTag("PlayerFeet") && !collision.gameObject.CompareTag("Jumpad") && !collision.gameObject.CompareTag("Hint"))
        {
            suffocated = true;
        }
    }
    /// <summary>
    /// Leaving one of two overlapping solids clears the flag until the next Stay sets it again.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.gameObject.CompareTag("Player") && !collision.gameObject.CompareTag("Star") && !collision.gameObject.CompareTag("Ladder") && !collision.gameObject.CompareTag("PlayerFeet") && !collision.gameObject.CompareTag("Jumpad") && !collision.gameObject.CompareTag("Hint"))
        {
            suffocated = false;
        }
    }


}
