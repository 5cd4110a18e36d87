/*
 * Sets the EventSystem's pixel drag threshold from a physical length. When no EventSystem is
 * assigned, it falls back to one on the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PhysicalDragThreshold : MonoBehaviour
{
    [SerializeField]
    private EventSystem eventSystem;
    [SerializeField]
    private float dragThresholdCM = 0.5f;
    private const float inchToCm = 2.54f;

    private void Start()
    {
        if (eventSystem == null)
        {
            eventSystem = GetComponent<EventSystem>();
        }

        SetDragThreshold();
    }

    private void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            // This converts centimetres to pixels: 0.5 cm at 440 dpi gives 0.5 × 440 / 2.54 ≈
            // 86.6, truncated to 86.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }
}
