/*
 * Restarts a Mibenia2DSpriteAnimation with a chosen frame rate and looping, and can fade the
 * SpriteRenderer alpha over m_fLifeTime with LeanTween. Stop pauses and hides the sprite, and Play
 * does not re-enable the renderer.
 */
using UnityEngine;

public class Ef_Sprite : MonoBehaviour 
{
    [HeaderAttribute("Alpha")]
    public bool useAlpha;
    public AnimationCurve aniCurve;
    public float m_fLifeTime;
    [Range(0.0f, 1.0f)]
    public float m_fAlphaFrom;
    [Range(0.0f, 1.0f)]
    public float m_fAlphaTo;


    void Start()
    {
    }

    public void Play(bool _isLoof, int _frame = 30)
    {
        gameObject.GetComponent<Mibenia2DSpriteAnimation>().Gframerate = _frame;
        if(_isLoof)
            gameObject.GetComponent<Mibenia2DSpriteAnimation>().loop = true;
        else
            gameObject.GetComponent<Mibenia2DSpriteAnimation>().loop = false;

        // Resetting first makes every Play start from the first frame.
        gameObject.GetComponent<Mibenia2DSpriteAnimation>().ResetToBeginning();

        gameObject.GetComponent<Mibenia2DSpriteAnimation>().Play(null);

        if (useAlpha)
        {
            // The colour becomes white at the start alpha, dropping any previous tint.
            GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaFrom);
            LeanTween.alpha(gameObject, m_fAlphaTo, m_fLifeTime).setEase(aniCurve);
        }
    }

    public void Stop()
    {
        gameObject.GetComponent<Mibenia2DSpriteAnimation>().Pause();
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }
}
