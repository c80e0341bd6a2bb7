/*
 * Counts a mode's time limit down each frame and shows it on a label, and penalties subtract from
 * the remaining time. Init sets the time before StartTimer runs. Below six seconds it raises the
 * last-five-seconds event once, and at zero it raises player death and ends the coroutine.
 */
using UnityEngine;
using System.Collections;

public class UITimer : MonoBehaviour {

    public UILabel m_Label_TimeValue;

    public float m_fTime;

    public void Init()
    {
        switch (gameGlobal.gameMod.mode)
        {
            case GameModeBase.gameMod.B2_30Mode:
                m_fTime = gameConfig.rules_30Mod.timeLimit;

                m_Label_TimeValue.text = string.Format("{0:D2}", (int)m_fTime);

                break;
            default:

                break;
        }
    }

    public void PenaltyTime()
    {
        m_fTime -= gameConfig.rules_30Mod.penaltyTime;
    }

    public void StartTimer()
    {
        StartCoroutine(CRT_StartTimer());
    }

    IEnumerator CRT_StartTimer()
    {
        bool _isActive5Sec = false;

        while (true)
        {
            m_fTime -= Time.deltaTime;

            // The flag keeps the event to a single call per run, even though the condition stays
            // true every frame after.
            if (m_fTime < 6f && !_isActive5Sec)
            {
                gameFlow.laste5Sec();
                _isActive5Sec = true;
            }

            if (m_fTime <= 0)
            {
                m_fTime = 0;
                m_Label_TimeValue.text = m_fTime.ToString();
                gameFlow.onPlayerDead();
                break;
            }
            else
            {
                // One decimal place in the last stretch; one digit below ten, since x % 10 equals
                // x only for 0 <= x < 10; otherwise two digits. So 7.4 shows 7 and 23.8 shows 23.
                if (_isActive5Sec)
                    m_Label_TimeValue.text = string.Format("{0:F1}", m_fTime);
                else if (m_fTime % 10 == m_fTime)
                    m_Label_TimeValue.text = string.Format("{0:D1}", (int)m_fTime);
                else
                    m_Label_TimeValue.text = string.Format("{0:D2}", (int)m_fTime);
            }
            yield return null;
        }
    }
}
