using UnityEngine;
using DG.Tweening;

public class ButtonScaleSelf : ButtonScale
{
    /// <summary>
    /// Makes the button scale itself and turns on the pressed effect. Because this runs in Start,
    /// it overwrites values set in the inspector.
    /// </summary>
    void Start()
    {
        tweenTarget = this.transform;
        showPressed = true;
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
