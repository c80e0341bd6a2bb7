using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the on-screen log list.
/// </summary>
public class UGUI_AppLog : MonoBehaviour
{
	public Text msgLabel;

	public void addMessage(string _msg)
	{
		msgLabel.text = _msg;
	}
}
