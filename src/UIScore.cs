/*
 * Shows a score label. The shop event resets the shown value to zero, and the score-renewal event
 * writes the formatted coin count in one game mode.
 */
using UnityEngine;
using System.Collections;

public class UIScore : MonoBehaviour {

    public UILabel m_Label_ScoreValue;

    private ulong value;
    private ulong goalValue;

    private Coroutine CRTScore;

    void Awake()
    {
        uiReact.goToShop += () => {
            StopCoroutine(CRT_RiseScore());
            CRTScore = null;
            value = 0;
            m_Label_ScoreValue.text = value.ToString();
        };
        uiReact.renewalScore += renewalScore;
    }

    IEnumerator CRT_RiseScore()
    {
        // Counts up by one every 0.05 seconds until the goal is reached, so a gap of 100 takes
        // about five seconds.
        while (value < goalValue)
        {
            value += 1;
            m_Label_ScoreValue.text = value.ToString();
            yield return new WaitForSeconds(0.05f);
        }
        m_Label_ScoreValue.text = value.ToString();
        CRTScore = null;
    }

    public void renewalScore()
    {
        switch (gameGlobal.gameMod.mode)
        {
            case GameModeBase.gameMod.B2_30Mode:
                // Only B2_30Mode writes the label; other modes leave it unchanged.
                m_Label_ScoreValue.text = B2_CoinNotation.ConvetNotationChange(gameData.coinDt.getCoin.ToString("F0"));

                break;
            default:

                break;
        }
    }

}
