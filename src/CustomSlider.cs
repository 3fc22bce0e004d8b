/*
 * Slider that also raises m_kOnPointerUp with its current value whenever a pointer is released,
 * after the base Slider has handled the release.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomSliderEvent : UnityEvent<float> { }

public class CustomSlider : Slider
{
    public CustomSliderEvent m_kOnPointerUp = new CustomSliderEvent();

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        m_kOnPointerUp.Invoke(value);
    }
}
