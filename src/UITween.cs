/*
 * Holds a constructor and a TweenScale method, both with empty bodies.
 */
using UnityEngine;
using DG.Tweening;

public class UITween
{
    public UITween()
    {

    }

    public void TweenScale()
    {
    }
}
