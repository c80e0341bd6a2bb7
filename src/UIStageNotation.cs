/*
 * Shows a "Stage_" banner that fades out after a while and then hides itself. The shown number is
 * the current stage plus the best loop count times the final stage: stage 3 with loop count 2 and
 * final stage 30 shows Stage_63. The banner appears on stage play and, once the intro has ended,
 * on each next stage; the shop event hides it.
 */
using UnityEngine;

public class UIStageNotation : MonoBehaviour {

    public float stageTime;
    public UILabel stageNotation;

    UIAlphaAni alphaAni;

    /// <summary>
    /// Shared finish callback that deactivates the banner once the reverse alpha tween ends.
    /// </summary>
    EventDelegate event_EndAlphaTween;

    void Awake()
    {
        alphaAni = GetComponent<UIAlphaAni>();

        event_EndAlphaTween = new EventDelegate(() => {
            gameObject.SetActive(false);
        });

        gameObject.SetActive(false);

        gameFlow.stagePlay += () =>
        {
            stageNotation.text = "Stage_" + (gameData.userData.curStage + gameData.userData.BestLoofCount * gameConfig.stage.FinalStage);
            gameObject.SetActive(true);
            alphaAni.InversTweening(alphaAni.m_fFirst_StartDelay + stageTime, event_EndAlphaTween);
        };
        uiReact.goToShop += () =>
        {
            if (alphaAni.GTween != null) alphaAni.GTween.enabled = false;
            gameObject.SetActive(false);
        };
        gameFlow.nextStage += () =>
        {
            if ((gameGlobal.gameMod as B2_30Mod_Main).m_isIntroEnd)
            {
                stageNotation.text = "Stage_" + (gameData.userData.curStage + gameData.userData.BestLoofCount * gameConfig.stage.FinalStage);
                // If a fade is still running, it is stopped and the alpha animation restarts, with
                // the fade-out chained to its end instead of started after the first delay.
                if (alphaAni.GTween != null && alphaAni.GTween.enabled)
                {
                    alphaAni.GTween.enabled = false;
                    alphaAni.Init().SetOnFinished(new EventDelegate.Callback(() =>
                    {
                        alphaAni.InversTweening(stageTime, event_EndAlphaTween);
                    }));
                }
                else
                {
                    gameObject.SetActive(true);
                    alphaAni.InversTweening(alphaAni.m_fFirst_StartDelay + stageTime, event_EndAlphaTween);
                }
            }
        };
    }

	void Start () {
	
	}
}
