/*
 * Flags ground under the feet trigger: a staying collider not tagged Player, Star, Ladder or Hint
 * sets is_grounded_out, and leaving one clears it.
 */
using UnityEngine;

public class FeetColliderIndicator : MonoBehaviour
{
    [HideInInspector] public bool is_grounded_out;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!collision.gameObject.CompareTag("Player") && !collision.gameObject.CompareTag("Star") && !collision.gameObject.CompareTag("Ladder") && !collision.gameObject.CompareTag("Hint"))
        {
            is_grounded_out = true;
        }
    }
    /// <summary>
    /// Leaving one of two contacts clears the flag until the other's next stay sets it again.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.gameObject.CompareTag("Player") && !collision.gameObject.CompareTag("Star") && !collision.gameObject.CompareTag("Ladder") && !collision.gameObject.CompareTag("Hint"))
        {
            is_grounded_out = false;
        }
    }
}
