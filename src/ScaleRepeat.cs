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
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Picks a new random scale every frame; the tween fields above are not read here.
        transform.localScale = UnityEngine.Vector3.one * UnityEngine.Random.Range(0.8f, 1.4f);
    }
}
