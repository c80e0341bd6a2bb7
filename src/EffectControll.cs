/*
 * Registers itself as gameGlobal.effectManager in Start and hooks gameFlow events. These run a
 * countdown warning in the last seconds, white flashes on restart, shop and credit, and stop the
 * first two Ef_Sprite children of EffectParent on goToShop. CRT_ShakeCam acts as a busy flag, so
 * only one camera shake runs at a time. It is cleared only when the final return tween completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectControll : MonoBehaviour 
{
    [HeaderAttribute("ShakeCam")]
    public AnimationCurve shakeAni;
    public float standardPerShakeTime;
    public Coroutine CRT_ShakeCam;
    public Coroutine CRT_5SecWarning;
    
    
    void Start()
    {
        gameGlobal.effectManager = this;

        CRT_ShakeCam = null;

        gameFlow.laste5Sec += () =>
        {
            CRT_5SecWarning = StartCoroutine(CRT_Start5secWarning());
        };

        gameFlow.goToShop += () =>
        {
            for(int i = 0; i < 2; i++)
            {
                gameGlobal.gameRes.EffectParent.transform.GetChild(i).GetComponent<Ef_Sprite>().Stop();
            }
        };

        gameFlow.restartGame += () =>
        {
            uiReact.flashWhiteNow(gameConfig.timeDur.basic);            
        };

        gameFlow.goToShop += () =>
        {
            uiReact.flashWhiteNow(gameConfig.timeDur.basic);    
            if(CRT_5SecWarning != null)
            {
                StopCoroutine(CRT_5SecWarning);
            }
        };

        gameFlow.goToCredit += () =>
        {
            uiReact.flashWhiteNow(gameConfig.timeDur.basic);
        };
    }

    public void ShakeCam(float _fIntensity, float _fLimitTime, float _fSpeed)
    {
        if(CRT_ShakeCam == null)
            CRT_ShakeCam = StartCoroutine(CRT_StartCamShake(_fIntensity,_fLimitTime, _fSpeed));
    }

    IEnumerator CRT_Start5secWarning()
    {
        // Waits the fractional part of the timer so warnings land on whole seconds. At 3.4 s,
        // _startNum is 4 and the wait is 0.4 s. _startNum then becomes 3, and the loop runs i = 2
        // to 4, notifying 3, 2 and 1.
        int _startNum = (int)Mathf.Ceil((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).timer.m_fTime);
        float _restTime = 1 - (_startNum -(gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).timer.m_fTime);
        yield return new WaitForSeconds(_restTime);
        _startNum--;

        for (int i = 5 - _startNum; i < 5; i++)
        {
            // The countdown ends early once the main mode stops playing.
            if (!(gameGlobal.gameMod as B2_30Mod_Main).m_isPlaying)
                break;

            GameSound.inst.FiveSecWarning();
            uiReact.notify5SecWarning(5 - i);
            yield return new WaitForSeconds(1.0f);
        }
        
        CRT_5SecWarning = null;
    }
   

    IEnumerator CRT_StartCamShake(float _fIntensity, float _fLimitTime, float _fSpeed)
    {
        // The start position is captured once, and the camera is tweened back to it at the end.
        Vector3 _vOriPos = gameGlobal.gameRes.mainCam.transform.position;
        int m_iTweenMoveId = 0;
        float _fTime = 0.0f;
        while (_fTime <= _fLimitTime)
        {
            _fTime += Time.deltaTime;

            // A new random offset within _fIntensity starts only after the previous step's tween
            // has completed and reset the id to 0. Each step lasts standardPerShakeTime / _fSpeed.
            if (m_iTweenMoveId == 0)
            {
                m_iTweenMoveId = LeanTween.move(gameGlobal.gameRes.mainCam.gameObject, _vOriPos + UnityEngine.Random.insideUnitSphere * _fIntensity, standardPerShakeTime / _fSpeed).setOnComplete(() =>
                {
                    m_iTweenMoveId = 0;
                }).id;
            }
            
            // When a full step no longer fits, the current step is cancelled and the camera
            // returns over the time left. For example, a 1 s limit, 0.85 s elapsed and a 0.2 s
            // step gives a 0.15 s return.
            if (_fLimitTime - (_fTime + standardPerShakeTime / _fSpeed) < 0.0f)
            {
                if (m_iTweenMoveId != 0)
                {
                    LeanTween.cancel(m_iTweenMoveId);
                }
                    
                LeanTween.move(gameGlobal.gameRes.mainCam.gameObject, _vOriPos, _fLimitTime - _fTime).setOnComplete(() =>
                {
                    CRT_ShakeCam = null;
                });
                break;
            }
            
            yield return null;
        }
    }
}
