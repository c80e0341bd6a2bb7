/*
 * Animates a widget's width and height. On enable it sets the start size and, after a delay,
 * tweens to the target size, with its own curve for each dimension. InversTweening tweens back to
 * the start size after a delay given by the caller.
 */
using UnityEngine;

public class UIWidgetSizeAni : MonoBehaviour
{
    public int m_iWidthFrom;
    public int m_iWidthTo;

    public int m_iHeightFrom;
    public int m_iHeightTo;

    public float m_fDuration = 0.2f;
    public float m_fStartDelay = 0.2f;

    public AnimationCurve width_animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    public AnimationCurve height_animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    void OnEnable()
    {
        Tweening();
    }

    public void Tweening()
    {
        // The start size is written only when a UIWidget is present on this object.
        if (transform.GetComponent<UIWidget>())
        {
            transform.GetComponent<UIWidget>().width = m_iWidthFrom;
            transform.GetComponent<UIWidget>().height = m_iHeightFrom;
        }
        // The delay counts from this call, so the widget holds the start size until the tweens
        // begin.
        AppTools.waitThenCallback(this, m_fStartDelay, Init);
    }

    public void InversTweening(float _startDelay)
    {
        AppTools.waitThenCallback(this, _startDelay, () =>
        {
            // The reverse uses the same duration and curves, only aimed at the From values.
            TweenWidth tw = TweenWidth.Begin(transform.GetComponent<UIWidget>(), m_fDuration, m_iWidthFrom);
            tw.animationCurve = width_animationCurve;
            TweenHeight th = TweenHeight.Begin(transform.GetComponent<UIWidget>(), m_fDuration, m_iHeightFrom);
            th.animationCurve = height_animationCurve;
        });
    }

    private void Init()
    {
        TweenWidth tw = TweenWidth.Begin(transform.GetComponent<UIWidget>(), m_fDuration, m_iWidthTo);
        tw.animationCurve = width_animationCurve;
        TweenHeight th = TweenHeight.Begin(transform.GetComponent<UIWidget>(), m_fDuration, m_iHeightTo);
        th.animationCurve = height_animationCurve;
    }
}
