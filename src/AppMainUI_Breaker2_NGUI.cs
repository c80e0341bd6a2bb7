/*
 * NGUI screen controller that registers itself as gameGlobal.gameUI and switches between the
 * title, stage, shop and credit panels on gameFlow and uiReact events. OnEnable subscribes every
 * handler and OnDisable removes each one with matching arguments, so the set of subscriptions
 * returns to how it was before. Shop entries update the counters that decide the rect ad shown on
 * the first entry. Quick help pauses the game through Time.timeScale, and hide_QuickHelp resumes
 * it.
 */
using UnityEngine;

public class AppMainUI_Breaker2_NGUI : GameUIBase
{
    [Header("TitleMenu")]
    public GameObject startMenu;
    public UIButton btnGameStart;

    [Header("By situation UI")]
    public GameObject startUi;
    public GameObject stageUi;
    public GameObject shopUi;
    public GameObject creditUi;
    public UI_Shop shopScript;

    [Header("UIStage")]
    public UITimer timer;
    public GameObject go_Tutorial;

    [Header("getScore")]
    public UIScore score;

    [Header("Center Menu")]
    public GameObject centerMenu;
    public NGUI_MenuWidgetSelector menuWidgetSelector;

    [Header("Result View")]
    public NGUI_PopupMessage resultViewMsgBox;

    [Header("QuickHelp")]
    public UIPanel quickHelpPanel;
    public UIButton btnQuickHelp_BackToTitle;
    public UIButton btnQuickHelp_Close;

    [Header("GameHUD")]
    public Camera uiCamera;
    public UIWidget gameHUDWidget;

    public Last5SecNotify_NGUI last5SecNotify;

    [Header("FxPanel")]
    public UIPanel panelFx;

    [Header("Font")]
    public UIFont defaultFont;

    public UIFont font_kr;
    public UIFont font_jp;
    public UIFont font_other;

    // The handlers below are kept so OnDisable removes the same delegates that OnEnable added.
    System.Action onFlowStagePlay, onFlowEatItem, onPreStagePlay, onTutorialStagePlay, onFlowGoToShop;

    /// <summary>
    /// The child timer and inventory are looked up again in OnDisable. Method-group delegates
    /// compare equal by target and method, so removal works as long as the same child components
    /// are found.
    /// </summary>
    void OnEnable()
    {
        gameGlobal.gameUI = this;

        gameFlow.restartGame += onRestartGame;
        gameFlow.stopGame += onStopGame;
        gameFlow.activeTitleScreen += onActiveTitleScreen;
        uiReact.flashWhiteNow += showWhiteFlash;
        uiReact.doFadeInOut += doFadeInOut;
        uiReact.updateInGameNumberScore += updateInGameNumberScore;
        uiReact.updateInGameScore += updateInGameScore;
        uiReact.showResultView += onResultView;

        uiReact.showHelpNow += show_QuickHelp;

        uiReact.stagePlay += stageUi.GetComponentInChildren<UITimer>().StartTimer;
        uiReact.eatItem += stageUi.GetComponentInChildren<UIInvenTory>().UpdateSlot;
        uiReact.eatItem += stageUi.GetComponentInChildren<UIInvenTory>().UpdateSpecialSlot;
        gameFlow.restartGame += stageUi.GetComponentInChildren<UITimer>().Init;
        gameFlow.restartGame += score.renewalScore;

        // OnDisable removes this with the same method and number, so the add and the remove match.
        OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, stageUi.GetComponentInChildren<UITimer>().PenaltyTime, 3);

        // The assignment stores the lambda in its field and subscribes it in one expression,
        // giving OnDisable the same instance to remove.
        gameFlow.stagePlay += onFlowStagePlay = () => {
            uiReact.stagePlay();
        };
        gameFlow.eatItem += onFlowEatItem = () => {
            uiReact.eatItem();
        };
        // The tutorial appears only when PlayingCount is exactly 1.
        gameFlow.preStagePlay += onPreStagePlay = () =>
        {
            if(gameData.userData.PlayingCount == 1)
            {
                go_Tutorial.SetActive(true);
            }
        };
        // When the stage starts with the tutorial visible, it fades out over timeDur.basic and is
        // deactivated when the tween ends.
        gameFlow.stagePlay += onTutorialStagePlay = () =>
        {
            if (go_Tutorial.activeSelf)
            {
                go_Tutorial.GetComponent<UI_Tutorial>().alphaAni.InversTweening(gameConfig.timeDur.basic, new EventDelegate(() =>
                {
                    go_Tutorial.SetActive(false);
                }));
            }
        };
        // Multicast delegates run in the order they were added, so onShop switches the panels
        // before this lambda forwards the event to uiReact.goToShop.
        gameFlow.goToShop += onShop;
        gameFlow.goToShop += onFlowGoToShop = () =>
        {
            uiReact.goToShop();
        };
        gameFlow.goToCredit += onClick_Credit;

    }

    void OnDisable()
    {
        gameFlow.restartGame -= onRestartGame;
        gameFlow.stopGame -= onStopGame;
        gameFlow.activeTitleScreen -= onActiveTitleScreen;
        uiReact.flashWhiteNow -= showWhiteFlash;
        uiReact.doFadeInOut -= doFadeInOut;
        uiReact.updateInGameNumberScore -= updateInGameNumberScore;
        uiReact.updateInGameScore -= updateInGameScore;
        uiReact.showResultView -= onResultView;

        uiReact.showHelpNow -= show_QuickHelp;

        uiReact.stagePlay -= stageUi.GetComponentInChildren<UITimer>().StartTimer;
        uiReact.eatItem -= stageUi.GetComponentInChildren<UIInvenTory>().UpdateSlot;
        uiReact.eatItem -= stageUi.GetComponentInChildren<UIInvenTory>().UpdateSpecialSlot;
        gameFlow.restartGame -= stageUi.GetComponentInChildren<UITimer>().Init;
        gameFlow.restartGame -= score.renewalScore;

        OrderlyDelegate.RemoveOrderDelegate(ref gameFlow.deadAndMainballShoot, stageUi.GetComponentInChildren<UITimer>().PenaltyTime, 3);

        gameFlow.stagePlay -= onFlowStagePlay;
        gameFlow.eatItem -= onFlowEatItem;
        gameFlow.preStagePlay -= onPreStagePlay;
        gameFlow.stagePlay -= onTutorialStagePlay;
        
        gameFlow.goToShop -= onShop;
        gameFlow.goToShop -= onFlowGoToShop;
        gameFlow.goToCredit -= onClick_Credit;
    
    }

    void Start()
    {
        FirebaseUtil.init();
        gameGlobal.gameCenter.login();
    }

    /// <summary>
    /// Labels that use defaultFont are redirected to the font chosen through its replacement.
    /// </summary>
    public void ChangeFontKorean()
    {
        defaultFont.replacement = font_kr;
    }
    public void ChangeFontJapan()
    {
        defaultFont.replacement = font_jp;
    }
    public void ChangeFontOthers()
    {
        defaultFont.replacement = font_other;
    }
    private void onShop()
    {
        stageUi.SetActive(false);
        shopUi.SetActive(true);
        creditUi.SetActive(false);
        GameSound.inst.playMusic_Menu(true);

        // shopEnterCount is 0 only before the first shop entry since launch.
        if (gameConfig.shopEnterCount == 0) //only for cold start
        {
            // With adCase_1_MaxCycle 2, launches 2, 4 and 6 show the rect ad; if no
            // showAD_RectType handler is set, nothing is shown.
            bool tshowAD = ( (gameData.userData.appStartCount % gameConfig.opt.adCase_1_MaxCycle == 0) ) ? true : false;
            if( uiReact.showAD_RectType != null ) {
                
                if (tshowAD) {
                    uiReact.showAD_RectType(true);
                }
            }
        }
        // Both counters rise on every entry, including when no ad was shown.
        gameConfig.opt.shopEnterTotalCount++;
        gameConfig.shopEnterCount++;
    }

    public void onClick_Credit()
    {
        shopUi.SetActive(false);
        creditUi.SetActive(true);
    }

    /// <summary>
    /// Until loading progress reaches 1 the tap is ignored; after that, a first play goes straight
    /// into a game and other players go to the shop.
    /// </summary>
    public void onClick_passTitle()
    {
        if (gameGlobal.totalLoadingProgress >= 1) // 이미 실행시 로딩바가 100% 이상일 경우가 있어서 
        {
            if (gameData.userData.isFirstPlay())
            {
                gameFlow.activeTitleScreen(false);
                onClick_startGame(); //firstLoading
            }
            else
            {
                gameFlow.activeTitleScreen(false);
                gameFlow.goToShop();
            }
            uiReact.applog("gameData.userData.PlayingCount later : " + gameData.userData.PlayingCount);
        }
    }


    /// <summary>
    /// Raising restartGame reaches onRestartGame, the timer's Init and the score reset through the
    /// subscriptions made in OnEnable.
    /// </summary>
    public override void onClick_startGame()
    {
        gameFlow.restartGame();
    }

    public override void onRestartGame()
    {
        gameFlow.activeTitleScreen(false);
        stageUi.SetActive(true);
        shopUi.SetActive(false);
        GameSound.inst.stopMusic();
    }

    public override void onStopGame(GameEndReason ger)
    {

    }

    private void onActiveTitleScreen(bool bActive)
    {
        if (btnGameStart != null)
        {
            btnGameStart.gameObject.SetActive(bActive);
        }
        startMenu.SetActive(bActive);
        centerMenu.SetActive(bActive);
       
        if (bActive)
        {
        }
    }

    #region InGame Widget

    public void updateInGameNumberScore(int scoreValue_)
    {
    }

    void updateInGameScore()
    {
    }


    #endregion

    #region Result View Widget

    /// <summary>
    /// Progress is saved before the message box opens; closing the box starts a new game.
    /// </summary>
    public void onResultView(bool bx_)
    {
        GameDataSaveLoad.save();

        resultViewMsgBox.showMsgBox( "...", "...", onClosed_ResultView );
    }

    void onClosed_ResultView()
    {
        onClick_startGame();
    }

    #endregion

    #region QuickHelp

    /// <summary>
    /// Sets Time.timeScale to 0 to freeze the game; hide_QuickHelp sets it back to 1.
    /// </summary>
    public void show_QuickHelp()
    {
        if (gameGlobal.gameState == GameState.MissionStarted)
        {
        }

        quickHelpPanel.gameObject.SetActive(true);

        Time.timeScale = 0;//for sleeptime mode.
    }


    public void show_QuickHelp(bool bShow_, int option_)
    {
        if (bShow_)
        {
            // Option values other than 0, 1 and 2 leave both buttons as they were. This overload
            // does not change Time.timeScale, although hiding through it still sets the scale to
            // 1.
            switch (option_)
            {
                case 0://when 'next wave' is requested.
                    btnQuickHelp_BackToTitle.gameObject.SetActive(false);
                    btnQuickHelp_Close.gameObject.SetActive(false);
                    break;

                case 1:
                    btnQuickHelp_BackToTitle.gameObject.SetActive(true);
                    btnQuickHelp_Close.gameObject.SetActive(true);
                    break;

                case 2:
                    btnQuickHelp_BackToTitle.gameObject.SetActive(false);
                    btnQuickHelp_Close.gameObject.SetActive(true);
                    break;
            }

            quickHelpPanel.gameObject.SetActive(true);
        }
        else
        {
            hide_QuickHelp();
        }
    }

    public void hide_QuickHelp()
    {
        quickHelpPanel.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    #endregion

}
