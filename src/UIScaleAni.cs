/*
 * Each time the object is enabled it snaps to the start scale and, after a delay, tweens its local
 * scale to the target scale along the given curve; disabling stops a running tween.
 */
using UnityEngine;

public class UIScaleAni : MonoBehaviour
{
    TweenScale tween;

    public float m_fDuration = 0.2f;
    public float m_fStartDelay = 0.2f;
    public Vector3 m_vScaleFrom = new Vector3(0, 0, 0);
    public Vector3 m_vScaleTo = new Vector3(1, 1, 1);
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    void OnEnable()
    {
        transform.localScale = new Vector3(m_vScaleFrom.x, m_vScaleFrom.y, m_vScaleFrom.z);
        // The tween begins only after the delay, so the object sits at the start scale until then.
        AppTools.waitThenCallback(this, m_fStartDelay, Init);
    }

    void OnDisable()
    {
        if (tween != null && tween.enabled)
        {
            tween.enabled = false;
        }
    }

    private void Init()
    {
        tween = TweenScale.Begin(gameObject, m_fDuration, m_vScaleTo);
        // Duration and curve are set on the returned tween so the inspector values apply on every
        // run.
        tween.duration = m_fDuration;
        tween.animationCurve = animationCurve;
    }
}
