using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroySounds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DestroyAfterDelay());
    }

    /// <summary>
    /// Removes a one-shot sound object after 1.5 s. Clips longer than that are cut off.
    /// </summary>
    private IEnumerator DestroyAfterDelay()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
