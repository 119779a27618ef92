using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Pressed effect: while the pointer is down, tweenTarget is a little smaller.
/// </summary>
public class ButtonScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Transform tweenTarget;
    public bool showPressed;

    protected const float mPressedScale = 0.9f;
    protected const float mDuration = 0.1f;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (showPressed)
        {
            tweenTarget.DOScale(mPressedScale, mDuration);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (showPressed)
        {
            tweenTarget.DOScale(1f, mDuration);
        }
    }
}
