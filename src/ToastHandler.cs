/*
 * Sizes a toast background to the length of its text, then fades the image and text out together
 * over ToastManager's interval, and runs the callback and destroys the object when the image fade
 * completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ToastHandler : MonoBehaviour
{

    public Image image;
    public Text text;
    public void InitToast(string str, System.Action callback)
    {
        text.text = str;
        int textLength = str.Length;
        int width = 1, height = 1;

        // Ten characters per row: 25 characters give width 10 and height 3, so 600 by 250; 7
        // characters give 450 by 150.
        if(textLength > 10)
        {
            height = textLength / 10 + 1;
            width = 10;
        }
        else
        {
            width = textLength;
        }
        image.rectTransform.sizeDelta = new Vector2(50 * width + 100, 50 * height + 100);
        FadeOut(callback);
    }
    public void FadeOut( System.Action callback)
    {
        image.DOFade(0, ToastManager.GetInstance().Interval).OnComplete(delegate { callback(); Destroy(this.gameObject); });
        text.DOFade(0, ToastManager.GetInstance().Interval);
    }
    public void Move(float duration, int targetPos)
    {
        // targetPos counts toast heights, so 2 moves the toast to twice its current height on the
        // local Y axis.
        this.transform.DOLocalMoveY(targetPos * image.rectTransform.sizeDelta.y, duration);
    }
}
