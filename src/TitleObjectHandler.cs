using UnityEngine;

/// <summary>
/// Holds the title-screen decorations as its children.
/// </summary>
public class TitleObjectHandler : MonoBehaviour
{
	public void showTitleObjects(bool _isShow)
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(_isShow);
	}
}
