/*
 * At Start, sets the label on m_ChallengeMission's child "text" to a fixed string.
 */
using UnityEngine;

public class UI_StartMenu : MonoBehaviour 
{
	public GameObject m_ChallengeMission;
	// Use this for initialization
	void Start () 
	{
		m_ChallengeMission.transform.Find("text").GetComponent<UILabel>().text = "도전과제 - 자연파괴자: 첫 챕터 클리어";
	}

}
