/*
 * Flags one probe point of a box as buried. Any trigger collider staying in it sets suffocated,
 * and any collider leaving it clears the flag. Objects tagged Moveable, Star, Ladder, PlayerFeet,
 * Jumpad, Player or Hint are ignored. The flag is public so that a box controller can poll several
 * of these points each frame.
 */
using UnityEngine;

public class BoxDeathPoint : MonoBehaviour
{
    [HideInInspector]
    public bool suffocated = false;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Moveable") == false &&
            collision.gameObject.CompareTag("Star") == false &&
            collision.gameObject.CompareTag("Ladder") == false &&
            collision.gameObject.CompareTag("PlayerFeet") == false &&
            collision.gameObject.CompareTag("Jumpad") == false &&
            collision.gameObject.CompareTag("Player") == false &&
            collision.gameObject.CompareTag("Hint") == false)
        {
            suffocated = true;
        }
    }

    /// <summary>
    /// Exit uses the same exclusion list, so only objects that could set the flag can clear it.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Moveable") == false &&
            collision.gameObject.CompareTag("Star") == false &&
            collision.gameObject.CompareTag("Ladder") == false &&
            collision.gameObject.CompareTag("PlayerFeet") == false &&
            collision.gameObject.CompareTag("Jumpad") == false &&
            collision.gameObject.CompareTag("Player") == false &&
            collision.gameObject.CompareTag("Hint") == false)
        {
            suffocated = false;
        }
    }
}
