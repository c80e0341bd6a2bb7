/*
 * Runs the shop screen shown between runs, using NGUI. At Start it builds list boxes from prefabs
 * into four tabbed lists (item, upgrade, paid shop, inventory) and binds each box's buttons to a
 * purchase or level-up handler followed by a label-renewal handler. Purchases take coins, held as
 * numeric strings, or diamonds from the global gameData. Handlers then raise uiReact events so
 * every subscribed label and unlock check refreshes. Showing the shop plays two widget intros in
 * sequence; when the second finishes, gameFlow.shopIntroSeqFinish applies the current tab, enables
 * chapter navigation and positions the planet gallery. LateUpdate re-checks daily data every five
 * minutes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UI_Shop : MonoBehaviour
{
    /// <summary>
    /// Value order matches the indexes into m_BtnList and m_ListBoxs, and END is the count that
    /// onClickListButton loops to, so a new tab needs a value before END and entries in both
    /// arrays.
    /// </summary>
    enum ListType { ITEM, UPGRADE, SHOP , INVEN ,END };
    /// <summary>
    /// Selected tab. The ChangeListBoxsTypeTo* methods only write it; the lists switch when
    /// onClickListButton runs.
    /// </summary>
    ListType m_CurListType = ListType.ITEM;

    [Header("Tutorial")]
    public GameObject go_Tutorial2;

    [Header("Buttons")]
    public GameObject m_BtnReStart;
    public GameObject m_BtnNextChap;
    public GameObject m_BtnPrevChap;
    public GameObject m_BTNWebClose;
    public UIButton m_BTNSetting;

    [Header("SelectInfoButtons")]
    public WidgetFlareActive_NGUI m_SIB_WidgetActivator;
    /// <summary>
    /// Tab buttons indexed by ListType. Each needs a UIButton and a UI_SpriteStore with at least
    /// two sprites: index 0 is used when the tab is unselected and index 1 when it is selected.
    /// </summary>
    public GameObject[] m_BtnList;

    [Header("ListBox")]
    public WidgetFlareActive_NGUI m_IW_WidgetActivator;
    /// <summary>
    /// One list root per ListType. CreateListBox needs a child path Scroll/UIGrid under each root,
    /// and getScrollView needs a UIScrollView on Scroll.
    /// </summary>
    public GameObject[] m_ListBoxs;

    [Header("ListBoxTempletPrefabs")]
    public GameObject m_NorListBoxTemplet;
    public GameObject m_SpecialBoxTemplet1;
    public GameObject m_SpecialBoxTemplet2;
    public GameObject m_AdverBoxTemplet;
    public GameObject m_InvenBoxTemplet;
    public GameObject m_ShopBoxTemplet;

    [Header("ChallengeMission")]
    public GameObject m_ChallengeMission;
    
    [Header("Planets")]
    public PlanetGalleryView_NGUI planetGallery;
    
    [Header("CoinInfo")]
    public UILabel m_LabalCoinInfo;

    [Header("DiaInfo")]
    public UILabel m_LabalDiaInfo;


    /// <summary>
    /// Item-tab boxes assigned in CreateItemList during Start, so the getters return null before
    /// Start has run.
    /// </summary>
    ShopListBoxTemplet itemRocketBox;
    ShopListBoxTemplet itemMachineBox;
    ShopListBoxTemplet itemLazerBox;

    /// <summary>
    /// Inventory boxes. Start creates them before the item list because CreateItemList copies these
    /// references into event parameters when it builds them.
    /// </summary>
    ShopListBoxTemplet invenRandomItemBox;
    ShopListBoxTemplet invenCanonItemBox;

    /// <summary>
    /// Assigned from SetInfoListBox in CreateShop. It stays null if CreateShop returns early
    /// because no popup manager exists.
    /// </summary>
    ShopListBoxTemplet shopFreeDiaChargeBox;

    /// <summary>
    /// Interval is given in milliseconds: 1000 * 60 * 5 = 300000. LateUpdate polls it to decide
    /// when to call checkDayInfo again.
    /// </summary>
    TimeOutCheck timeCheck_forDayChecker = new TimeOutCheck(1000f * 60f * 5f);  //Renewal checkTime 5min

    public ShopListBoxTemplet GItemRocketBox { get { return itemRocketBox; } }
    public ShopListBoxTemplet GItemMachineBox { get { return itemMachineBox; } }
    public ShopListBoxTemplet GItemLazerBox { get { return itemLazerBox; } }

    public ShopListBoxTemplet InvenRandomItemBox { get { return invenRandomItemBox; } }
    public ShopListBoxTemplet InvenCanonItemBox { get { return invenCanonItemBox; } }

    public ShopListBoxTemplet ShopFreeDiaChargeBox { get { return shopFreeDiaChargeBox; } }

    /// <summary>
    /// Raised in Awake the first time patch101 is unset. The shopIntroSeqFinish handler consumes it
    /// once: it shows go_Tutorial2 and clears the flag.
    /// </summary>
    bool isChapterTuto = false;
    public bool IsChapterTuto { get { return isChapterTuto; } set { isChapterTuto = value; } }

    /// <summary>
    /// Showing loads the planet gallery on demand and starts the staged intro. Hiding deactivates
    /// both widget activators and the three chapter buttons but leaves the planet gallery and the
    /// list boxes as they are.
    /// </summary>
    public void showShopUI(bool showNow_)
    {
        if (showNow_)
        {
            if( ! planetGallery.IsPlanetLoaded )
            {
                planetGallery.manualInit();
            }
            StartCoroutine(CRT_ShowShopUI());
        }
        else
        {
            m_SIB_WidgetActivator.gameObject.SetActive(false);
            m_IW_WidgetActivator.gameObject.SetActive(false);
            m_BtnReStart.SetActive(false);
            m_BtnNextChap.SetActive(false);
            m_BtnPrevChap.SetActive(false);
        }
    }

    /// <summary>
    /// The select-info widgets intro first. After gameConfig.timeDur.shortTime the list widgets
    /// intro, and only the end of that second intro fires gameFlow.shopIntroSeqFinish, which
    /// enables the chapter buttons.
    /// </summary>
    System.Collections.IEnumerator CRT_ShowShopUI()
    {
        m_SIB_WidgetActivator.gameObject.SetActive(true);
        // Resetting to the first status before playing lets the intro replay from the start each
        // time the shop opens.
        m_SIB_WidgetActivator.makeIt_FirstStatus();
        m_SIB_WidgetActivator.playIntrolSeq(null);

        yield return new WaitForSeconds(gameConfig.timeDur.shortTime);

        m_IW_WidgetActivator.gameObject.SetActive(true);
        m_IW_WidgetActivator.makeIt_FirstStatus();
        m_IW_WidgetActivator.playIntrolSeq(() => {
            gameFlow.shopIntroSeqFinish();
        });
    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Hides the shop so the next showShopUI(true) replays both intros from the first status.
    /// </summary>
    void OnDisable()
    {
        // 상점을 닫으면 화면에서 사라짐
        showShopUI(false);
    }

    /// <summary>
    /// Called once from Awake, and nothing here unsubscribes. uiReact.goToShop is routed into
    /// renewalShopInfo, so opening the shop refreshes the coin and diamond labels along with every
    /// other renewalShopInfo subscriber, including the unlock checks added in CreateItemList.
    /// </summary>
    void registerGameFlowDelegator()
    {
        gameFlow.goToShop += AdditionHoldingCoin;

        uiReact.goToShop += () => { uiReact.renewalShopInfo(); };
        uiReact.renewalShopInfo += HoldingCoinDataRenewal;
        uiReact.renewalShopInfo += HoldingDiaDataRenewal;

        // Both warnings play the same sound and differ only in the popup message key passed to
        // SetPopUpPurchaseFail.
        uiReact.coinWarning += () => {
            GameSound.inst.MoneyWarning();
            gameGlobal.popupManager.SetPopUpPurchaseFail("PurchaseFailCoin");
        };
        uiReact.diaWarning += () => {
            GameSound.inst.MoneyWarning();
            gameGlobal.popupManager.SetPopUpPurchaseFail("PurchaseFailDia");
        };

        // Subscription order matters here: the diamond label is refreshed before the data is
        // saved. FreeChargeDia raises this same event, so free diamonds are saved the same way.
        gameFlow.inAppPurchasedComplete += HoldingDiaDataRenewal;
        gameFlow.inAppPurchasedComplete += gameData.gameDataSaveLoad.save;

        // Runs when the second intro finishes. onClickListButton re-applies m_CurListType, and the
        // chapter buttons appear only now, so they cannot be pressed during the intro.
        gameFlow.shopIntroSeqFinish += () => {
            onClickListButton(); //Reset

            m_BtnReStart.SetActive(true);
            m_BtnNextChap.SetActive(true);
            m_BtnPrevChap.SetActive(true);
                
            if(isChapterTuto) {
                go_Tutorial2.SetActive(true);
                isChapterTuto= false;
            }

            // The gallery is activated every time, but it is only re-centred on the reached stage
            // when its planets are already loaded.
            planetGallery.gameObject.SetActive(true);
            if ( planetGallery.IsPlanetLoaded )
            {
                planetGallery.resetToReachedPlanet(gameData.userData.reachStage);
            }
        };
    }

    /// <summary>
    /// Subscribed to gameFlow.goToShop. It opens the shop, then adds the run's coins and present
    /// score to holdingCoin using string arithmetic. Each value is first rounded by "F0"; for
    /// example, holding "1000", getCoin 250.4 and score 30 give "1000" + "250" + "30" = "1280".
    /// Both sources are then zeroed, so a repeated call adds nothing.
    /// </summary>
    void AdditionHoldingCoin()
    {
        showShopUI(true);

        gameData.coinDt.holdingCoin = B2_CoinNotation.PlusNumString(B2_CoinNotation.PlusNumString(gameData.coinDt.holdingCoin, gameData.coinDt.getCoin.ToString("F0")), gameData.coinDt.GetPressentScore.ToString("F0"));
        gameData.coinDt.getCoin = 0;
        gameData.coinDt.GetPressentScore = 0;
    }

    /// <summary>
    /// Adds the delegate to onClick rather than replacing it, so registering twice runs it twice.
    /// Objects without a UIButton are skipped silently.
    /// </summary>
    public void RegisterButtonEvent(GameObject _gameobj, EventDelegate _event)
    {
        if (_gameobj.GetComponent<UIButton>())
            _gameobj.GetComponent<UIButton>().onClick.Add(_event);
    }

    /// <summary>
    /// Builds the handlers for the previous-chapter, next-chapter and restart buttons and for the
    /// tutorial background. Each chapter handler ends by scrolling the gallery to StageCheckPoint +
    /// 4 after the stage manager has recomputed the checkpoint, so the scroll always follows the
    /// recalculation.
    /// </summary>
    void RegisterChangeStartStage()
    {   
        EventDelegate LeftArrow = new EventDelegate(() => {
            int centerPlanetStage = planetGallery.getCurrentCenterPlanetStage();

            // Subtracts the completed loops (BestLoofCount * FinalStage) from reachStage, giving
            // the reached stage within the current loop.
            int SujungedReachStage = gameData.userData.reachStage - (gameData.userData.BestLoofCount * gameConfig.stage.FinalStage);

            // A stage that is already an exact multiple stays as it is. For example, 20 stays 20.
            int StageBossUnitCount = gameConfig.stage.StageBossUnit - 1 - (SujungedReachStage - 1) % gameConfig.stage.StageBossUnit;

            // Rounds the in-loop reached stage up to the next multiple of StageBossUnit. For
            // example, with a unit of 5 and stage 12: 5 - 1 - (11 % 5) = 3, so the result is 15.
            SujungedReachStage += StageBossUnitCount;

            // A centre stage of 0 is ignored, so the button does nothing.
            if (centerPlanetStage != 0)
            {
                planetGallery.stop();

                // When the centred planet is within the rounded reach, only the checkpoint is
                // recalculated. Past chapter 1, a centre stage where (stage - StageBossUnit) is a
                // multiple of ChapterUnit uses the previous chapter's checkpoint.
                if (centerPlanetStage <= SujungedReachStage)
                {
                    if (gameData.userData.curChapter > 1)
                    {
                        if ((centerPlanetStage - gameConfig.stage.StageBossUnit) % gameConfig.stage.ChapterUnit == 0)
                        {
                            gameGlobal.stageManager.CalulateCheckPoint(gameData.userData.curChapter -1); // 중앙행성 체크포인트 계산
                        }
                        else
                        {
                            gameGlobal.stageManager.CalulateCheckPoint(gameData.userData.curChapter);
                        }
                    }
                    else
                    {
                        gameGlobal.stageManager.CalulateCheckPoint(gameData.userData.curChapter);
                    }
                }
                else
                {
                    // A centred planet beyond the rounded reach is clamped: the chapter is renewed
                    // from the rounded reached stage first, then its checkpoint is computed.
                    gameGlobal.stageManager.RenewalChapterCheck(SujungedReachStage); // 진행 시킴
                    gameGlobal.stageManager.CalulateCheckPoint(gameData.userData.curChapter);
                }

                planetGallery.scrollToPlanet(gameGlobal.stageManager.StageCheckPoint + 4);

            }
        });

        EventDelegate RightArrow = new EventDelegate(() => {

            // Counts chapters reached in the current loop. With CheckPointUnit 10, reachStage 25
            // and no loops: (24 / 10) + 1 = 3.
            int SujungedReachActualStage = ((gameData.userData.reachStage - 1) / gameConfig.stage.CheckPointUnit) + 1 - (gameData.userData.BestLoofCount * gameConfig.stage.ChapterCount);

            int SujungedReachStage = gameData.userData.reachStage - (gameData.userData.BestLoofCount * gameConfig.stage.FinalStage);

            int StageBossUnitCount = gameConfig.stage.StageBossUnit - SujungedReachStage % gameConfig.stage.StageBossUnit;

            SujungedReachStage += StageBossUnitCount;

            // Moves forward one chapter only while the current chapter is below the reached
            // chapter; at or beyond it the button does nothing.
            if (gameData.userData.curChapter < SujungedReachActualStage)
            {
                planetGallery.stop();

                gameGlobal.stageManager.CalulateCheckPoint(gameData.userData.curChapter + 1);

                // 스테이지 설정 후 스크롤 옮김
                planetGallery.scrollToPlanet(gameGlobal.stageManager.StageCheckPoint + 4);
            }
        });

        EventDelegate reStart = new EventDelegate(() => {
            // Returns when the gallery has neither a centred planet nor a planet being dragged.
            if ((planetGallery.GetCenterPC == null && planetGallery.GetDragMovingPC == null))
                return;
            

            int centerPlanetStage = planetGallery.getCurrentCenterPlanetStage();

            if (centerPlanetStage != 0)
            {
                int SujungedReachStage = gameData.userData.reachStage - (gameData.userData.BestLoofCount * gameConfig.stage.FinalStage);

                int StageBossUnitCount = gameConfig.stage.StageBossUnit - 1 - (SujungedReachStage - 1) % gameConfig.stage.StageBossUnit;

                SujungedReachStage += StageBossUnitCount;

                planetGallery.stop();

                // The chapter is taken from the centred stage, clamped to the rounded reached
                // stage, so restarting cannot start beyond the player's progress.
                if (centerPlanetStage <= SujungedReachStage)
                {
                    gameGlobal.stageManager.RenewalChapterCheck(centerPlanetStage);
                }
                else
                {
                    gameGlobal.stageManager.RenewalChapterCheck(SujungedReachStage);
                }

                gameGlobal.stageManager.CalulateCheckPoint(gameData.userData.curChapter); // 중앙행성 체크포인트 계산

                planetGallery.scrollToPlanet(gameGlobal.stageManager.StageCheckPoint + 4);
            }
        });

        // Fades the tutorial out with the reverse alpha tween over gameConfig.timeDur.basic and
        // deactivates it when the tween ends. An inactive tutorial is left alone.
        EventDelegate hide_Tutorial2 = new EventDelegate(() => {
            //잠시 튜토 2 제거
            if(go_Tutorial2.activeSelf)
            {
                    go_Tutorial2.GetComponent<UI_Tutorial>().alphaAni.InversTweening(gameConfig.timeDur.basic, new EventDelegate(() => {
                    go_Tutorial2.SetActive(false);
                }));
            }
        });

        RegisterButtonEvent(m_BtnPrevChap, LeftArrow);
        RegisterButtonEvent(m_BtnNextChap, RightArrow);
        RegisterButtonEvent(m_BtnReStart, reStart);
        // go_Tutorial2 must have a child named BTN_bkg; the click handler is attached there.
        RegisterButtonEvent(go_Tutorial2.transform.Find("BTN_bkg").gameObject, hide_Tutorial2);
    }

    /// <summary>
    /// Runs before Start, so the gameFlow and uiReact subscriptions exist before the lists are
    /// built. Setting patch101 here means the chapter tutorial is requested only while that flag is
    /// still false.
    /// </summary>
    void Awake()
    {
        m_CurListType = ListType.ITEM;
        
        if ( ! gameData.patchApplydt.patch101 )
        {
            isChapterTuto = true;
            gameData.patchApplydt.patch101 = true;
        }

        registerGameFlowDelegator();
    }
    
    /// <summary>
    /// Order matters: CreateInvenList must run before CreateItemList, because the item list copies
    /// the inventory box references into its parameters at creation time and would copy null
    /// otherwise. RegisterChangeStartStage needs go_Tutorial2 and the chapter buttons assigned.
    /// </summary>
    void Start()
    {
        CreateInvenList();

        CreateItemList();
        CreateUpgradeList();
        CreateShop();

        RegisterChangeStartStage();

        // While the gallery is dragged, the chapter is renewed from whichever non-zero stage is
        // centred, so the checkpoint follows the drag.
        planetGallery.onCallDragMove = () =>
        {
            var stage = planetGallery.getCurrentCenterPlanetStage();

            if (stage != 0)
            {
                gameGlobal.stageManager.RenewalChapterCheck(stage);
            }
        };
    }

    /// <summary>
    /// holdingCoin is a numeric string; ConvetNotationChange formats it for display. The update is
    /// skipped when no label is assigned.
    /// </summary>
    public void HoldingCoinDataRenewal()
    {
        if (m_LabalCoinInfo != null)
            m_LabalCoinInfo.text = B2_CoinNotation.ConvetNotationChange(gameData.coinDt.holdingCoin);
    }

    /// <summary>
    /// Shows the sum of free and charged diamonds as one number.
    /// </summary>
    public void HoldingDiaDataRenewal()
    {
        if (m_LabalDiaInfo != null)
            m_LabalDiaInfo.text = (gameData.diaDt.freeDia + gameData.diaDt.chargeDia).ToString();
    }

    /// <summary>
    /// Expects a child named Scroll carrying a UIScrollView.
    /// </summary>
    UIScrollView getScrollView(GameObject obj_)
    {
        return obj_.transform.Find("Scroll").GetComponent<UIScrollView>();
    }

    /// <summary>
    /// Does nothing if the alpha already equals the target. Otherwise it either tweens over
    /// gameConfig.timeDur.shortTime or sets the alpha at once. The object must carry a UIWidget.
    /// </summary>
    void makeWidgetAlphaTo(GameObject obj_, float new_v, bool useTween_)
    {
        UIWidget widget = obj_.GetComponent<UIWidget>();
        if (widget.alpha != new_v)
        {
            if (useTween_ == true)
            {
                TweenAlpha.Begin(obj_, gameConfig.timeDur.shortTime, new_v);
            }
            else
            {
                widget.alpha = new_v;
            }
        }
    }

    /// <summary>
    /// Applies m_CurListType. The selected list is activated and faded to full alpha; every other
    /// list is set to alpha 0 immediately and deactivated, so the next time it is selected it fades
    /// in from zero. The tab button sprites are swapped to match, and renewalShopInfo runs at the
    /// end so visible labels are current.
    /// </summary>
    public void onClickListButton()
    {
        // 사운드 검사
        if (GameSound.inst)
        {
            GameSound.inst.ButtonClick();
        }

        for (int i = 0; i < (int)ListType.END; ++i)
        {
            if (i == (int)m_CurListType)
            {
                m_ListBoxs[i].SetActive(true);
                makeWidgetAlphaTo(m_ListBoxs[i], 1.0f, true);
                // A C# for loop shares one variable across iterations, so the index is copied
                // here; otherwise the delayed callback would see the final loop value.
                int _iTemp = i;
                // The scroll view position is updated 0.15 seconds later, after the list has been
                // activated and its fade has started.
                AppTools.waitThenCallback(this, 0.15f, () =>
                {
                    getScrollView(m_ListBoxs[_iTemp]).UpdatePosition();
                });

                m_BtnList[i].GetComponent<UIButton>().normalSprite = m_BtnList[i].GetComponent<UI_SpriteStore>().m_Sprites[1].name;
            }
            else
            {
                makeWidgetAlphaTo(m_ListBoxs[i], 0.0f, false);
                m_ListBoxs[i].SetActive(false);
                m_BtnList[i].GetComponent<UIButton>().normalSprite = m_BtnList[i].GetComponent<UI_SpriteStore>().m_Sprites[0].name;
            }
        }
        uiReact.renewalShopInfo();
    }
    /// <summary>
    /// These only record the tab; the switch happens when onClickListButton runs.
    /// </summary>
    public void ChangeListBoxsTypeToItem() { m_CurListType = ListType.ITEM; }
    public void ChangeListBoxsTypeToUpgrade() { m_CurListType = ListType.UPGRADE; }
    public void ChangeListBoxsTypeToShop() { m_CurListType = ListType.SHOP; }
    public void ChangeListBoxsTypeToInventory() { m_CurListType = ListType.INVEN; }

    #region Upgrade_List

    /// <summary>
    /// Adds four NORMAL boxes to the upgrade list, in the order: ball damage, sub-ball count, bar,
    /// mini-gun. Each button runs a level-up delegate and then a renewal delegate that receives its
    /// own box as the parameter. The handlers are bound by method-name strings, so renaming any of
    /// the named methods requires changing the string as well.
    /// </summary>
    void CreateUpgradeList()
    {
        ShopListBoxTemplet ballDmgBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[(int)ListType.UPGRADE]);

        EventDelegate.Parameter[] param_ballBox = {
        AppTools.NGUI_Button.makeParam(ballDmgBox, typeof(ShopListBoxTemplet)),};

        // basicBallDmgLevelUp takes no arguments, so this delegate is built without parameters;
        // only the renewal delegate is given the box.
        EventDelegate _onLevelUp = AppTools.NGUI_Button.makeEventDele(this, "basicBallDmgLevelUp");
        EventDelegate _boxRenewal = AppTools.NGUI_Button.makeEventDele(this, "ballDmgListBoxRenewal", param_ballBox);

        SetInfoListBox(ballDmgBox, "item_icon_01", "Ball_name", "coin_01_2", string.Empty, "icon_01", string.Empty, new EventDelegate[] { _onLevelUp, _boxRenewal },
            null, "icon_04", string.Empty);

        //=============================================================================================================================

        ShopListBoxTemplet ballCountBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[(int)ListType.UPGRADE]);

        EventDelegate.Parameter[] param_ballCountBox = {
        AppTools.NGUI_Button.makeParam(ballCountBox, typeof(ShopListBoxTemplet)),};

        _onLevelUp = AppTools.NGUI_Button.makeEventDele(this, "basicBallCountLevelUp");
        _boxRenewal = AppTools.NGUI_Button.makeEventDele(this, "ballCountListBoxRenewal", param_ballCountBox);

        SetInfoListBox(ballCountBox, "item_icon_02", "SubBall_name", "coin_01_2", string.Empty, "icon_05", string.Empty, new EventDelegate[] { _onLevelUp, _boxRenewal }
            );


        //=============================================================================================================================

        ShopListBoxTemplet barBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[(int)ListType.UPGRADE]);

        EventDelegate.Parameter[] param_barBox = {
        AppTools.NGUI_Button.makeParam(barBox, typeof(ShopListBoxTemplet)),};

        _onLevelUp = AppTools.NGUI_Button.makeEventDele(this, "basicBarLevelUp");
        _boxRenewal = AppTools.NGUI_Button.makeEventDele(this, "barListBoxRenewal", param_barBox);

        SetInfoListBox(barBox, "item_icon_03", "PlayerBar_name", "coin_01_2", string.Empty, "icon_04", string.Empty, new EventDelegate[] { _onLevelUp, _boxRenewal }
            );


        //=============================================================================================================================

        ShopListBoxTemplet miniGunBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[(int)ListType.UPGRADE]);

        EventDelegate.Parameter[] param_miniGun = {
        AppTools.NGUI_Button.makeParam(miniGunBox, typeof(ShopListBoxTemplet)),};

        _onLevelUp = AppTools.NGUI_Button.makeEventDele(this, "basicMinigunLevelUp");
        _boxRenewal = AppTools.NGUI_Button.makeEventDele(this, "miniGunListBoxRenewal", param_miniGun);
        // Only the last box gets an init callback. It waits until the upgrade list is active and
        // then resets that list's scroll view to its start.
        SetInfoListBox(miniGunBox, "item_icon_04", "MiniGun_name", "coin_01_2", string.Empty, "icon_01", string.Empty, new EventDelegate[] { _onLevelUp, _boxRenewal }
            ).SetInitCallFuc(()=> {

                AppTools.conditionSatisfactionThenCallback(this, () =>
                {
                    if( m_ListBoxs[(int)ListType.UPGRADE].activeSelf )
                    {
                        return true;
                    }

                    return false;

                }, () =>
                {
                    getScrollView(m_ListBoxs[(int)ListType.UPGRADE]).ResetPosition();
                });

        });


    }

    #endregion


    #region Item_List

    /// <summary>
    /// Builds the item tab in order: the random box (SPECIAL1), the cannon box (SPECIAL2), then the
    /// machine-gun, rocket and laser boxes, which start locked.
    /// </summary>
    void CreateItemList()
    {
        ShopListBoxTemplet _specialBox = CreateListBox(ShopListBoxTemplet.TempletType.SPECIAL1, m_ListBoxs[(int)ListType.ITEM]);

        // RandomBoxRenewal receives both the shop box and the inventory box so that a purchase
        // also refreshes the inventory count.
        EventDelegate.Parameter[] param_onRandom = {
        AppTools.NGUI_Button.makeParam(_specialBox, typeof(ShopListBoxTemplet)),
        AppTools.NGUI_Button.makeParam(invenRandomItemBox, typeof(ShopListBoxTemplet))};

        EventDelegate.Parameter[] param_ranBox = {
        AppTools.NGUI_Button.makeParam(_specialBox, typeof(ShopListBoxTemplet)) };

        EventDelegate _onItemBuy = AppTools.NGUI_Button.makeEventDele(this, "RandomBoxCalculate", param_ranBox);
        EventDelegate _ranRenewalItemBox = AppTools.NGUI_Button.makeEventDele(this, "RandomBoxRenewal", param_onRandom);
        // The lambda reads ranItemNum when it runs, so the popup shows the count after the
        // purchase.
        EventDelegate _popUpRanItemEvent = new EventDelegate(() => gameGlobal.popupManager.SetPopUpConfirmItemCount(_specialBox, gameData.invenDt.ranItemNum));



        // Works only while daily ad views remain. A rewarded ad adds one random item, uses up one
        // view and saves. Whether or not a reward was given, buttonEventExecute is forced to true
        // so RandomBoxRenewal does not return early, and then the popup and renewal run.
        EventDelegate _adverBtn = new EventDelegate(() =>
        {
            if (gameData.shopDt.ranItemAdverCount > 0)
            {
                AdverWatch(rewardOn_ => {

                    if (rewardOn_)
                    {
                        gameData.invenDt.addRanItemNum(1);
                        gameData.shopDt.ranItemAdverCount--;

                        gameData.gameDataSaveLoad.save();
                    }

                    _specialBox.buttonEventExecute = true;
                    _popUpRanItemEvent.Execute();
                    _ranRenewalItemBox.Execute();
                });
            }
        });

        // Runs buy, popup and renewal together. RandomBoxCalculate stores its success in
        // buttonEventExecute, and RandomBoxRenewal returns early when that flag is false. The
        // second array gives the ad button its own handler.
        SetInfoListBox(_specialBox, "randombox", "RandomBox_name", "coin_01_2", string.Empty, null, null, new EventDelegate[] { _onItemBuy, _popUpRanItemEvent, _ranRenewalItemBox }
            , new EventDelegate[] { _adverBtn }, null, null, null, null, "RandomItem_Noti", "button_gold_02", string.Empty);

        //=============================================================================================================================

        ShopListBoxTemplet _specialBox2 = CreateListBox(ShopListBoxTemplet.TempletType.SPECIAL2, m_ListBoxs[(int)ListType.ITEM]);

        EventDelegate.Parameter[] param_canonBox = {
        AppTools.NGUI_Button.makeParam(_specialBox2, typeof(ShopListBoxTemplet)),
        AppTools.NGUI_Button.makeParam(invenCanonItemBox, typeof(ShopListBoxTemplet)) };

        EventDelegate.Parameter[] param_uCanBox = {
        AppTools.NGUI_Button.makeParam(_specialBox2, typeof(ShopListBoxTemplet)) };

        // CanonBoxCalculate pays in diamonds, unlike the coin-priced random box.
        EventDelegate _onItemBuy2 = AppTools.NGUI_Button.makeEventDele(this, "CanonBoxCalculate", param_uCanBox);
        EventDelegate _uCanonRenewalItemBox = AppTools.NGUI_Button.makeEventDele(this, "CanonBoxRenewal", param_canonBox);
        EventDelegate _popUpUCItemEvent = new EventDelegate(() => gameGlobal.popupManager.SetPopUpConfirmItemCount(_specialBox2, gameData.invenDt.canonItemNum));

        SetInfoListBox(_specialBox2, "skill_icon_01", "UltimateCannon_name", "Dia_01_2", string.Empty, null, null, new EventDelegate[] { _onItemBuy2, _popUpUCItemEvent, _uCanonRenewalItemBox }
            , null, null, null, null, null, "UlmtimateCannon_Noti");

        //=============================================================================================================================
        
        itemMachineBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[(int)ListType.ITEM]);

        EventDelegate.Parameter[] param_machinebox = {
        AppTools.NGUI_Button.makeParam(itemMachineBox, typeof(ShopListBoxTemplet))};

        // The level-up delegate also receives the box, because the locked branch of
        // basicMachineLevelUp needs it for the unlock popup and the renewal.
        EventDelegate _onLevelUp = AppTools.NGUI_Button.makeEventDele(this, "basicMachineLevelUp", param_machinebox);
        EventDelegate _boxRenewal = AppTools.NGUI_Button.makeEventDele(this, "machineListBoxRenewal", param_machinebox);
        SetInfoListBox(itemMachineBox, "skill_icon_02", "MachineGun_name", "coin_01_2", string.Empty, "icon_01", string.Empty, new EventDelegate[] { _onLevelUp, _boxRenewal }
            , null, "icon_02", string.Empty, "icon_03", string.Empty , null, null, null, false, "MachineGun_Unlock", "Unlock_Waring" , "button_gold_02");

        // Re-checks the Machine bit of itemUnLock whenever the shop opens or is renewed.
        // CheckUnlock is passed the bit test as a bool together with a fixed per-item number.
        uiReact.goToShop += () => { ShopListBoxTemplet.CheckUnlock(itemMachineBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != 0 ? true : false , 6); };
        uiReact.renewalShopInfo += () => { ShopListBoxTemplet.CheckUnlock(itemMachineBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != 0 ? true : false, 6); };

        //=============================================================================================================================

        itemRocketBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[(int)ListType.ITEM]);

        EventDelegate.Parameter[] param_rocketbox = {
        AppTools.NGUI_Button.makeParam(itemRocketBox, typeof(ShopListBoxTemplet))};

        _onLevelUp = AppTools.NGUI_Button.makeEventDele(this, "basicRocketLevelUp", param_rocketbox);
        _boxRenewal = AppTools.NGUI_Button.makeEventDele(this, "RocketListBoxRenewal", param_rocketbox);
        SetInfoListBox(itemRocketBox, "skill_icon_03", "Missile_name", "coin_01_2", string.Empty, "icon_01", string.Empty, new EventDelegate[] { _onLevelUp, _boxRenewal }
            , null, "icon_02", string.Empty, "icon_03", string.Empty, null, null, null, false, "Missile_Unlock", "Unlock_Waring", "button_gold_02");

        // Same unlock check as the machine gun, but tests the Rocket bit.
        uiReact.goToShop += () => { ShopListBoxTemplet.CheckUnlock(itemRocketBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != 0 ? true : false, 11); };
        uiReact.renewalShopInfo += () => { ShopListBoxTemplet.CheckUnlock(itemRocketBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != 0 ? true : false, 11); };

        //=============================================================================================================================

        itemLazerBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[(int)ListType.ITEM]);

        EventDelegate.Parameter[] param_lazerbox = {
        AppTools.NGUI_Button.makeParam(itemLazerBox, typeof(ShopListBoxTemplet))};

        _onLevelUp = AppTools.NGUI_Button.makeEventDele(this, "basicLazerLevelUp", param_lazerbox);
        _boxRenewal = AppTools.NGUI_Button.makeEventDele(this, "lazerListBoxRenewal", param_lazerbox);
        SetInfoListBox(itemLazerBox, "skill_icon_04", "Laser_name", "coin_01_2", string.Empty, "icon_01", string.Empty, new EventDelegate[] { _onLevelUp, _boxRenewal }
            ,null, "icon_02", string.Empty, "icon_03", string.Empty, null, null, null, false, "Laser_Unlock", "Unlock_Waring", "button_gold_02");

        // Same unlock check, testing the Lazer bit.
        uiReact.goToShop += () => { ShopListBoxTemplet.CheckUnlock(itemLazerBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != 0 ? true : false, 16); };
        uiReact.renewalShopInfo += () => { ShopListBoxTemplet.CheckUnlock(itemLazerBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != 0 ? true : false, 16); };
    }

    /// <summary>
    /// Keeps any UILocalize already present with its existing key; a new component is created only
    /// when none exists.
    /// </summary>
    static void AttachLocalize(GameObject _object, string _key)
    {
        if (_object.GetComponent<UILocalize>() == null)
        {
            _object.AddComponent<UILocalize>().key = _key;
        }
    }

    /// <summary>
    /// Both inventory boxes have no button handlers. The title text localized from PlayPopup2 later
    /// serves as a format string, and RandomBoxRenewal and CanonBoxRenewal fill it with the item
    /// counts.
    /// </summary>
    void CreateInvenList()
    {
        invenRandomItemBox = CreateListBox(ShopListBoxTemplet.TempletType.INVEN, m_ListBoxs[(int)ListType.INVEN]);
        SetInfoListBox(invenRandomItemBox, "randombox", "PlayPopup2", null,null, null, null, null, null, null, null,null,null,"RandomItem_Noti");

        invenCanonItemBox = CreateListBox(ShopListBoxTemplet.TempletType.INVEN, m_ListBoxs[(int)ListType.INVEN]);
        // Only the second inventory box resets the inventory scroll view, and only once that list
        // is active.
        SetInfoListBox(invenCanonItemBox, "skill_icon_01", "PlayPopup2", null,null, null, null, null, null, null, null,null,null ,"UlmtimateCannon_Noti")
            .SetInitCallFuc(()=> {
                AppTools.conditionSatisfactionThenCallback(this, () =>
                {
                    if( m_ListBoxs[(int) ListType.INVEN].activeSelf )
                    {
                        return true;
                    }

                    return false;

                }, () =>
                {
                    getScrollView(m_ListBoxs[(int)ListType.INVEN]).ResetPosition();
                });

            });
    }

    #endregion

    #region Shop_List

    /// <summary>
    /// Builds the paid-shop list in order: free diamonds by ad, coins bought with diamonds, then
    /// four in-app diamond products. Each slot's button runs a buy or charge delegate followed by a
    /// renewal delegate, and each renewal is also called once here to fill the labels at creation.
    /// </summary>
    void CreateShop()
    {
        ShopListBoxTemplet _listBox1 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[(int)ListType.SHOP]);

        EventDelegate.Parameter[] param_slot1 = {
        AppTools.NGUI_Button.makeParam(_listBox1, typeof(ShopListBoxTemplet))};

        // When no popup manager exists, the first box stays created but without info,
        // shopFreeDiaChargeBox stays null, and the remaining slots are not created.
        if( gameGlobal.popupManager == null )
        {
            return;
        }

        // 왼쪽 버튼 이벤트 : 광고시청 후 SetPopUpAdver
        EventDelegate _slot1_button_left = new EventDelegate(new EventDelegate.Callback(() =>
        {
            // Only while free charges remain today. A rewarded ad grants one free diamond through
            // FreeChargeDia, which also uses up a charge. The count label and the ad popup are
            // refreshed whatever the ad result.
            if (gameData.diaDt.freeDiaCount != 0)
            {
                AdverWatch(_rewardOn => {

                    if (_rewardOn)
                    {
                        FreeChargeDia(1);
                    }

                    FreeChageDiaRenewal(_listBox1);
                    gameGlobal.popupManager.SetPopUpAdver(_listBox1);
                });
            }
        }));

        // 오른쪽 버튼 이벤트 : 다이아 무료 충전 정보 갱신
        EventDelegate _slot1_button_right = AppTools.NGUI_Button.makeEventDele(this, "FreeChageDiaRenewal", param_slot1);

        // 버튼 이벤트 합체
        EventDelegate[] _slot1_button = { _slot1_button_left, _slot1_button_right };

        // The label is restyled before SetInfoListBox fills it.
        _listBox1.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 40;
        _listBox1.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontStyle = FontStyle.Normal;


        shopFreeDiaChargeBox = SetInfoListBox(_listBox1, "Dia_01", "FreeDiamond_Slot1", "button_gold_02", string.Empty, null, null, _slot1_button, null, null, null, null, null , "FreeDiamond_Slot2" ,
            null , null , true);

        // Fills the "remaining/daily" count label as soon as the box is created.
        FreeChageDiaRenewal(shopFreeDiaChargeBox);
        
        //===========================================================================================================================================

        // 코인 구매 
        ShopListBoxTemplet _listBox2 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[(int)ListType.SHOP]);

        EventDelegate.Parameter[] param_ = {
        AppTools.NGUI_Button.makeParam(_listBox2, typeof(ShopListBoxTemplet))};


        EventDelegate _slot2_button_left = AppTools.NGUI_Button.makeEventDele(this, "buyCoinByDiaCalculate", param_);
        EventDelegate _slot2_button_right = AppTools.NGUI_Button.makeEventDele(this, "buyCoinBoxRenewal", param_);
        EventDelegate[] _slot2_button = { _slot2_button_left, _slot2_button_right };

        // The price text "10" here must stay equal to the 10UL charged in buyCoinByDiaCalculate
        // and written by buyCoinBoxRenewal.
        SetInfoListBox(_listBox2, "coin_01", "PointPurchase_Slot1", "Dia_01_2", "10", null, null, _slot2_button, null, null, null, null, null , "PointPurchase_Slot2" ,
            null , null , true).SetInitCallFuc(()=> {

                AppTools.conditionSatisfactionThenCallback(this, () =>
                {
                    if( m_ListBoxs[ (int) ListType.SHOP ].activeSelf )
                    {
                        return true;
                    }

                    return false;

                }, () =>
                {
                    getScrollView(m_ListBoxs[(int)ListType.SHOP]).ResetPosition();
                });

            });

        //===========================================================================================================================================

        ShopListBoxTemplet _listBox3 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[(int)ListType.SHOP]);

        EventDelegate.Parameter[] param_slot3 = {
        AppTools.NGUI_Button.makeParam(_listBox3, typeof(ShopListBoxTemplet))};

        // The left button only starts the store purchase. Its product ID must match the one read
        // in ChageDia1BoxRenewal.
        EventDelegate _slot3_button_left = AppTools.NGUI_Button.makeEventDele(this, "ChageDia1inApp");
        EventDelegate _slot3_button_right = AppTools.NGUI_Button.makeEventDele(this, "ChageDia1BoxRenewal", param_slot3);

        EventDelegate[] _slot3_button = { _slot3_button_left, _slot3_button_right };
        
        // The price label is resized and centred so that the two-line price written by the renewal
        // method fits.
        _listBox3.transform.Find("frame2").Find("text").GetComponent<UILabel>().width = 100;
        _listBox3.transform.Find("frame2").Find("text").GetComponent<UILabel>().height = 100;
        _listBox3.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 20;
        _listBox3.transform.Find("frame2").Find("text").GetComponent<UILabel>().transform.localPosition = Vector3.zero;

        SetInfoListBox(_listBox3, "Dia_01", "DiaPurchase_Slot1-1", null, string.Empty, null, null, _slot3_button, null, null, null, null, null,
            "DiaPurchase_Slot1-2" , null , null , false);

        // Fills the price label once at creation from the store's localized price.
        ChageDia1BoxRenewal(_listBox3);

        //===========================================================================================================================================

        ShopListBoxTemplet _listBox4 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[(int)ListType.SHOP]);

        EventDelegate.Parameter[] param_slot4 = {
        AppTools.NGUI_Button.makeParam(_listBox4, typeof(ShopListBoxTemplet))};

        EventDelegate _slot4_button_left = AppTools.NGUI_Button.makeEventDele(this, "ChageDia2inApp");
        EventDelegate _slot4_button_right = AppTools.NGUI_Button.makeEventDele(this, "ChageDia2BoxRenewal", param_slot4);

        EventDelegate[] _slot4_button = { _slot4_button_left, _slot4_button_right };

        // Same label layout as slot 3, for the second in-app product.
        _listBox4.transform.Find("frame2").Find("text").GetComponent<UILabel>().width = 100;
        _listBox4.transform.Find("frame2").Find("text").GetComponent<UILabel>().height = 100;
        _listBox4.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 20;
        _listBox4.transform.Find("frame2").Find("text").GetComponent<UILabel>().transform.localPosition = Vector3.zero;

        SetInfoListBox(_listBox4, "Dia_02", "DiaPurchase_Slot2-1", null, string.Empty, null, null, _slot4_button, null , null, null, null, null,
            "DiaPurchase_Slot2-2" , null , null , false);

        ChageDia2BoxRenewal(_listBox4);

        //===========================================================================================================================================

        ShopListBoxTemplet _listBox5 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[(int)ListType.SHOP]);

        EventDelegate.Parameter[] param_slot5 = {
        AppTools.NGUI_Button.makeParam(_listBox5, typeof(ShopListBoxTemplet))
    };

        EventDelegate _slot5_button_left = AppTools.NGUI_Button.makeEventDele(this, "ChageDia3inApp");
        EventDelegate _slot5_button_right = AppTools.NGUI_Button.makeEventDele(this, "ChageDia3BoxRenewal", param_slot5);

        EventDelegate[] _slot5_button = { _slot5_button_left, _slot5_button_right };

        // Same label layout as slot 3, for the third in-app product.
        _listBox5.transform.Find("frame2").Find("text").GetComponent<UILabel>().width = 100;
        _listBox5.transform.Find("frame2").Find("text").GetComponent<UILabel>().height = 100;
        _listBox5.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 20;
        _listBox5.transform.Find("frame2").Find("text").GetComponent<UILabel>().transform.localPosition = Vector3.zero;

        SetInfoListBox(_listBox5, "Dia_03", "DiaPurchase_Slot3-1", null, string.Empty, null, null, _slot5_button, null, null, null, null, null,
            "DiaPurchase_Slot3-2" , null , null , false);

        ChageDia3BoxRenewal(_listBox5);

        //===========================================================================================================================================

        ShopListBoxTemplet _listBox6 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[(int)ListType.SHOP]);

        EventDelegate.Parameter[] param_slot6 = {
        AppTools.NGUI_Button.makeParam(_listBox6, typeof(ShopListBoxTemplet))};

        EventDelegate _slot6_button_left = AppTools.NGUI_Button.makeEventDele(this, "ChageDia4inApp");
        EventDelegate _slot6_button_right = AppTools.NGUI_Button.makeEventDele(this, "ChageDia4BoxRenewal", param_slot6);

        EventDelegate[] _slot6_button = { _slot6_button_left, _slot6_button_right };

        // Same label layout as slot 3, for the fourth in-app product.
        _listBox6.transform.Find("frame2").Find("text").GetComponent<UILabel>().width = 100;
        _listBox6.transform.Find("frame2").Find("text").GetComponent<UILabel>().height = 100;
        _listBox6.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 20;
        _listBox6.transform.Find("frame2").Find("text").GetComponent<UILabel>().transform.localPosition = Vector3.zero;

        SetInfoListBox(_listBox6, "diabox", "DiaPurchase_Slot4-1", null, string.Empty, null, null, _slot6_button, null, null, null, null, null,
            "DiaPurchase_Slot4-2" , null , null , false);

        ChageDia4BoxRenewal(_listBox6);
    }

    #endregion



    /// <summary>
    /// Instantiates the prefab that matches the type under the parent's Scroll/UIGrid, adds a
    /// ShopListBoxTemplet if the prefab lacks one, and stamps the type on it. SetInfoListBox later
    /// switches on that type. A parent without a UIGrid yields null.
    /// </summary>
    ShopListBoxTemplet CreateListBox(ShopListBoxTemplet.TempletType _type, GameObject _parent)
    {
        GameObject _object = null;

        if (_parent.transform.Find("Scroll").Find("UIGrid") == null)
            return null;

        switch (_type)
        {
            case ShopListBoxTemplet.TempletType.NORMAL:
                _object = Instantiate(m_NorListBoxTemplet, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_object.GetComponent<ShopListBoxTemplet>())
                    _object.AddComponent<ShopListBoxTemplet>();
                _object.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.NORMAL;
                break;

            case ShopListBoxTemplet.TempletType.ADVER:
                _object = Instantiate(m_AdverBoxTemplet, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_object.GetComponent<ShopListBoxTemplet>())
                    _object.AddComponent<ShopListBoxTemplet>();
                _object.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.ADVER;
                break;

            case ShopListBoxTemplet.TempletType.SPECIAL1:
                _object = Instantiate(m_SpecialBoxTemplet1, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_object.GetComponent<ShopListBoxTemplet>())
                    _object.AddComponent<ShopListBoxTemplet>();
                _object.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.SPECIAL1;
                break;

            case ShopListBoxTemplet.TempletType.SPECIAL2:
                _object = Instantiate(m_SpecialBoxTemplet2, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_object.GetComponent<ShopListBoxTemplet>())
                    _object.AddComponent<ShopListBoxTemplet>();
                _object.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.SPECIAL2;
                break;
            case ShopListBoxTemplet.TempletType.INVEN:
                _object = Instantiate(m_InvenBoxTemplet, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_object.GetComponent<ShopListBoxTemplet>())
                    _object.AddComponent<ShopListBoxTemplet>();
                _object.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.INVEN;
                break;
            case ShopListBoxTemplet.TempletType.SHOP:
                _object = Instantiate(m_ShopBoxTemplet, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_object.GetComponent<ShopListBoxTemplet>())
                    _object.AddComponent<ShopListBoxTemplet>();
                _object.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.SHOP;
                break;
        }

        return _object.GetComponent<ShopListBoxTemplet>();
    }

    /// <summary>
    /// 상점 스트링 정보 함수
    /// </summary>
    /// <param name="_ListBox">대상 박스</param>
    /// <param name="_frame1IconImg">아이콘 이미지</param>
    /// <param name="_frame1Title">타이틀 문자열</param>
    /// <param name="_frame2IconImg">장비 가격 아이콘</param>
    /// <param name="_frame2Text">장비 가격</param>
    /// <param name="_explain1Img">설명 이미지</param>
    /// <param name="_explain1Text">설명 문자열</param>
    /// <param name="_btnCallFunc1">버튼 누를시 호출할 매소드1</param>
    /// <param name="_btnCallFunc2">버튼 누를시 호출할 매소드2</param>
    /// <param name="_explain2Img">설명 이미지2</param>
    /// <param name="_explain2Text">설명 문자열2</param>
    /// <param name="_explain3Img">설명 이미지3</param>
    /// <param name="_explain3Text">설명 문자열3</param>
    /// <param name="_frame1Text">타이틀 문자열 2</param>
    /// <param name="_frame3IconImg">타입 3 아이콘 이미지</param>
    /// <param name="_frame3Text">타입 3 텍스트</param>
    /// <param name="_useFrameGold">타입 3 골드컬러sprite 사용여부</param>
    /// <param name="_unLockExplain1">아이템 잠금해제 타이틀</param>
    /// <param name="_unLockExplain2">아이템 잠금해제 텍스트</param>
    /// <param name="_unLockframe2IconImg">아이템 잠금해제 아이콘</param>
    ShopListBoxTemplet SetInfoListBox(ShopListBoxTemplet _ListBox, string _frame1IconImg, string _frame1Title, string _frame2IconImg, string _frame2Text,
        string _explain1Img, string _explain1Text, EventDelegate[] _btnCallFunc1 = null, EventDelegate[] _btnCallFunc2 = null,
        string _explain2Img = null, string _explain2Text = null, string _explain3Img = null, string _explain3Text = null , string _frame1Text = null , 
        string _frame3IconImg = null , string _frame3Text =null, bool _useFrameGold = false , string _unLockExplain1 = null , string _unLockExplain2 = null ,
        string _unLockframe2IconImg = null)
    {
        // A null box, such as one returned by CreateListBox for a parent without a grid, returns
        // null. Otherwise the info object is chosen by the box's type, and only the arguments used
        // by that type's constructor matter; for example, SHOP boxes read only the frame1 icon,
        // title and text, the frame2 icon and text, and _useFrameGold. Callers chain
        // SetInitCallFuc on the value returned by SetInfo.
        if (_ListBox == null)
            return null;

        ShopListBoxTemplet.baseShopTempletInfo _info = null;
        switch (_ListBox.type)
        {
            case ShopListBoxTemplet.TempletType.NORMAL: _info = new ShopListBoxTemplet.NormalInfo(_frame1IconImg, _frame1Title, _frame2IconImg, _frame2Text,
                _explain1Img, _explain1Text, _explain2Img, _explain2Text, _explain3Img, _explain3Text , _unLockExplain1 , _unLockExplain2 , _unLockframe2IconImg);
                break;
            case ShopListBoxTemplet.TempletType.ADVER: _info = new ShopListBoxTemplet.AdverInfo(_frame1IconImg, _frame1Title);
                break;
            case ShopListBoxTemplet.TempletType.SPECIAL1: _info = new ShopListBoxTemplet.Special1(_frame1IconImg, _frame1Title,_frame1Text, _frame2IconImg, _frame2Text, _frame3IconImg,_frame3Text);
                break;
            case ShopListBoxTemplet.TempletType.SPECIAL2: _info = new ShopListBoxTemplet.Special2(_frame1IconImg, _frame1Title,_frame1Text, _frame2IconImg, _frame2Text);
                break;
            case ShopListBoxTemplet.TempletType.INVEN: _info = new ShopListBoxTemplet.Inventory(_frame1IconImg, _frame1Title,_frame1Text);
                break;
            case ShopListBoxTemplet.TempletType.SHOP: _info = new ShopListBoxTemplet.Shop(_frame1IconImg, _frame1Title,_frame1Text, _frame2IconImg, _frame2Text , _useFrameGold);
                break;
        }

        return _ListBox.SetInfo(_ListBox.type, _info, _btnCallFunc1, _btnCallFunc2);
    }


    /// <summary>
    /// Level 1 costs ballReinBasic. Each later level multiplies the running cost by PerLevelMu,
    /// adds PerLevelPl, and adds a term bonus based on (i + 1). For example, with a basic cost of
    /// 100, Mu 2, Pl 10 and a bonus of 0, level 3 costs (100 * 2 + 10) * 2 + 10 = 430.
    /// </summary>
    static public double ResizeBallReinforceCost(int _iLevel)
    {
        double require = gameConfig.cost.ballReinBasic;
        for (int i = 1; i < _iLevel; ++i)
        {
            require = require * gameConfig.cost.ballReinPerLevelMu/*첫째항*/ + gameConfig.cost.ballReinPerLevelPl + ((i + 1) / gameConfig.cost.ballReinTerm * gameConfig.cost.ballReinPerTerm/*둘째항*/);


            // An infinite double compares equal to float.PositiveInfinity, so overflow is caught
            // here. The cost is capped at double.MaxValue and the loop stops.
            if (require == float.PositiveInfinity)
            {
                require = double.MaxValue;
                break;
            }
        }
        return require;
    }

    /// <summary>
    /// Table lookup: level n uses entry n - 1, and any level above the table length keeps the last
    /// entry's price.
    /// </summary>
    static public ulong ResizeSubBallReinforceCost()
    {
        if (gameData.playerLeveldt.ballCountLevel <= gameConfig.cost.subBallRein.Length)
        {
            return gameConfig.cost.subBallRein[gameData.playerLeveldt.ballCountLevel - 1];
        }

        return gameConfig.cost.subBallRein[gameConfig.cost.subBallRein.Length - 1];
    }

    static public ulong ResizeBarReinforceCost()
    {
        // 막대 비용은 100씩 증가하므로 double형으로 안가드 됨.
        float require = gameConfig.cost.barReinBasic;
        // Unlike the double-based formulas, every step is rounded up with Ceil and the term bonus
        // is floored. The float result is truncated to ulong on return.
        for (int i = 1; i < gameData.playerLeveldt.barScaleLevel; ++i)
        {
            require = Mathf.Ceil(require * gameConfig.cost.barReinPerLevelMu + gameConfig.cost.barReinPerLevelPl + (Mathf.Floor((i + 1) / gameConfig.cost.barReinTerm) * gameConfig.cost.barReinPerTerm));

            if (require == float.PositiveInfinity)
            {
                require = float.MaxValue;
                break;
            }
        }

        return (ulong)require;
    }

    /// <summary>
    /// Same recurrence as the ball cost, but it reads the current miniGunLevel instead of taking a
    /// level argument, so it must be called after the level has been raised.
    /// </summary>
    static public double ResizeMiniGunReinforceCost()
    {
        double require = gameConfig.cost.miniGunReinBasic;
        for (int i = 1; i < gameData.playerLeveldt.miniGunLevel; ++i)
        {
            require = require * gameConfig.cost.miniGunReinPerLevelMu + gameConfig.cost.miniGunReinPerLevelPl + ((i + 1) / gameConfig.cost.miniGunReinTerm * gameConfig.cost.miniGunReinPerTerm);

            if (require == float.PositiveInfinity)
            {
                require = double.MaxValue;
                break;
            }
        }

        return require;
    }

    /// <summary>
    /// Uses the current rocketLevel, so basicRocketLevelUp calls it after addRocketLevel and stores
    /// the price of the next level.
    /// </summary>
    static public double ResizeRocketReinforceCost()
    {
        double require = gameConfig.cost.rocketReinBasic;

        for (int i = 1; i < gameData.playerLeveldt.rocketLevel; ++i)
        {
            // The running cost stays in double, as in the machine and laser formulas.
            require = require * gameConfig.cost.rocketReinPerLevelMu1 + gameConfig.cost.rocketReinPerLevelPl + ((i + 1) / gameConfig.cost.rocketReinTerm * gameConfig.cost.rocketReinPerTerm);

            if (require == float.PositiveInfinity)
            {
                require = double.MaxValue;
                break;
            }
        }

        return require;
    }

    /// <summary>
    /// Uses the current machineGunLevel, so it is called after the level has been raised.
    /// </summary>
    static public double ResizeMachineReinforceCost()
    {
        double require = gameConfig.cost.machineReinBasic;

        for (int i = 1; i < gameData.playerLeveldt.machineGunLevel; ++i)
        {
            require = require * gameConfig.cost.machineReinPerLevelMu1 + gameConfig.cost.machineReinPerLevelPl + ((i + 1) / gameConfig.cost.machineReinTerm * gameConfig.cost.machineReinPerTerm);

            if (require == float.PositiveInfinity)
            {
                require = double.MaxValue;
                break;
            }
        }

        return require;
    }

    /// <summary>
    /// Uses the current lazerLevel, so it is called after the level has been raised.
    /// </summary>
    static public double ResizeLazerReinforceCost()
    {
        double require = gameConfig.cost.lazerReinBasic;

        for (int i = 1; i < gameData.playerLeveldt.lazerLevel; ++i)
        {
            require = require * gameConfig.cost.lazerReinPerLevelMu1 + gameConfig.cost.lazerReinPerLevelPl + ((i + 1) / gameConfig.cost.lazerReinTerm * gameConfig.cost.lazerReinPerTerm);

            if (require == float.PositiveInfinity)
            {
                require = double.MaxValue;
                break;
            }
        }

        return require;
    }

    /// <summary>
    /// Subtracts with string arithmetic so large balances work. A result starting with '-' is
    /// treated as too few coins: holdingCoin is left untouched and false is returned. For example,
    /// "500" minus 700 gives "-200", so the call returns false. On success the new balance is
    /// stored and the label is refreshed.
    /// </summary>
    public bool ReinCalculateCoin(ulong _reinCost , string _str = null)
    {
        string _coinTemp = B2_CoinNotation.MinusNumString(gameData.coinDt.holdingCoin, _reinCost.ToString());
        if (_coinTemp[0] == '-')
        {
            return false;
        }
        else
        {
            gameData.coinDt.holdingCoin = _coinTemp;
        }

        HoldingCoinDataRenewal();
        return true;
    }

    /// <summary>
    /// Same check as the ulong overload, for costs that are stored as numeric strings in
    /// gameData.coinDt.
    /// </summary>
    public bool ReinCalculateCoin(string _reinCost)
    {
        string _coinTemp = B2_CoinNotation.MinusNumString(gameData.coinDt.holdingCoin, _reinCost);
        if (_coinTemp[0] == '-')
        {
            return false;
        }
        else
        {
            gameData.coinDt.holdingCoin = _coinTemp;
        }

        HoldingCoinDataRenewal();
        return true;
    }

    /// <summary>
    /// DecreaseDia decides success and how the cost is split between free and charged diamonds. The
    /// balances are logged and the label refreshed whether or not the purchase succeeded.
    /// </summary>
    public bool ReinCalculateDia(ulong _reinCost, string _useProduct = null)
    {
        bool IsDecreaseDia = gameData.diaDt.DecreaseDia(_reinCost, _useProduct);

        uiReact.applog("freeDia Count : " + gameData.diaDt.freeDia);
        uiReact.applog("chargeDia Count : " + gameData.diaDt.chargeDia);

        HoldingDiaDataRenewal();
        return IsDecreaseDia;
    }

    #region ButtonEvent
    public void onClickSetting()
    {
        if (gameGlobal.popupManager != null)
        {
            gameGlobal.popupManager.SetPopUpSetting();
        }
    }

    /// <summary>
    /// 공 강화 UI
    /// </summary>
    public void ballDmgListBoxRenewal(ShopListBoxTemplet _box)
    {
        // Renewal also writes the derived ball damage and size back into userData, so it must run
        // after the level changes for gameplay to use the new values.
        gameData.userData.dmgMainBall = BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Main, gameData.playerLeveldt.ballDmgLevel);
        gameData.userData.dmgSubBall = BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Sub, gameData.playerLeveldt.ballDmgLevel);

        gameData.userData.mainBallMaxSize = BallFuntionTools.BallResizeData.ResizeNextStageScale();

        // Re-localizing resets the title to its base text first; without it, " LV.n" would be
        // appended again on every renewal.
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.ballDmgLevel);
        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = _box.norInfo.explain1Text + B2_CoinNotation.ConvetNotationChange(gameData.userData.dmgMainBall.ToString("F0"));
        // The "N" format adds group separators and two decimals, so level 5 shows as 5.00 in an
        // English culture.
        _box.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain2Text + "{0:N}", gameData.playerLeveldt.ballDmgLevel);
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.ballReinforceCost.ToString());
    }

    /// <summary>
    /// Pays the current cost, raises the level, then stores the cost of the next level, rounded by
    /// "F0". There is no level cap here; a failed payment only triggers the coin warning.
    /// </summary>
    public void basicBallDmgLevelUp()
    {
        if (ReinCalculateCoin(gameData.coinDt.ballReinforceCost))
        {
            GameSound.inst.ItemBuy();

            gameData.playerLeveldt.addBallDmgLevel(1);
            gameData.coinDt.ballReinforceCost = ResizeBallReinforceCost(gameData.playerLeveldt.ballDmgLevel).ToString("F0");
        }
        else
        {
            uiReact.coinWarning();
        }
    }

    /// <summary>
    /// 서브공 최대 개수
    /// </summary>
    public void ballCountListBoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();

        // At or above subBallLevelLimit the title shows MAX instead of a number.
        if (gameData.playerLeveldt.ballCountLevel < gameConfig.level.subBallLevelLimit)
        {
            _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.ballCountLevel);
        }
        else
        {
            _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV.MAX";
        }

        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain1Text + "{0:N}", gameData.playerLeveldt.ballCountLevel);
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.ballCountReinforceCost.ToString());
    }

    /// <summary>
    /// At the level limit the button does nothing, not even a warning.
    /// </summary>
    public void basicBallCountLevelUp()
    {
        if (gameData.playerLeveldt.ballCountLevel < gameConfig.level.subBallLevelLimit)
        {
            if (ReinCalculateCoin(gameData.coinDt.ballCountReinforceCost))
            {
                GameSound.inst.ItemBuy();
                gameData.playerLeveldt.addBallCountLevel(1);
                // ResizeSubBallReinforceCost reads the just-raised level, so the stored value is
                // the price of the next purchase.
                gameData.coinDt.ballCountReinforceCost = ResizeSubBallReinforceCost().ToString();
            }
            else
            {
                uiReact.coinWarning();
            }
        }
    }

    /// <summary>
    /// Level 당 100 pixel Expand
    /// </summary>
    public void barListBoxRenewal(ShopListBoxTemplet _box)
    {
        // Only the x component of the bar's next-stage scale is stored as its maximum size.
        gameData.userData.playerBarMaxSize = Player_Bar.ResizeNextStageScale().x;

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.barScaleLevel);
        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain1Text + "{0:N}", gameData.playerLeveldt.barScaleLevel);
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.BarReinforceCost.ToString());
    }

    public void basicBarLevelUp()
    {
        if (ReinCalculateCoin(gameData.coinDt.BarReinforceCost))
        {
            GameSound.inst.ItemBuy();
            gameData.playerLeveldt.addBarScaleLevel(1);
            gameData.coinDt.BarReinforceCost = ResizeBarReinforceCost().ToString("F0");
        }
        else
        {
            uiReact.coinWarning();
        }
    }

    /// <summary>
    /// 미사일 UI
    /// </summary>
    public void RocketListBoxRenewal(ShopListBoxTemplet _box)
    {
        // Writes the rocket stats for the current level into userData before they are displayed.
        gameData.userData.dmgWeaponRocket = Rocket.ResizeDmg(gameData.playerLeveldt.rocketLevel);
        gameData.userData.rocketShootTerm = Rocket.ResizeShootTerm(gameData.playerLeveldt.rocketLevel);
        gameData.userData.rocketTotleCount = Rocket.ResizeTotalCount(gameData.playerLeveldt.rocketLevel);

        // The unlock texts are localized only while the rocket is still locked.
        if( ( gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) == 0 )
        {
            _box.unLock.transform.Find("explain1").GetComponent<UILocalize>().OnLocalize();
            _box.unLock.transform.Find("explain2").GetComponent<UILocalize>().OnLocalize();
        }

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.rocketLevel);

        // Displays total damage as damage per rocket times the rocket count. An infinite product
        // is capped at double.MaxValue so that "F0" formatting yields digits.
        double printInfoValue = gameData.userData.dmgWeaponRocket * gameData.userData.rocketTotleCount;

        if (printInfoValue == float.PositiveInfinity)
        {
            printInfoValue = double.MaxValue;
        }

        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = _box.norInfo.explain1Text + B2_CoinNotation.ConvetNotationChange(printInfoValue.ToString("F0"));
        _box.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain2Text + "{0:N}", gameConfig.weapon.rocket.totalShootTime);
        // Rockets per unit of time: the total count divided by totalShootTime.
        _box.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain3Text + "{0:N}", gameData.userData.rocketTotleCount / gameConfig.weapon.rocket.totalShootTime);

        // Unlocked, the price label shows the level-up cost. Locked, it shows the remaining ad
        // count over the configured total, for example 2/3 after one rewarded ad out of three.
        if( ( gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != 0 )
        {
            if( _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled )
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.rocketReinforceCost.ToString());
        }
        else
        {
            if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled)
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = gameData.shopDt.rocketItemUnlockAdverCount + "/" + gameConfig.ShopData.rocketUnlockAdverCount;
        }
    }

    /// <summary>
    /// Unlocked, it behaves like the other coin level-ups. Locked, each rewarded ad lowers the
    /// remaining ad count; when the count reaches zero the Rocket bit is set, shop info is renewed
    /// and the unlock popup opens. If the count is already zero, it unlocks at once without an ad.
    /// Both locked paths refresh the box and save.
    /// </summary>
    public void basicRocketLevelUp(ShopListBoxTemplet _box)
    {
        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != 0 )
        {
            if (ReinCalculateCoin(gameData.coinDt.rocketReinforceCost))
            {
                GameSound.inst.ItemBuy();
                gameData.playerLeveldt.addRocketLevel(1);
                gameData.coinDt.rocketReinforceCost = ResizeRocketReinforceCost().ToString("F0");
            }
            else
            {
                uiReact.coinWarning();
            }
        }
        else
        {
            if (gameData.shopDt.rocketItemUnlockAdverCount > 0)
            {
                AdverWatch( _bRewardOn => { // 광고 끝난 후

                    if (_bRewardOn)
                    {
                        gameData.shopDt.rocketItemUnlockAdverCount--;
                    }

                    if (gameData.shopDt.rocketItemUnlockAdverCount == 0)
                    {
                        GameSound.inst.ItemUnlock();
                        gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Rocket;

                        // Renewing before the popup runs the CheckUnlock subscribers so the box
                        // leaves its locked state first.
                        uiReact.renewalShopInfo();

                        gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.ROCKET);
                    }

                    RocketListBoxRenewal(_box);

                    gameData.gameDataSaveLoad.save();

                });
            }
            else
            {
                GameSound.inst.ItemUnlock();
                gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Rocket;

                uiReact.renewalShopInfo();

                gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.ROCKET);

                RocketListBoxRenewal(_box);

                gameData.gameDataSaveLoad.save();
            }
        }
    }

    /// <summary>
    /// 미니건 UI
    /// </summary>
    public void miniGunListBoxRenewal(ShopListBoxTemplet _box)
    {
        gameData.userData.dmgMinigun = Bullet.ResizeDmg(Weapon.WeaponType.MINIGUN ,gameData.playerLeveldt.miniGunLevel);

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.miniGunLevel);
        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = _box.norInfo.explain1Text + B2_CoinNotation.ConvetNotationChange(gameData.userData.dmgMinigun.ToString("F0"));

        if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled)
            _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.miniGunReinforceCost.ToString());
    }

    public void basicMinigunLevelUp()
    {
        if (ReinCalculateCoin(gameData.coinDt.miniGunReinforceCost))
        {
            GameSound.inst.ItemBuy();
            gameData.playerLeveldt.addMinigunLevel(1);
            gameData.coinDt.miniGunReinforceCost = ResizeMiniGunReinforceCost().ToString("F0");
        }
        else
        {
            uiReact.coinWarning();
        }
    }

    /// <summary>
    /// 기관총 UI
    /// </summary>
    public void machineListBoxRenewal(ShopListBoxTemplet _box)
    {
        gameData.userData.dmgWeaponMachine = Bullet.ResizeDmg(Weapon.WeaponType.MACHINEGUN, gameData.playerLeveldt.machineGunLevel);
        gameData.userData.machineDurTime = Bullet.ResizeMachineDurTime(gameData.playerLeveldt.machineGunLevel);
        gameData.userData.machineShotPerSecond = Bullet.ResizeMachineShotPerSecond(gameData.playerLeveldt.machineGunLevel);

        if( ( gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) == 0 )
        {
            _box.unLock.transform.Find("explain1").GetComponent<UILocalize>().OnLocalize();
            _box.unLock.transform.Find("explain2").GetComponent<UILocalize>().OnLocalize();
        }

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.machineGunLevel);

        double printInfoValue = gameData.userData.dmgWeaponMachine * gameData.userData.machineDurTime * gameData.userData.machineShotPerSecond;

        if (printInfoValue == float.PositiveInfinity)
        {
            printInfoValue = double.MaxValue;
        }

        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = _box.norInfo.explain1Text + B2_CoinNotation.ConvetNotationChange(printInfoValue.ToString("F0"));
        _box.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain2Text + "{0:N}", gameData.userData.machineDurTime);
        _box.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain3Text + "{0:N}", gameData.userData.machineShotPerSecond);


        if( ( gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != 0 )
        {
            if( _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled )
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.machineReinforceCost.ToString());
        }
        else
        { 
            if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled)
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = gameData.shopDt.machineItemUnlockAdverCount + "/" + gameConfig.ShopData.macineUnlockAdverCount;
        }
    }

    /// <summary>
    /// Same flow as basicRocketLevelUp, using the Machine bit and the machine ad counter.
    /// </summary>
    public void basicMachineLevelUp(ShopListBoxTemplet _box)
    {
        if( ( gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != 0 )
        {
            if( ReinCalculateCoin(gameData.coinDt.machineReinforceCost) )
            {
                GameSound.inst.ItemBuy();
                gameData.playerLeveldt.addMachineLevel(1);
                gameData.coinDt.machineReinforceCost = ResizeMachineReinforceCost().ToString("F0");
            }
            else
            {
                uiReact.coinWarning();
            }
        }
        else
        {
            if (gameData.shopDt.machineItemUnlockAdverCount > 0)
            {
                AdverWatch(_bRewardOn => { // 광고 끝난 후

                    if (_bRewardOn)
                    {
                        gameData.shopDt.machineItemUnlockAdverCount--;
                    }

                    if (gameData.shopDt.machineItemUnlockAdverCount == 0)
                    {
                        GameSound.inst.ItemUnlock();
                        gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Machine;

                        uiReact.renewalShopInfo();

                        gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.MACHINEGUN);
                    }

                    machineListBoxRenewal(_box);

                    gameData.gameDataSaveLoad.save();
                });
            }
            else
            {
                GameSound.inst.ItemUnlock();
                gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Machine;

                uiReact.renewalShopInfo();

                gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.MACHINEGUN);

                machineListBoxRenewal(_box);

                gameData.gameDataSaveLoad.save();
            }
        }
    }

    /// <summary>
    /// 레이저 UI
    /// </summary>
    public void lazerListBoxRenewal(ShopListBoxTemplet _box)
    {
        gameData.userData.dmgWeaponLazer = Lazer.ResizeDmg(gameData.playerLeveldt.lazerLevel);
        gameData.userData.lazerDurTime = Lazer.ResizeDurTime(gameData.playerLeveldt.lazerLevel);
        gameData.userData.lazerShotPerSecond = Lazer.ResizeShotPerSecond(gameData.playerLeveldt.lazerLevel);

        if( ( gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) == 0 )
        {
            _box.unLock.transform.Find("explain1").GetComponent<UILocalize>().OnLocalize();
            _box.unLock.transform.Find("explain2").GetComponent<UILocalize>().OnLocalize();
        }

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.lazerLevel);

        double printInfoValue = gameData.userData.dmgWeaponLazer * gameData.userData.lazerDurTime * gameData.userData.lazerShotPerSecond;

        if (printInfoValue == float.PositiveInfinity)
        {
            printInfoValue = double.MaxValue;
        }

        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = _box.norInfo.explain1Text + B2_CoinNotation.ConvetNotationChange(printInfoValue.ToString("F0"));
        _box.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain2Text + "{0:N}", gameData.userData.lazerDurTime);
        _box.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain3Text + "{0:N}", gameData.userData.lazerShotPerSecond);

        if( ( gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != 0 )
        {
            if( _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled )
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.lazerReinforceCost.ToString());
        }
        else
        {
            if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled)
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = gameData.shopDt.lazerItemUnlockAdverCount + "/" + gameConfig.ShopData.lazerUnlockAdverCount;
        }
    }

    /// <summary>
    /// Same flow as basicRocketLevelUp, using the Lazer bit and the laser ad counter.
    /// </summary>
    public void basicLazerLevelUp(ShopListBoxTemplet _box)
    {
        if( ( gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != 0 )
        {
            if( ReinCalculateCoin(gameData.coinDt.lazerReinforceCost) == true )
            {
                GameSound.inst.ItemBuy();
                gameData.playerLeveldt.addLazerLevel(1);
                gameData.coinDt.lazerReinforceCost = ResizeLazerReinforceCost().ToString("F0");
            }
            else
            {
                uiReact.coinWarning();
            }
        }
        else
        {
            if(gameData.shopDt.lazerItemUnlockAdverCount > 0 )
            {
                AdverWatch(_bRewardOn => { // 광고 끝난 후

                    if(_bRewardOn)
                    {
                        gameData.shopDt.lazerItemUnlockAdverCount--;
                    }

                    if(gameData.shopDt.lazerItemUnlockAdverCount == 0)
                    {
                        GameSound.inst.ItemUnlock();
                        gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Lazer;

                        uiReact.renewalShopInfo();

                        gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.LAZER);
                    }

                    lazerListBoxRenewal(_box);

                    gameData.gameDataSaveLoad.save();

                });
            }
            else
            {
                GameSound.inst.ItemUnlock();
                gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Lazer;

                uiReact.renewalShopInfo();

                gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.LAZER);

                lazerListBoxRenewal(_box);

                gameData.gameDataSaveLoad.save();
            }
        }
    }

    public void RandomBoxRenewal(ShopListBoxTemplet _ItemBox , ShopListBoxTemplet _InvenBox)
    {
        // Returns early after a failed purchase so the labels keep their previous text; the ad
        // handler sets this flag to true before calling.
        if(!_ItemBox.buttonEventExecute)
        {
            return;
        }

        _ItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _ItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();
        if(_ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled)
        {
            _ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _ItemBox.speci1Info.frame2Text + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.randomBoxCost.ToString());
        }
        // Shows the remaining ad views over the daily allowance.
        _ItemBox.transform.Find("frame3").Find("text").GetComponent<UILabel>().text = gameData.shopDt.ranItemAdverCount + "/" + gameConfig.ShopData.ranItemAdverCount_Day;

        // The argument only decides whether the inventory box is updated; the update itself goes
        // through the invenRandomItemBox field. The localized title is used as a format string
        // with the item count.
        if( _InvenBox != null )
        {
            invenRandomItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
            invenRandomItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(invenRandomItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text,gameData.invenDt.ranItemNum);
            invenRandomItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();
        }
    }

    /// <summary>
    /// On success: one item is added, the purchase counters rise, and the accumulated count is
    /// capped at ranItemDivideNum before Caculator recomputes the price. The stored string price
    /// drops the fraction; for example, 1234.9 becomes "1234".
    /// </summary>
    public void RandomBoxCalculate(ShopListBoxTemplet _ItemBox)
    {
        _ItemBox.buttonEventExecute = ReinCalculateCoin(gameData.coinDt.randomBoxCost);

        if(_ItemBox.buttonEventExecute)
        {
            GameSound.inst.ItemBuy();
            gameData.invenDt.addRanItemNum(1);
            gameData.shopDt.ranItemPurchasesNumber++;
            gameData.coinDt.randomBoxAccumNum++;

            if (gameData.coinDt.randomBoxAccumNum > gameConfig.cost.ranItemDivideNum)
            {
                gameData.coinDt.randomBoxAccumNum = (int)gameConfig.cost.ranItemDivideNum;
            }

            gameData.coinDt.float_randomBoxCost = (float)Caculator.ItemCost.RandomBoxCostRenewal();
            gameData.coinDt.randomBoxCost = ((ulong)gameData.coinDt.float_randomBoxCost).ToString();
        }
        else
        {
            uiReact.coinWarning();
        }
    }

    /// <summary>
    /// The localized text is formatted with reachStage. The price shown is fixed at 2 and must
    /// match the 2UL charged in CanonBoxCalculate.
    /// </summary>
    public void CanonBoxRenewal(ShopListBoxTemplet _ItemBox, ShopListBoxTemplet _InvenBox)
    {
        if(! _ItemBox.buttonEventExecute)
        {
            return;
        }

        _ItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _ItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();

        _ItemBox.transform.Find("frame1").Find("text").GetComponent<UILabel>().text = string.Format(_ItemBox.transform.Find("frame1").Find("text").GetComponent<UILabel>().text, gameData.userData.reachStage) ; 

        if(_ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled)
        {
            _ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _ItemBox.speci2Info.frame2Text + B2_CoinNotation.ConvetNotationChange(2UL.ToString());
        }

        if( _InvenBox != null )
        {
            invenCanonItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
            invenCanonItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();
            invenCanonItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(invenCanonItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, gameData.invenDt.canonItemNum);
            invenCanonItemBox.transform.Find("frame1").Find("text").GetComponent<UILabel>().text = string.Format(invenCanonItemBox.transform.Find("frame1").Find("text").GetComponent<UILabel>().text, gameData.userData.reachStage);
        }

    }

    /// <summary>
    /// Pays two diamonds. buttonEventExecute records the result so that CanonBoxRenewal is skipped
    /// after a failure.
    /// </summary>
    public void CanonBoxCalculate(ShopListBoxTemplet _ItemBox)
    {
        _ItemBox.buttonEventExecute = ReinCalculateDia(2UL);

        if(_ItemBox.buttonEventExecute)
        {
            GameSound.inst.ItemBuy();
            gameData.invenDt.addCanonItemNum(1);
        }
        else
        {
            uiReact.diaWarning();
        }
    }


    

    /// <summary>
    /// Uses up one daily free charge, adds the diamonds as free diamonds, and raises
    /// inAppPurchasedComplete, whose subscribers refresh the diamond label and save.
    /// </summary>
    public void FreeChargeDia( ulong _dia)
    {
        GameSound.inst.ItemGet();
        gameData.diaDt.freeDiaCount--;
        gameData.diaDt.AddFreeDia(_dia,0);

        gameFlow.inAppPurchasedComplete();
    }

    public void FreeChageDiaRenewal(ShopListBoxTemplet _ItemBox)
    {
        _ItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _ItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();

        // Shows the remaining free charges over the daily allowance.
        _ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = string.Format("{0:D}/{1:D}",gameData.diaDt.freeDiaCount, gameConfig.shopDt.freeDiaCount_Day);
    }

    /// <summary>
    /// Swaps ten diamonds for shopGetCoinValueByDia coins. A failure shows the diamond warning and
    /// leaves buttonEventExecute false, so buyCoinBoxRenewal skips.
    /// </summary>
    public void buyCoinByDiaCalculate(ShopListBoxTemplet _ItemBox)
    {
        _ItemBox.buttonEventExecute = ReinCalculateDia(10UL);
        if (_ItemBox.buttonEventExecute)
        {
            GameSound.inst.ItemBuy();
            gameData.coinDt.AddCoin(gameData.coinDt.shopGetCoinValueByDia);
            HoldingCoinDataRenewal();
        }
        else
        {
            uiReact.diaWarning();
        }
    }

    public void buyCoinBoxRenewal(ShopListBoxTemplet _box)
    {
        if(!_box.buttonEventExecute)
        {
            return;
        }

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();
        // The localized text is used as a format string, filled with the coin amount in display
        // notation.
        _box.transform.Find("frame1").Find("text").GetComponent<UILabel>().text = string.Format(_box.transform.Find("frame1").Find("text").GetComponent<UILabel>().text, B2_CoinNotation.ConvetNotationChange(gameData.coinDt.shopGetCoinValueByDia));
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = 10UL.ToString();
    }

    /// <summary>
    /// Only starts the store purchase for this product ID.
    /// </summary>
    public void ChageDia1inApp()
    {
        B2_InAppPurchaser.inst.BuyProductID("a_igbkr_0001");
    }

    /// <summary>
    /// Splits the store's localized price before its first digit onto two lines; for example,
    /// "US$4.99" becomes "US$" and "4.99". With no digit the split index stays 3. A shorter string,
    /// including the empty one used when no purchaser exists, throws in Substring; the catch
    /// swallows that and the label keeps its old text.
    /// </summary>
    public void ChageDia1BoxRenewal(ShopListBoxTemplet _box)
    {
        if (_box.transform.Find("frame1") != null)
        {
            if (_box.transform.Find("frame1").Find("title") != null)
            {
                _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
            }

            if (_box.transform.Find("frame1").Find("text") != null)
            {
                _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();
            }
        }
        try
        {
            string costStr = string.Empty;

            if (B2_InAppPurchaser.inst != null)
            {
                costStr = B2_InAppPurchaser.inst.GetProductLocalizedPrice("a_igbkr_0001");
            }

            int digitStart = 3;

            for (int i = 0; i < costStr.Length; ++i)
            {
                if (costStr[i] >= '0' && costStr[i] <= '9')
                {
                    digitStart = i;
                    break;
                }
            }

            _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = costStr.Substring(0, digitStart) + "\n" + costStr.Substring(digitStart);
        }
        catch (System.Exception)
        {

        }
    }

    public void ChageDia2inApp()
    {
        B2_InAppPurchaser.inst.BuyProductID("a_igbkr_0002");
    }

    public void ChageDia2BoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();

        string costStr = string.Empty;
        if (B2_InAppPurchaser.inst != null)
        {
            costStr = B2_InAppPurchaser.inst.GetProductLocalizedPrice("a_igbkr_0002");
        }

        // Clamping the fallback index to the length means a price with no digits never throws. An
        // empty price yields just a line break.
        int digitStart = Mathf.Min(3, costStr.Length);

        for (int i = 0; i < costStr.Length; ++i)
        {
            if (costStr[i] >= '0' && costStr[i] <= '9')
            {
                digitStart = i;
                break;
            }
        }

        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = costStr.Substring(0, digitStart) + "\n" + costStr.Substring(digitStart);
    }

    public void ChageDia3inApp()
    {
        B2_InAppPurchaser.inst.BuyProductID("a_igbkr_0003");
    }

    public void ChageDia3BoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();

        string costStr = string.Empty;
        if (B2_InAppPurchaser.inst != null)
        {
            costStr = B2_InAppPurchaser.inst.GetProductLocalizedPrice("a_igbkr_0003");
        }

        int digitStart = Mathf.Min(3, costStr.Length);

        for (int i = 0; i < costStr.Length; ++i)
        {
            if (costStr[i] >= '0' && costStr[i] <= '9')
            {
                digitStart = i;
                break;
            }
        }

        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = costStr.Substring(0, digitStart) + "\n" + costStr.Substring(digitStart);
    }

    public void ChageDia4inApp()
    {
        B2_InAppPurchaser.inst.BuyProductID("a_igbkr_0004");
    }

    public void ChageDia4BoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize();

        string costStr = string.Empty;
        if (B2_InAppPurchaser.inst != null)
        {
            costStr = B2_InAppPurchaser.inst.GetProductLocalizedPrice("a_igbkr_0004");
        }

        int digitStart = Mathf.Min(3, costStr.Length);

        for (int i = 0; i < costStr.Length ; ++i)
        {
            if (costStr[i] >= '0' && costStr[i] <= '9')
            {
                digitStart = i;
                break;
            }
        }

        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = costStr.Substring(0, digitStart) + "\n" + costStr.Substring(digitStart);
    }

    public void AdverRenewal(ShopListBoxTemplet _box)
    {
    }

    public void AdverInstall()
    {
    }

    /// <summary>
    /// Pauses music and shows a rewarded video, passing the callback through. When no ad handler
    /// exists nothing happens and the callback is never invoked, so callers' renewal and save steps
    /// do not run.
    /// </summary>
    public void AdverWatch( System.Action<bool> _endCallBackFunc )
    {
        if( AD_Handler_for_LANNEZO.inst != null )
        {
            if (GameSound.inst != null)
            {
                GameSound.inst.pauseMusic(true);
            }

            AD_Handler_for_LANNEZO.inst.showRewardVideoAD(_endCallBackFunc);
        }
    }
    #endregion

    /// <summary>
    /// On the first frame the timer is not yet active, so the daily check runs immediately and the
    /// timer starts. After that the check repeats each time the five-minute timer ends.
    /// </summary>
    void LateUpdate()
    {
        if (timeCheck_forDayChecker.isActive())
        {
            if (timeCheck_forDayChecker.isEnd(true))
            {
                gameData.userData.checkDayInfo();
                timeCheck_forDayChecker.restart();
            }
        }
        else
        {
            gameData.userData.checkDayInfo();
            timeCheck_forDayChecker.restart();
        }
    }
}
