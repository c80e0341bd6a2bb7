/*
 * Drives the 30-second mode. On start it additively loads the background, every stage scene and
 * the shop, then moves the stage objects under a shared parent and wires up the shop UI and the
 * scrolling background. While enabled it subscribes to gameFlow events, which toggle the play
 * flag, the shared managers and stage activity on shop, credit, death and restart. After the
 * player dies and the main ball is reshot, a flag stays raised until a later touch clears it. Game
 * data and config are saved on quit, on pause and when a stage stops, and reloaded on resume.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

// 게임시작 시 모드 메인, 상점 등 나오게.
public class B2_30Mod_Main : GameModeBase
{
    [Header("---StageInfo---")]
    public int finalStage;
    public int reachStage;
    [ReadOnly] public int curStage;
    [ReadOnly] public int curChapter;
    [ReadOnly] public int loofstageCount;
    [ReadOnly] public bool curStageisBoss;
    [ReadOnly] public int startStage;
    [Header("---PlayerLeveInfo---")]
    public int ballDmgScale;
    public int subBallCount;
    public int barScale;
    public int miniGunLevel;
    [Header("---ItemLeveInfo---")]
    public int rocketLevel;

    public int machineGunLevel;
    public int lazerLevel;

    [Header("---BallInfo---")]
    public float accellMoveDcreaValue;
    public float playerColliAnglePower;
    [ReadOnly] public int SubBallCount;

    [Header("---SlotPos---")]
    public bool isChange; //슬롯머신의 변경상태.

    /// <summary>
    /// Raised first in the deadAndMainballShoot chain and cleared by CRT_deadAndMainballShootFalse
    /// once the next touch sequence ends.
    /// </summary>
    [NonSerialized] public bool m_isDeadAndMainballReShoot = false;
    [NonSerialized] public bool m_isUseRandomItem = false;
    [NonSerialized] public bool m_isPlaying;
    private bool mScoreCalculationOn; // 인게임 시 true/

    [Header("---gunDir---")]
    public float minigunDirMax = gameConfig.weapon.minigun.shotDirMax;
    public float minigunDirMin = gameConfig.weapon.minigun.shotDirMin;
    public float machinegunDirMax = gameConfig.weapon.machine.shotDirMax;
    public float machinegunDirMin = gameConfig.weapon.machine.shotDirMin;

    [Header("---act---")]
    public float timeLimit = gameConfig.rules_30Mod.timeLimit;    // stage time limit

    /// <summary>
    /// Holds the most recently queued scene load; preAllocationScenes overwrites it for each scene,
    /// so after that call it is the Shop load.
    /// </summary>
    AsyncOperation sceneLoadState = new AsyncOperation();

    /// <summary>
    /// Starts true and is set false by InitStages each time the game goes to the shop.
    /// </summary>
    [NonSerialized] public bool m_isIntroEnd = true;

    /// <summary>
    /// Runs for every scene load while this component is enabled, including each additive load
    /// queued by preAllocationScenes, so init is called once per loaded scene.
    /// </summary>
    void onSceneLoaded(Scene scene_, LoadSceneMode loadMode_)
    {
        AD_Handler_for_LANNEZO.init();
    }

    private void OnEnable()
    {
        registerGameFlowDelegator(true);
    }

    private void OnDisable()
    {
        registerGameFlowDelegator(false);
    }

    /// <summary>
    /// Called with true from OnEnable and with false from OnDisable, so the subscriptions last only
    /// as long as the component is enabled.
    /// </summary>
    private void registerGameFlowDelegator(bool _isEnable)
    {
        if (_isEnable) {
            // The FIRST and LAST order types put the flag-raising handler at the start of the
            // deadAndMainballShoot chain and the watcher start at its end.
            OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, deadAndMainballReShootOn, OrderlyDelegateType.FIRST);
            OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, StartCRTdeadAndMainballShootFalse, OrderlyDelegateType.LAST);
            gameFlow.stagePlay += playingOn;
            gameFlow.goToShop += InitStages;
            gameFlow.goToShop += managersOff;
            gameFlow.onPlayerDead += playingOff;

            SceneManager.sceneLoaded += onSceneLoaded;
            gameFlow.goToCredit += managersOn;
        }
        else {
            // Every handler is a method group, so each removal matches the one added on enable.
            OrderlyDelegate.RemoveOrderDelegate(ref gameFlow.deadAndMainballShoot, StartCRTdeadAndMainballShootFalse, OrderlyDelegateType.LAST);
            OrderlyDelegate.RemoveOrderDelegate(ref gameFlow.deadAndMainballShoot, deadAndMainballReShootOn, OrderlyDelegateType.FIRST);
            gameFlow.stagePlay -= playingOn;
            gameFlow.goToShop -= InitStages;
            gameFlow.goToShop -= managersOff;
            gameFlow.onPlayerDead -= playingOff;
            SceneManager.sceneLoaded -= onSceneLoaded;
            gameFlow.goToCredit -= managersOn;
        }
    }

    void deadAndMainballReShootOn() { m_isDeadAndMainballReShoot = true; }
    void playingOn() { m_isPlaying = true; }
    void playingOff() { m_isPlaying = false; }
    void managersOn() { ActiveManagers(true); }
    void managersOff() { ActiveManagers(false); }

    public void StartCRTdeadAndMainballShootFalse()
    {
        this.StartCoroutine(this.CRT_deadAndMainballShootFalse());
    }

    /// <summary>
    /// Polls the key manager once per frame. It stops and clears m_isDeadAndMainballReShoot when a
    /// touch begins, or when a touch ends after a move or stationary state was seen during this
    /// run.
    /// </summary>
    IEnumerator CRT_deadAndMainballShootFalse()
    {
        bool _touchMove = false;

        while (true) {
            if(!_touchMove)
            {
                if (gameGlobal.keyManager.m_TouchInfo.move || gameGlobal.keyManager.m_TouchInfo.stationary) {
                    _touchMove = true;
                }
                
            }
            
            // Groups as (_touchMove && end) || begin: a begin alone finishes the wait, while an
            // end only counts once _touchMove has been latched.
            if (_touchMove && gameGlobal.keyManager.m_TouchInfo.end || gameGlobal.keyManager.m_TouchInfo.begin) {
                m_isDeadAndMainballReShoot = false;
                break;
            }
            yield return null;

        }
        yield break;
    }

    private void OnApplicationQuit()
    {
        // The latest play time is recorded before the saves, so the written data includes it.
        gameData.userData.updatePlayTimeLatest();
        GameConfigSaveLoad.save();
        gameData.gameDataSaveLoad.save();
    }

    /// <summary>
    /// Pausing saves the same way as quitting. Resuming reloads game data and config, rechecks day
    /// info, then clears and reloads the ad player's loaded ad if the player exists.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause) {
            gameData.userData.updatePlayTimeLatest();
            GameConfigSaveLoad.save();
            gameData.gameDataSaveLoad.save();
        }
        else// active
        {
            gameData.gameDataSaveLoad.load();
            GameConfigSaveLoad.load();
            gameData.userData.checkDayInfo();
            if (AD_Player_1.inst != null) {
                AD_Player_1.inst.vamp_clearLoaded();
                AD_Player_1.inst.vamp_Load();
            }
        }
    }


    private void Awake()
    {
        gameGlobal.gameMod = this;

        gameGlobal.gameStarted = -1; // 아직시작한 적이 없음.
        modName = "30SECOND";
        this.mode = gameMod.B2_30Mode;
    }


    private void Start()
    {
        preAllocationScenes();


    }
    private void Update()
    {
    }

    /// <summary>
    /// Starts a new run from the stage checkpoint. Tweens are cancelled, the managers are
    /// reactivated before stage init and block reset, and userData.curStage is set to
    /// StageCheckPoint.
    /// </summary>
    public override void restartStage()
    {
        GameSound.inst.GameStart();
        LeanTween.cancelAll(true);
        gameData.userData.playingCounting();
        ActiveManagers(true);
        gameGlobal.stageManager.init();
        gameGlobal.blockManager.ResetBlockInfo();
        gameData.userData.curStage = gameGlobal.stageManager.StageCheckPoint;
        // preStagePlay fires only when the checkpoint transition returned here completes.
        gameGlobal.stageManager.GotoStageCheckPoint2()
            .setonComplete(gameFlow.preStagePlay);

        FirebaseUtil.inst.analytics_ReportGameStart();
    }

    /// <summary>
    /// endReason_ is not checked: every end saves config and data, then raises goToShop, which runs
    /// InitStages and managersOff.
    /// </summary>
    public override void stopStage(GameEndReason endReason_)
    {
        GameConfigSaveLoad.save();
        gameData.gameDataSaveLoad.save();

        gameFlow.goToShop();
    }

    void resetScore()
    {
        uiReact.updateInGameScore();
    }

    /// <summary>
    /// Refreshes the score display only while mScoreCalculationOn is true; otherwise it returns
    /// without touching the UI.
    /// </summary>
    void incScore(int addScore_)
    {
        if(this.mScoreCalculationOn == false) {
            return;
        }
        
        uiReact.updateInGameScore();
    }


    /// <summary>
    /// Reports load progress as finished operations divided by max_. Each frame it removes at most
    /// one finished entry, so the list is never changed while its loop continues. When the Shop
    /// load finishes, it logs timings, forces progress to 1 and clears the shared list.
    /// </summary>
    IEnumerator CRT_watchSceneLoadingStatus(int max_)
    {
        int _loaded_cnt = 0;
        while (true) {
            for (int i = 0; i < gameGlobal.allSceneLoadState.Count; i++) {
                AsyncOperation item = gameGlobal.allSceneLoadState[i];
                if (item.isDone) {
                    ++_loaded_cnt;
                    // Example: with max_ = 5 and two operations found done, progress is 2 / 5 =
                    // 0.4.
                    gameGlobal.totalLoadingProgress = (float)_loaded_cnt / (float)max_;
                    gameGlobal.allSceneLoadState.RemoveAt(i);
                    break;
                }
            }

            yield return null;

            // Checked after the frame yield, so the loop exits once the Shop load completes even
            // if some entries were never counted; progress is then set to 1 directly.
            if (gameGlobal.sceneLoadState.isDone) {
                gameData.instPlayData.loading_FinalPhaseDoneTime = DateTime.Now.Ticks;
                StringBuilder _strbld = new StringBuilder();
                _strbld.AppendLine("** Scene Loading Time **");

                long _firstT = gameData.instPlayData.loading_StartedTime;
                long _finalT = gameData.instPlayData.loading_MainSceneStarted;
                long _firstPhaseT = gameData.instPlayData.loading_FirstPhaseDoneTime;
                long _finalPhaseT = gameData.instPlayData.loading_FinalPhaseDoneTime;

                // Three spans are computed from tick stamps: all is final phase minus load start,
                // main scene is first phase minus load start, and stage scenes is final phase
                // minus first phase.
                double _msec = TimeSpan.FromTicks(_finalPhaseT - _firstT).TotalMilliseconds;
                _strbld.AppendFormat(" All: {0}ms, ({1})ms\n::  ({2}, {3})\n",
                    dbgex.double2str(_msec), dbgex.double2str(_msec * 0.001),
                    dbgex.float2str(_finalPhaseT), dbgex.float2str(_firstT));

                _msec = TimeSpan.FromTicks(_firstPhaseT - _firstT).TotalMilliseconds;
                _strbld.AppendFormat(" MainScene : {0}ms, ({1})ms\n::  ({2}, {3})\n",
                    dbgex.double2str(_msec), dbgex.double2str(_msec * 0.001),
                    dbgex.float2str(_firstPhaseT), dbgex.float2str(_firstT));

                _msec = TimeSpan.FromTicks(_finalPhaseT - _firstPhaseT).TotalMilliseconds;
                _strbld.AppendFormat(" StageScene : {0}ms, ({1})ms\n::  ({2}, {3})\n",
                    dbgex.double2str(_msec), dbgex.double2str(_msec * 0.001),
                    dbgex.float2str(_finalPhaseT), dbgex.float2str(_firstPhaseT));

                uiReact.applog(_strbld.ToString());

                gameGlobal.totalLoadingProgress = 1f;
                break;
            }
        }

        gameGlobal.allSceneLoadState = null;
        gameGlobal.totalLoadingProgress = 1f;

        yield break;
    }

    /// <summary>
    /// Queues every additive load without waiting: background first, then stage_1 through
    /// stage_FinalStage, then Shop. The watcher coroutine starts before the stage loads are added
    /// and sees them as they join the shared list. When the Shop load reports done, the stage, shop
    /// and background setup runs in that order.
    /// </summary>
    protected override void preAllocationScenes()
    {
        gameData.instPlayData.loading_MainSceneStarted = DateTime.Now.Ticks;
        gameGlobal.totalLoadingProgress = 0;

        // Example: FinalStage = 10 gives 12 expected loads, ten stages plus background and shop.
        int _maxItemCnt = gameConfig.stage.FinalStage + 2; // stages, backgnd, shop
        gameGlobal.allSceneLoadState = new List<AsyncOperation>();
        int _loading_cnt = 0;

        // preload backgnd scene
        this.sceneLoadState = SceneManager.LoadSceneAsync("BkgndScroller", LoadSceneMode.Additive);
        gameGlobal.allSceneLoadState.Add(this.sceneLoadState);
        ++_loading_cnt;

        this.StartCoroutine(this.CRT_watchSceneLoadingStatus(_maxItemCnt));
        for (int i = 1; i <= (gameConfig.stage.FinalStage); i++) {
            this.sceneLoadState = SceneManager.LoadSceneAsync("stage_" + i, LoadSceneMode.Additive);

            // Only stage loads that returned an operation are tracked and recorded in stageScenes.
            if (sceneLoadState != null) {
                gameGlobal.allSceneLoadState.Add(this.sceneLoadState);
                ++_loading_cnt;
                gameGlobal.stageScenes.Add(SceneManager.GetSceneByName("stage_" + i));
            }

        }

        this.sceneLoadState = SceneManager.LoadSceneAsync("Shop", LoadSceneMode.Additive);
        gameGlobal.allSceneLoadState.Add(this.sceneLoadState);
        ++_loading_cnt;
        // Both the watcher's exit and the completion callback below wait on this Shop operation.
        gameGlobal.sceneLoadState = this.sceneLoadState;
        AppTools.conditionSatisfactionThenCallback(
            this, () => this.sceneLoadState.isDone,
            () => {
                afterLoadStageScene();
                afterLoadShopScene();
                afterLoadBackGroundScene();
                GameSound.inst.GameStart();
            });
    }

    /// <summary>
    /// Moves each stage scene's root objects, deactivated, under ScenesParent before unloading that
    /// scene, so reparenting into another hierarchy keeps them alive after the unload. LinkStages
    /// runs after all stages have been moved.
    /// </summary>
    void afterLoadStageScene()
    {
        foreach (var scene in gameGlobal.stageScenes) {
            GameObject[] _roots = scene.GetRootGameObjects();
            foreach (var obj in _roots) {
                obj.transform.SetParent(gameGlobal.gameRes.ScenesParent);
                obj.SetActive(false);
            }

            SceneManager.UnloadSceneAsync(scene);
        }

        gameGlobal.stageManager.LinkStages();
    }

    void afterLoadShopScene()
    {
        var _scene = SceneManager.GetSceneByName("Shop");
        var _roots2 = _scene.GetRootGameObjects();
        // Every root is hidden and assigned to shopUi in turn, so with several roots the last one
        // is kept.
        foreach (var obj in _roots2) {
            obj.SetActive(false);
            ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopUi = obj;
        }

        // The UI_Shop component is cached on gameUI only when both the child and the component are
        // found; otherwise shopScript keeps its earlier value.
        var _objTr2 = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopUi.transform.Find("UI_Shop");
        if (_objTr2) {
            var _script = _objTr2.GetComponent<UI_Shop>();
            if (_script) {
                ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript = _script;
            }
        }


    }

    void afterLoadBackGroundScene()
    {
        var _scene = SceneManager.GetSceneByName("BkgndScroller");
        var _roots = _scene.GetRootGameObjects();
        foreach (var obj in _roots) {
            // If several roots carry a StarBkgndScroller, the last one found is kept.
            if (obj.GetComponent<StarBkgndScroller>() != null) {
                gameGlobal.backGround = obj.GetComponent<StarBkgndScroller>();
            }
        }

        gameGlobal.backGround.scrollingTime = gameConfig.stage.StageSwitchTime;

        if (gameGlobal.backGround.gameObject.activeSelf != true) {
            gameGlobal.backGround.gameObject.SetActive(true);
        }


        // Subscribed once after loading, so every later nextStage starts a background scroll.
        gameFlow.nextStage += () => {
            gameGlobal.backGround.scrollingStart(false, true);
        };
    }

    /// <summary>
    /// Runs on goToShop. It plays the game-over sound, resets m_isIntroEnd and deactivates stages
    /// by 1-based index, from 1 up to the GDicStages count.
    /// </summary>
    void InitStages()
    {
        GameSound.inst.GameOver();
        this.m_isIntroEnd = false;

        for (int i = 1; i <= gameGlobal.stageManager.GDicStages.Count; i++) {
            gameGlobal.stageManager.SetStageActive(i, false);
        }
    }

    /// <summary>
    /// Toggles the four shared managers together; goToShop turns them off, while goToCredit and
    /// restartStage turn them on.
    /// </summary>
    void ActiveManagers(bool _isActive)
    {
        gameGlobal.blockManager.gameObject.SetActive(_isActive);
        gameGlobal.ballManager.gameObject.SetActive(_isActive);
        gameGlobal.stageManager.gameObject.SetActive(_isActive);
        gameGlobal.weaponManager.gameObject.SetActive(_isActive);
    }
}
