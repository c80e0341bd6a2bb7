/*
 * Runs a one-shot or pooled visual effect each time the object is enabled. It applies a random
 * scale relative to the scale saved in Awake and an optional random Z rotation. It then restarts
 * every Mibenia2DSpriteAnimation in the hierarchy and optionally fades the alpha. Whichever child
 * animation or fade completes first ends the object, either through objectPool.deactiveObject or
 * SetActive(false) depending on useObjectPool.
 */
using UnityEngine;

public class Fx_Sprite : MonoBehaviour 
{
    public float m_fMaxSize;
    public float m_fMinSize;
    public bool m_isRandomRot;
    public bool useObjectPool;
    public bool useInfluenceChild;

    Vector3 m_fOriScale;
    Mibenia2DSpriteAnimation m_curKan2DSpr;
    Mibenia2DSpriteAnimation[] m_childKan2DSpr;
    bool[] m_isChildDone;

    [HeaderAttribute("Alpha")]
    public bool useAlpha;
    public AnimationCurve aniCurve;
    public float m_fLifeCycle;
    [Range(0.0f, 1.0f)]
    public float m_fAlphaFrom;
    [Range(0.0f, 1.0f)]
    public float m_fAlphaTo;


    void Awake()
    {
        // GetComponentsInChildren also includes a component on this object itself.
        m_childKan2DSpr = GetComponentsInChildren<Mibenia2DSpriteAnimation>();
        m_isChildDone = new bool[m_childKan2DSpr.Length];
        // Keeping the original scale stops repeated enables from compounding. An original of 2
        // with a factor of 0.5 to 1.5 always yields 1 to 3.
        m_fOriScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    void Start()
    {
    }

    void OnDisable()
    {
        // A tween left from this use must not end the object in its next use from the pool.
        LeanTween.cancel(gameObject);
    }

    void OnEnable()
    {
        float _fScale = Random.Range(m_fMinSize, m_fMaxSize);
        transform.localScale = new Vector3(m_fOriScale.x * _fScale, m_fOriScale.y * _fScale, m_fOriScale.z * _fScale);
        if (m_isRandomRot)
        {
            float _fRandRot = Random.Range(0.0f, 360.0f);
            transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, _fRandRot)); 
        }

        if(m_childKan2DSpr != null && m_childKan2DSpr != null)
        {
            for (int i = 0; i < m_childKan2DSpr.Length;i++)
            {
                m_isChildDone[i] = false;
                m_childKan2DSpr[i].ResetToBeginning();
                // Each child's completion callback ends the whole effect, so the first child to
                // finish ends it.
                if(useObjectPool)
                    m_childKan2DSpr[i].Play(() =>
                        {
                            gameGlobal.objectPool.deactiveObject(gameObject);
                        });
                else
                    m_childKan2DSpr[i].Play(() => { gameObject.SetActive(false); });
            }
        }
            

        if (useAlpha)
        {
            // The colour is reset to white at the start alpha on every enable, because the
            // previous fade left it at m_fAlphaTo.
            GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaFrom);
            if(useObjectPool)
                LeanTween.alpha(gameObject, m_fAlphaTo, m_fLifeCycle).setEase(aniCurve).setOnComplete(() => 
                    {
                        gameGlobal.objectPool.deactiveObject(gameObject);
                    });
            else
                LeanTween.alpha(gameObject, m_fAlphaTo, m_fLifeCycle).setEase(aniCurve).setOnComplete(() => 
                    {
                        gameObject.SetActive(false);
                    });
        }

    }


}
