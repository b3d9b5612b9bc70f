/*
 * Calls ScalerController.Destroy on every direct child, freezing each at its current size.
 */
using UnityEngine;

public class ScalerDestroyer : MonoBehaviour
{
    public void DestroyScalers()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.GetComponent<ScalerController>().Destroy();
        }
    }
}
