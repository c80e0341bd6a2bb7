/*
 * Each time the object is enabled, re-runs OnLocalize on every assigned UILocalize.
 */
using UnityEngine;

public class UI_Tutorial : MonoBehaviour 
{
    public UILocalize[] UILocals;
    
    public UIAlphaAni alphaAni;

    void OnEnable()
    {
        for (int i = 0; i < UILocals.Length; i++)
        {
            UILocals[i].OnLocalize();
        }

    }

    void OnDisable()
    {

    }
}
