using UnityEngine;

/// <summary>
/// Holds sprites assigned in the inspector; nothing in this class reads the array.
/// </summary>
public class UI_SpriteStore : MonoBehaviour
{
    public Sprite[] m_Sprites;

    // Use this for initialization
    void Start()
    {

    }

}
