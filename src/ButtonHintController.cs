/*
 * Shows the hint object only while the pointer is over this UI element, and hides it at start and
 * on disable so it cannot stay visible.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonHintController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private GameObject Hint;

    private void Start()
    {
        Hint.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Hint.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Hint.SetActive(false);
    }

    private void OnDisable()
    {
        Hint.SetActive(false);
    }
}
