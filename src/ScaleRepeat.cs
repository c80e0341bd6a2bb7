using UnityEngine;

public class ScaleRepeat : MonoBehaviour
{
    [Header("Scale")]
    public float fUpTime = 0;
    public float fDownTime = 0;

    public float MaxScale;
    public float MinScale;

    public LeanTweenType type;

    
	// Use this for initialization
	void Start ()
    {
        // From MinScale up to MaxScale over fUpTime, back down over fDownTime, and again.
        transform.localScale = UnityEngine.Vector3.one * MinScale;
        scaleUp();
	}
	
	// Update is called once per frame
	void Update ()
    {
    }

    void scaleUp()
    {
        LeanTween.scale(gameObject, UnityEngine.Vector3.one * MaxScale, fUpTime).setEase(type).setOnComplete(scaleDown);
    }

    void scaleDown()
    {
        LeanTween.scale(gameObject, UnityEngine.Vector3.one * MinScale, fDownTime).setEase(type).setOnComplete(scaleUp);
    }
}
