/*
 * Holds a font reference for the inspector; Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_EditorUtil_FontChagner : MonoBehaviour
{
	public Font newFont;


	void Start ()
	{
	
	}
}
