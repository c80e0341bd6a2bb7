using UnityEngine;

/// <summary>
/// 게임 플레이시에 Item 사용하기 위해 Button으로 On Off 활성화 하는 정책을 담당한다.//
/// 각종 Item들도 이 객체를 통한다.//
/// 결국... 수식의 경우의 수에 대한 것들을 모아서 처리하겠다는 의도이며//
/// Data 와 수식 함수의 분리를 통하여//
/// 오류에 대한 수정 및 정비 편의성 증대//
/// </summary>
public class ItemUsingState
{
	public bool whip_On = false;
	public bool continue_On = false;

	/// <summary>
	/// Clears both item toggles back to off.
	/// </summary>
	public void resetAll()
	{
		whip_On = false;
		continue_On = false;
	}
}
