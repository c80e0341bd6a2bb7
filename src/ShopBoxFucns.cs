/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ShopBoxFucns : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
