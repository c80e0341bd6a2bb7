using UnityEngine;

public class AppMain_Breaker2 : AppMain
{
    public enum backGroundType{
        SHOP,
        END
    }
    [Header("TitleObjectHandler")]
    public TitleObjectHandler titleObjectHandler;

    [Header("Position")]
    public Transform cameraReset;

    [Header("Prefabs")]
    public GameObject[] m_BackGrounds;
    public GameObject[] m_Planets;
    public GameObject[] m_Blocks;

    void OnEnable()
    {
        gameGlobal.main = this;

        registerGameFlowDelegator(true);
    }

    void OnDisable()
    {
        registerGameFlowDelegator(false);
    }

    protected override void registerGameFlowDelegator(bool registerOn)
    {
        base.registerGameFlowDelegator(registerOn);//it will first run following base. gameFlowRootScope.trigger...

        if (registerOn)
        {
            gameFlow.activeTitleScreen += showTitleScreen;
            gameFlow.restartGame += onRestartGame;
            gameFlow.stopGame += onStopGame;
            gameFlow.restartGame += hideBackGround;
            gameFlow.goToCredit += hideBackGround;
            uiReact.goToShop += showBackGround;
        }
        else
        {
            gameFlow.activeTitleScreen -= showTitleScreen;
            gameFlow.restartGame -= onRestartGame;
            gameFlow.stopGame -= onStopGame;
            gameFlow.restartGame -= hideBackGround;
            gameFlow.goToCredit -= hideBackGround;
            uiReact.goToShop -= showBackGround;
        }
    }

    void hideBackGround() { m_BackGrounds[0].SetActive(false); }
    void showBackGround() { m_BackGrounds[0].SetActive(true); }

    public override void initOnAwake()
    {
        base.initOnAwake();
    }

    public override void initOnStart()
    {
        base.initOnStart();
    }

    public override void firstRunOfApplication()
    {
        gameMode = gameGlobal.gameMod;
    }

    public override void finishedFirstRunOfApplication()
    {
#if !UNITY_EDITOR
        dbgex.checkRunningDevice();
#endif
        if (gameData.userData.language == gameData.UserData.GameLanguage.End)
        {
            AppTools.conditionSatisfactionThenCallback(gameGlobal.main, () =>
            {
                if (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }, () =>
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Korean:
                        Localization.language = "Korean";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontKorean();
                        gameData.userData.language = gameData.UserData.GameLanguage.Korean;
                        break;
                    case SystemLanguage.Japanese:
                        Localization.language = "Japanese";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontJapan();
                        gameData.userData.language = gameData.UserData.GameLanguage.Japanese;
                        break;
                    case SystemLanguage.Chinese:
                        Localization.language = "Chinese";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontOthers();
                        gameData.userData.language = gameData.UserData.GameLanguage.Chinese;
                        break;
                    default:
                        Localization.language = "English";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontKorean();
                        gameData.userData.language = gameData.UserData.GameLanguage.English;
                        break;
                }
            });
        }
        else
        {
            AppTools.conditionSatisfactionThenCallback(gameGlobal.main, () =>
            {
                if (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }, () =>
            {
                switch (gameData.userData.language)
                {
                    case gameData.UserData.GameLanguage.Korean:
                        Localization.language = "Korean";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontKorean();
                        break;
                    case gameData.UserData.GameLanguage.Japanese:
                        Localization.language = "Japanese";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontJapan();
                        break;
                    case gameData.UserData.GameLanguage.English:
                        Localization.language = "English";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontKorean();
                        break;
                    case gameData.UserData.GameLanguage.Chinese:
                        Localization.language = "Chinese";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontOthers();
                        break;
                    case gameData.UserData.GameLanguage.Taiwan:
                        Localization.language = "Taiwan";
                        (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontOthers();
                        break;
                }
            });
        }
    }

    public override void onRestartGame()
    {
        Time.timeScale = 1;
        gameGlobal.gameState = GameState.MissionStarted;

        if (gameMode == null)
        {
            return;
        }

        if (!gameMode.gameObject.activeSelf)
        {
            gameMode.gameObject.SetActive(true);//for sleepTimeMode, gameObject is deactivated even 'on' is not called.
        }
        gameMode.restartStage();

    }

    public void onPlayStage()
    {
        gameGlobal.gameState = GameState.MissionStarted;
    }

    private void showTitleScreen(bool bActive)
    {
        if (bActive)
        {
            gameGlobal.gameState = GameState.TitleScreen;
            if (titleObjectHandler.gameObject.activeSelf)
            {
                titleObjectHandler.showTitleObjects(true);
            }
        }
        else
        {
            if (titleObjectHandler.gameObject.activeSelf)
            {
                titleObjectHandler.showTitleObjects(false);
            }
        }

    }

    void onStopGame(GameEndReason stopType)
    {
        gameGlobal.gameStarted = 0;
        gameGlobal.gameState = GameState.None;

        gameMode.gameEndReason = stopType;
        gameMode.stopStage(gameMode.gameEndReason);

        if(FirebaseUtil.inst) {
            FirebaseUtil.inst.analytics_ReportGameEnd();
        }
    }
}
