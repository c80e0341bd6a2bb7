/*
 * Builds and drives the game's NGUI popup windows. Each popup is cloned from a template prefab
 * under the shop or stage UI, wired with button handlers, hidden, and later shown by the public
 * SetPopUp methods. Awake registers this instance in gameGlobal and hooks game-flow events. Start
 * hands one setup callback per popup to conditionSatisfactionThenCallback, paired with a predicate
 * that checks the parent UI object is non-null. Popup objects live in static fields, so clones are
 * shared and reused. Popups raised on shop entry go through a queue that a coroutine drains one
 * event at a time, waiting while another listed popup is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Other code reaches this component through gameGlobal.popupManager, which is set in Awake, so
/// callers depend on Awake having run.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned prefab templates. Most are cloned into the matching static field below
    /// only when that field is still null. tem_PopUpcheckScroll is cloned into a local on every
    /// Start and is held only by the closures built there.
    /// </summary>
    [Header("PopUpsTemplet")]
    public GameObject tem_PopUpcheckScroll;
    public GameObject tem_PopUpConfirmItemCount;
    public GameObject tem_PopUpFreeDia;
    public GameObject tem_PopUpUnlock;
    public GameObject tem_PopUpSetting;
    public GameObject tem_PopUpMessageConfirm;
    public GameObject tem_PopUpScore;
    public GameObject tem_PopUpPurchaseFail;
    public GameObject tem_PopUpReservation;
    public GameObject tem_PopUpLoading;
    public GameObject tem_PopUpNotConnected;
    public GameObject tem_ShowRectAD;

    [Header("PopUpLists")]
    public GameObject InvenCheckBox;

    [Header("PopUpObejct")]
    public static GameObject PopUpConfirmItemCount;
    public static GameObject PopUpAdver;
    public static GameObject PopUpUnlock;
    public static GameObject PopUpSetting;
    public static GameObject PopUpMessageConfirm;
    public static GameObject PopUpScore;
    public static GameObject PopUpPurchaseFail;
    public static GameObject PopUpReservation;
    public static GameObject PopUpNotConnected;
    public static GameObject ShowRectAD;
    public static GameObject PopupWouldSeeMovieAd;
    public static GameObject PopUpLoading;
    [System.NonSerialized]
    public EventDelegate event_PopUpInvenCheckScroll = null;
    //한번이라도 팝업이 생성한 팝업은 destroy하지 않고 setactive로 조정하면서 팝업을 연출, 이에 생성한 팝업들이 팝업 active 연출중에 다른 팝업 active연출이 겹치지 않게 하기위해 queue에 Event delegate로써 저장하여
    //이를 처리하는 방식
    Queue <EventDelegate> Queue_ShopPopUpEvent;
    /// <summary>
    /// Read-only access so other code can enqueue events. Queued events run only after
    /// shopIntroSeqFinish has started the drain coroutine.
    /// </summary>
    public Queue<EventDelegate> GQueue_ShopPopUpEvent
    {
        get { return Queue_ShopPopUpEvent; }
    }
    /// <summary>
    /// Handle of the running drain coroutine, or null when none runs. The null check in Awake's
    /// handler prevents two drains from running at once.
    /// </summary>
    Coroutine CRT_QueueShopEvent = null;
    /// <summary>
    /// The queue is created here, before any goToShop subscriber can enqueue into it. Player death
    /// opens the score popup, and the end of the shop intro starts draining queued events.
    /// </summary>
    private void Awake()
    {
        gameGlobal.popupManager = this;
        Queue_ShopPopUpEvent = new Queue<EventDelegate>();
        gameFlow.onPlayerDead += SetPopUpScore;
        gameFlow.shopIntroSeqFinish += () =>
        {
            if (CRT_QueueShopEvent == null)
            {
                CRT_QueueShopEvent = StartCoroutine(CorutinePopUpQueueShopEvent());
            }
        };
    }

    /// <summary>
    /// Checks once per frame. If no listed popup is open, it runs exactly one queued event, so a
    /// popup opened by that event blocks the next one until it is closed. Example: with two events
    /// queued, the first runs on the first free frame and the second waits until that popup is
    /// hidden. When the queue empties, the handle is cleared so the next intro end can start a new
    /// drain.
    /// </summary>
    IEnumerator CorutinePopUpQueueShopEvent()
    {
        while(Queue_ShopPopUpEvent.Count != 0)
        {
            if (CheckAnotherPopUpActive() == false)
            {
                Queue_ShopPopUpEvent.Dequeue().Execute();
            }
            yield return null;
        }
        CRT_QueueShopEvent = null;
    }
    /// <summary>
    /// Returns true when any of the seven static popups or the rect-ad popup is active. The seven
    /// are dereferenced directly, so all must already exist. ShowRectAD alone is null-checked,
    /// because its close handler destroys it and clears the field.
    /// </summary>
    bool CheckAnotherPopUpActive ()
    {
        if (PopUpConfirmItemCount.activeSelf ||
            PopUpAdver.activeSelf ||
            PopUpUnlock.activeSelf ||
            PopUpSetting.activeSelf ||
            PopUpMessageConfirm.activeSelf ||
            PopUpScore.activeSelf ||
            PopUpPurchaseFail.activeSelf)
        {
            return true;
        }

        if (ShowRectAD != null && ShowRectAD.activeSelf)
        {
            return true;
        }
        return false;
    }
    // Use this for initialization
    void Start()
    {
        // Builds the pre-game check-scroll popup under the shop once shopScript exists. Two
        // checkbox rows let the player choose to spend a random item and a cannon item before
        // play. Counts are kept in locals while the popup is open and written to gameData only on
        // the start click, so closing the popup discards the choice.
        this.conditionSatisfactionThenCallback(() => { if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true;
                                                        return false; }, () =>
        {
            UI_Shop shopToPlayPopUp = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript;

            GameObject mPopUpcheckScroll = Instantiate(tem_PopUpcheckScroll, shopToPlayPopUp.transform);
            GameObject CheckBox = Instantiate(InvenCheckBox, mPopUpcheckScroll.GetComponentInChildren<UIGrid>().transform);
            GameObject CheckBox2 = Instantiate(InvenCheckBox, mPopUpcheckScroll.GetComponentInChildren<UIGrid>().transform);

            // Title keys come from the inventory boxes' info. Their localized text carries a {0}
            // placeholder that is filled with the item count when the popup opens and on every
            // toggle.
            CheckBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = shopToPlayPopUp.InvenRandomItemBox.invenInfo.frame1Tile;
            CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = shopToPlayPopUp.InvenCanonItemBox.invenInfo.frame1Tile;
            // These working counts and the _FirstCheck flags are captured by the open, toggle and
            // start closures. While a flag is false, its toggle's onChange only sets the flag and
            // leaves the count alone.
            int _TempRanItemNum = 0;
            bool _FirstCheck = false;
            _FirstCheck = false;
            CheckBox.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = shopToPlayPopUp.InvenRandomItemBox.invenInfo.frame1IconImg;
            // startsActive false makes both toggles begin unchecked.
            CheckBox.transform.Find("frame2").GetComponent<UIToggle>().startsActive = false;
            int _TempCanonItemNum = 0;
            bool _FirstCheck2 = false;
            _FirstCheck = false;
            CheckBox2.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = shopToPlayPopUp.InvenCanonItemBox.invenInfo.frame1IconImg;
            CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().startsActive = false;
            // Shows the popup and refreshes it from current data on every open, so values from an
            // earlier open never carry over.
            event_PopUpInvenCheckScroll = new EventDelegate(() =>
            {
                mPopUpcheckScroll.SetActive(true);
                // Stage label is StageCheckPoint plus BestLoofCount times FinalStage. For example,
                // checkpoint 4, two loops and a FinalStage of 30 show 64.
                mPopUpcheckScroll.transform.Find("frame1").Find("Label_stage").GetComponent<UILabel>().text = (gameGlobal.stageManager.StageCheckPoint + (gameData.userData.BestLoofCount * gameConfig.stage.FinalStage)).ToString();

                GameSound.inst.PopupWindow();
                mPopUpcheckScroll.GetComponentInChildren<UIScrollView>().ResetPosition();

                // Both toggles are cleared so the working counts below start from the saved
                // inventory.
                CheckBox.transform.Find("frame2").GetComponent<UIToggle>().value = false;
                CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().value = false;
                _TempRanItemNum = gameData.invenDt.ranItemNum;
                // With zero items the toggle's collider is disabled, so the row cannot be clicked
                // and the count cannot be pushed below zero through it.
                if (_TempRanItemNum == 0)
                {
                    CheckBox.transform.Find("frame2").GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    CheckBox.transform.Find("frame2").GetComponent<BoxCollider2D>().enabled = true;
                }
                // OnLocalize restores the raw template from the key before string.Format runs.
                // Without it, formatting an already formatted label would find no placeholder and
                // the count would stay stale. Example: a template "{0} left" with 3 items shows "3
                // left".
                CheckBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                CheckBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(CheckBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, _TempRanItemNum);

                _TempCanonItemNum = gameData.invenDt.canonItemNum;
                if (gameData.invenDt.canonItemNum == 0)
                {
                    CheckBox2.transform.Find("frame2").GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    CheckBox2.transform.Find("frame2").GetComponent<BoxCollider2D>().enabled = true;
                }
                CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, _TempCanonItemNum);
            });

            shopToPlayPopUp.RegisterButtonEvent(shopToPlayPopUp.m_BtnReStart, event_PopUpInvenCheckScroll);

            // Checking the row reserves one item (count down) and unchecking returns it (count
            // up). For example, 3 items become 2 on check and 3 again on uncheck. The label is
            // re-formatted from the fresh template each time.
            CheckBox.transform.Find("frame2").GetComponent<UIToggle>().onChange.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                if (_TempRanItemNum >= 0 && _FirstCheck != false)
                {
                    if (CheckBox.transform.Find("frame2").GetComponent<UIToggle>().value == true)
                    {
                        _TempRanItemNum--;
                    }
                    else
                    {
                        _TempRanItemNum++;
                    }
                    CheckBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                    CheckBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(CheckBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, _TempRanItemNum);
                }
                else
                {
                    _FirstCheck = true;
                }
            }));
            
            // Same counting as the random row. Checking also shows the Warning node when
            // uiReact.canonWarning() returns true; unchecking always hides it.
            CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().onChange.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                if (_TempCanonItemNum >= 0 && _FirstCheck2 != false)
                {
                    Transform t = mPopUpcheckScroll.transform.Find("frame1").Find("Warning");
                    if (CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().value == true)
                    {
                        _TempCanonItemNum--;

                        t.gameObject.SetActive(uiReact.canonWarning());
                        t.GetComponentInChildren<UILocalize>().OnLocalize();
                    }
                    else
                    {
                        _TempCanonItemNum++;

                        t.gameObject.SetActive(false);
                    }
                    CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                    CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, _TempCanonItemNum);
                }
                else
                {
                    _FirstCheck2 = true;
                }
            }));

            // Starts play through onClick_startGame on the UI object, bound by method name. It is
            // added to the start button before the commit delegate below.
            EventDelegate goToGamePlay = new EventDelegate(((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI), "onClick_startGame");

            mPopUpcheckScroll.transform.Find("frame1").GetComponentInChildren<UIButton>().onClick.Add(goToGamePlay);

            // Writes the working counts to gameData, hides the warning, and applies the checked
            // choices to the coming run.
            mPopUpcheckScroll.transform.Find("frame1").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                gameData.invenDt.ranItemNum = _TempRanItemNum;
                gameData.invenDt.canonItemNum = _TempCanonItemNum;

                mPopUpcheckScroll.transform.Find("frame1").Find("Warning").gameObject.SetActive(false);
                // A checked random row draws one of three weapon items from the object pool at
                // this object's position. The int overload of Random.Range excludes its upper
                // bound, so the draw is 0, 1 or 2.
                if (CheckBox.transform.Find("frame2").GetComponent<UIToggle>().value == true)
                {
                    Item eatItem = null;
                    int randomItem = UnityEngine.Random.Range(0, 3);
                    
                    if (randomItem == 0)
                    {
                        eatItem = gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Machinegun, new Vector3(transform.position.x, transform.position.y, 0)).GetComponent<Item>();
                    }
                    else if (randomItem == 1)
                    {
                        eatItem = gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Rocket, new Vector3(transform.position.x, transform.position.y, 0)).GetComponent<Item>();
                    }
                    else
                    {
                        eatItem = gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Razer, new Vector3(transform.position.x, transform.position.y, 0)).GetComponent<Item>();
                    }

                    // Grade comes from one roll: up to 0.1 gives 3, above 0.1 up to 0.5 gives 2,
                    // and the rest gives 1. That is about 10%, 40% and 50%; a roll of 0.3 gives
                    // grade 2.
                    int resultGrade = 3;
                    float randGrade = UnityEngine.Random.Range(0f, 1f);
                    if (randGrade <= 0.1f)
                    {
                        resultGrade = 3;
                    }
                    else if (randGrade > 0.1f && randGrade <= 0.5f)
                    {
                        resultGrade = 2;
                    }
                    else
                    {
                        resultGrade = 1;
                    }
                    

                    // Level bands: up to 0.05 gives 5, up to 0.15 gives 4, up to 0.275 gives 3, up
                    // to 0.6 gives 2, and anything higher gives 1. That is roughly 5%, 10%, 12.5%,
                    // 32.5% and 40%; a roll of 0.2 gives level 3.
                    int itemLevel = 5;
                    float randLevel = UnityEngine.Random.Range(0f, 1f);
                    if (randLevel <= 0.05f)
                    {
                        itemLevel = 5;
                    }
                    else if (randLevel > 0.05f && randLevel <= 0.15f)
                    {
                        itemLevel = 4;
                    }
                    else if (randLevel > 0.15f && randLevel <= 0.275f)
                    {
                        itemLevel = 3;
                    }
                    else if (randLevel > 0.275f && randLevel <= 0.6f)
                    {
                        itemLevel = 2;
                    }
                    else
                    {
                        itemLevel = 1;
                    }

                    // eatItem is dereferenced here before its null check below.
                    switch (eatItem.GItemInfo.m_Type)
                    {
                        // The shop's Rein stats are recomputed from the owned weapon level plus
                        // the rolled level. For example, machine-gun level 2 and rolled level 3
                        // pass 5 to each Resize call.
                        case Item.ItemType.MACHINEGUN:
                            gameData.shopDt.GSDmgWeaponMachineRein = Bullet.ResizeDmg(Weapon.WeaponType.MACHINEGUN, gameData.playerLeveldt.machineGunLevel + itemLevel);
                            gameData.shopDt.GSMachineDurTimeRein = Bullet.ResizeMachineDurTime(gameData.playerLeveldt.machineGunLevel + itemLevel);
                            gameData.shopDt.GSMachineShotPerSecondRein = Bullet.ResizeMachineShotPerSecond(gameData.playerLeveldt.machineGunLevel + itemLevel);
                            break;
                        case Item.ItemType.ROCKET:
                            gameData.shopDt.GSDmgWeaponRocketRein = Rocket.ResizeDmg(gameData.playerLeveldt.rocketLevel + itemLevel);
                            gameData.shopDt.GSRocketShootTermRein = Rocket.ResizeShootTerm(gameData.playerLeveldt.rocketLevel + itemLevel);
                            break;
                        case Item.ItemType.RAZER:
                            gameData.shopDt.GSDmgWeaponLazerRein = Lazer.ResizeDmg(gameData.playerLeveldt.lazerLevel + itemLevel);
                            gameData.shopDt.GSLazerDurTimeRein = Lazer.ResizeDurTime(gameData.playerLeveldt.lazerLevel + itemLevel);
                            gameData.shopDt.GSLazerShotPerSecondRein = Lazer.ResizeShotPerSecond(gameData.playerLeveldt.lazerLevel + itemLevel);
                            break;
                    }
                    // The item goes into the special inventory with the rolled grade and level,
                    // and then gameFlow.eatItem is raised.
                    if (eatItem != null) gameGlobal.player.GInven.PushSpecialInven(eatItem, resultGrade, itemLevel);
                    gameFlow.eatItem();
                }

                // Ac_InitEndThanFuc is reassigned on every start click, so only the latest choice
                // applies. A checked cannon row creates a CANON weapon with float.MaxValue as its
                // first argument; otherwise the game mode's m_isIntroEnd is set to true.
                if (CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().value == true)
                {
                    gameGlobal.player.Ac_InitEndThanFuc = () =>
                    {
                        gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.CANON, float.MaxValue, 0f, 0f, 0f);
                    };
                }
                else
                {
                    gameGlobal.player.Ac_InitEndThanFuc = () =>
                    {
                        ((B2_30Mod_Main)gameGlobal.gameMod).m_isIntroEnd = true;
                    };
                }





            }));
            // The close and background buttons share this handler, which only hides the popup.
            // Nothing is written to gameData, so toggled counts are dropped.
            EventDelegate ExitPopUpcheckScroll = new EventDelegate(() =>
            {

                GameSound.inst.ButtonClick();
                mPopUpcheckScroll.SetActive(false);

            });
            mPopUpcheckScroll.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(ExitPopUpcheckScroll);
            mPopUpcheckScroll.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(ExitPopUpcheckScroll);



            // Restarting the game hides this popup as well.
            gameFlow.restartGame += () =>
            {
                mPopUpcheckScroll.SetActive(false);
            };
            // Hidden once wiring is done; it is shown only through event_PopUpInvenCheckScroll.
            mPopUpcheckScroll.SetActive(false);
        });


        // Builds the purchase-complete popup. Its frame button and its background both just hide
        // it.
        this.conditionSatisfactionThenCallback(() => {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {
            UI_Shop shopToPlayPopUp = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript;
            if (PopUpConfirmItemCount == null)
            {
                PopUpConfirmItemCount = Instantiate(tem_PopUpConfirmItemCount, shopToPlayPopUp.transform);
            }
            EventDelegate ExitPopUpConfirmUPDATE = new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                PopUpConfirmItemCount.SetActive(false);
            });
            PopUpConfirmItemCount.transform.Find("frame1").GetComponentInChildren<UIButton>().onClick.Add(ExitPopUpConfirmUPDATE);
            PopUpConfirmItemCount.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(ExitPopUpConfirmUPDATE);
            // Fixed title key, localized here once. SetPopUpConfirmItemCount localizes it again on
            // each show.
            PopUpConfirmItemCount.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = "PurchaseComplete_Popup1";
            PopUpConfirmItemCount.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();

            PopUpConfirmItemCount.SetActive(false);
        });



        // Builds the free-diamond ad popup with fixed keys for its title and two explanation
        // lines.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {
            UI_Shop shopToPlayPopUp = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript;
            if (PopUpAdver == null)
            {
                PopUpAdver = Instantiate(tem_PopUpFreeDia, shopToPlayPopUp.transform);
            }
            PopUpAdver.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = "FreeDiamond_Popup1";
            PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILocalize>().key = "FreeDiamond_Popup2";
            PopUpAdver.transform.Find("frame1").Find("explain2").GetComponent<UILocalize>().key = "FreeDiamond_Popup3";
            // Does nothing when freeDiaCount is 0. Otherwise AdverWatch is handed a callback that
            // receives a bool. When it is true, one diamond is charged, data is saved and the
            // charge box is refreshed. The popup closes either way and reopens through
            // SetPopUpAdver while free diamonds remain, e.g. 3 left, 2 after a reward, shown
            // again.
            PopUpAdver.transform.Find("frame1").Find("BTN_yes").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                if (gameData.diaDt.freeDiaCount != 0)
                {
                    shopToPlayPopUp.AdverWatch((rewardOn_) =>
                    {
                        if (rewardOn_ == true)
                        {
                            shopToPlayPopUp.FreeChargeDia(1);
                            gameData.gameDataSaveLoad.save();
                            shopToPlayPopUp.FreeChageDiaRenewal(shopToPlayPopUp.ShopFreeDiaChargeBox);
                        }
                        PopUpAdver.SetActive(false);
                        if (gameData.diaDt.freeDiaCount != 0)
                        {
                            SetPopUpAdver(shopToPlayPopUp.ShopFreeDiaChargeBox);
                        }
                    });
                }
            }));
            // The no button just hides the popup without touching the diamond count.
            PopUpAdver.transform.Find("frame1").Find("BTN_no").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                PopUpAdver.SetActive(false);
            }));
            PopUpAdver.SetActive(false);


        });


        // Builds the unlock popup. Its title key is a placeholder that SetPopUpUnLock replaces for
        // NORMAL boxes.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {
            UI_Shop shopToPlayPopUp = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript;
            if (PopUpUnlock == null)
            {

                PopUpUnlock = Instantiate(tem_PopUpUnlock, shopToPlayPopUp.transform);
            }
            PopUpUnlock.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = "PurchaseComplete_Popup1";
            PopUpUnlock.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
            // UnlockMSG gets its key here. SetPopUpUnLock localizes it and also shows its text as
            // a short message.
            PopUpUnlock.transform.Find("UnlockMSG").GetComponent<UILocalize>().key = "item_unlock";
            EventDelegate ExitPopUpUnlock = new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                PopUpUnlock.SetActive(false);
            });
            PopUpUnlock.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(ExitPopUpUnlock);
            PopUpUnlock.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(ExitPopUpUnlock);
            PopUpUnlock.SetActive(false);


        });
        // Builds the short message popup used across this class; entering the shop hides it.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {
            UI_Shop shopToPlayPopUp = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript;
            if (PopUpMessageConfirm == null)
            {
                PopUpMessageConfirm = Instantiate(tem_PopUpMessageConfirm, shopToPlayPopUp.transform);
            }
            gameFlow.goToShop += () =>
            {
                PopUpMessageConfirm.SetActive(false);
            };

            PopUpMessageConfirm.SetActive(false);


        });

        // Builds the settings popup, which switches between a Setting panel and a Language panel
        // inside one frame.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {

            UI_Shop shopToPlayPopUp = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript;
            if (PopUpSetting == null)
            {
                PopUpSetting = Instantiate(tem_PopUpSetting, shopToPlayPopUp.transform);
            }

            // Of the two panels, the close handler and the language button keep exactly one
            // visible. The frame height is animated between the two widgets' heights on each swap.
            Transform _frame = PopUpSetting.transform.Find("frame1");
            Transform _Setting = PopUpSetting.transform.Find("frame1").Find("Setting");
            Transform _Language = PopUpSetting.transform.Find("frame1").Find("Language");

            // Shared close logic for the close button, the background, the help button and the
            // credit button.
            EventDelegate _closeEvent = new EventDelegate(() =>
            {
                // The click sound plays only when a message popup was showing.
                if (PopUpMessageConfirm.activeSelf == true)
                {
                    GameSound.inst.ButtonClick();
                    PopUpMessageConfirm.SetActive(false);
                }
                // From the Setting panel, close ends the whole popup. From the Language panel it
                // steps back to Setting instead of closing.
                if (_Setting.gameObject.activeSelf == true)
                {
                    PopUpSetting.SetActive(false);
                }
                else if (_Language.gameObject.activeSelf == true)
                {
                    _Setting.gameObject.SetActive(true);
                    _Language.gameObject.SetActive(false);
                    _Setting.Find("title").GetComponent<UILocalize>().OnLocalize();
                    SetPopUpMessageConfirm(_Setting.Find("title").GetComponent<UILabel>().text);

                    // Height animates from the Language widget's height to the Setting widget's
                    // height. The language button drives the same UIWidgetSizeAni the other way.
                    _frame.GetComponent<UIWidgetSizeAni>().m_iHeightFrom = _Language.GetComponent<UIWidget>().height;
                    _frame.GetComponent<UIWidgetSizeAni>().m_iHeightTo = _Setting.GetComponent<UIWidget>().height;
                    _frame.GetComponent<UIWidgetSizeAni>().Tweening();
                    _Setting.Find("title").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_bgmSND").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_fxSND").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_pushAlarm").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_credit").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_achievement").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_readerBoard").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_save").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_load").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_language").GetComponent<UILocalize>().OnLocalize();
                    _Setting.Find("SET_clientCentre").GetComponent<UILocalize>().OnLocalize();
                }
            });

            // Keys are assigned here and resolved later by the OnLocalize calls in SetPopUpSetting
            // and the panel swaps.
            _Setting.Find("title").GetComponent<UILocalize>().key = "Setting_Set";
            _Setting.Find("SET_bgmSND").GetComponent<UILocalize>().key = "Setting_BGM";
            UIButton _bgmSND = _Setting.Find("SET_bgmSND").GetComponentInChildren<UIButton>();
            // Swapping normalSprite and disabledSprite flips the icon on each click, in step with
            // toggling the music mute.
            _bgmSND.onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                string tempString = _bgmSND.normalSprite;
                _bgmSND.normalSprite = _bgmSND.disabledSprite;
                _bgmSND.disabledSprite = tempString;
                if (GameSound.inst != null)
                {
                    GameSound.inst.bgmMuteReversal();
                }
            }));
            _Setting.Find("SET_fxSND").GetComponent<UILocalize>().key = "Setting_FX";
            UIButton _fxSND = _Setting.Find("SET_fxSND").GetComponentInChildren<UIButton>();
            // Toggles both sound-effect groups, so one button mutes or unmutes every effect
            // together.
            _fxSND.onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                string tempString = _fxSND.normalSprite;
                _fxSND.normalSprite = _fxSND.disabledSprite;
                _fxSND.disabledSprite = tempString;
                if (GameSound.inst != null)
                {
                    GameSound.inst.generFxMuteReversal();
                    GameSound.inst.limitFxMuteReversal();
                }
            }));
            _Setting.Find("SET_slotPos").GetComponent<UILocalize>().key = "Setting_ItemSlot1";
            UIButton _btnR = _Setting.Find("SET_slotPos").Find("btnR").GetComponent<UIButton>();
            UIButton _btnL = _Setting.Find("SET_slotPos").Find("btnL").GetComponent<UIButton>();
            // Clearing tweenTarget stops NGUI's button state colors from overriding the sprite
            // colors set by hand below.
            _btnR.tweenTarget = null;
            _btnL.tweenTarget = null;

            // Right button: full alpha on R, 0.3 on L, and isSlotPosChange false. The left button
            // does the opposite. SetPopUpSetting re-applies the same colors from the saved flag.
            _btnR.onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                _btnR.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                _btnL.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.3f);
                gameData.userData.isSlotPosChange = false;

            }));
            _btnL.onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                _btnR.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.3f);
                _btnL.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                gameData.userData.isSlotPosChange = true;
            }));
            _Setting.Find("SET_language").GetComponent<UILocalize>().key = "Setting_Language";
            // Shows the row's label as a message, swaps to the Language panel and animates the
            // frame from Setting's height to Language's height.
            _Setting.Find("SET_language").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                SetPopUpMessageConfirm(_Setting.Find("SET_language").GetComponent<UILabel>().text);
                _Setting.gameObject.SetActive(false);
                _Language.gameObject.SetActive(true);
                _frame.GetComponent<UIWidgetSizeAni>().m_iHeightFrom = _Setting.GetComponent<UIWidget>().height;
                _frame.GetComponent<UIWidgetSizeAni>().m_iHeightTo = _Language.GetComponent<UIWidget>().height;
                _frame.GetComponent<UIWidgetSizeAni>().Tweening();
                _Language.Find("title").GetComponent<UILocalize>().OnLocalize();
            }));
            _Setting.Find("SET_clientCentre").GetComponent<UILocalize>().key = "Setting_Help";
            // The message shows on every platform, but the help page opens only on Android and
            // iPhone. There the web close bar is shown and settings are closed. A language outside
            // the five cases opens no page but still closes settings.
            _Setting.Find("SET_clientCentre").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                SetPopUpMessageConfirm(_Setting.Find("SET_clientCentre").GetComponent<UILabel>().text);
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    shopToPlayPopUp.m_BTNWebClose.SetActive(true);
                    switch (Localization.language)
                    {
                        case "Korean":
                            WebView.inst.WatchWebView (WebView.inst.URL_krHelp);
                            break;
                        case "Japanese":
                            WebView.inst.WatchWebView(WebView.inst.URL_jpHelp);
                            break;
                        case "English":
                            WebView.inst.WatchWebView(WebView.inst.URL_enHelp);
                            break;
                        case "Chinese":
                            WebView.inst.WatchWebView(WebView.inst.URL_chHelp);
                            break;
                        case "Taiwan":
                            WebView.inst.WatchWebView(WebView.inst.URL_twHelp);
                            break;
                    }
                    _closeEvent.Execute();
                }
            }));
            // Credits: UI_Credit.onClick_bkg undoes each step (music mute, settings reopened).
            _Setting.Find("SET_credit").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                _closeEvent.Execute();
                GameSound.inst.bgmMuteReversal();
                gameFlow.goToCredit();
            }));
            // Achievements and leaderboard open through gameGlobal.gameCenter after the click
            // sound.
            _Setting.Find("SET_achievement").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                gameGlobal.gameCenter.showAchievements();
            }));
            _Setting.Find("SET_readerBoard").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                gameGlobal.gameCenter.showLeaderboard();
            }));
            // The web bar's close button destroys the web view, hides the bar and reopens settings
            // through SetPopUpSetting. Its back button only navigates the web view back.
            shopToPlayPopUp.m_BTNWebClose.transform.Find("BTN_close").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                WebView.inst.OnDestroyWatchingWeb();
                shopToPlayPopUp.m_BTNWebClose.SetActive(false);
                SetPopUpSetting();
            }));
            shopToPlayPopUp.m_BTNWebClose.transform.Find("BTN_back").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                WebView.inst.onGoBack();
            }));

            _Language.Find("title").GetComponent<UILocalize>().key = "Setting_Language";
            // Localization.language is set first so the title re-localizes in the new language.
            // Then the button shows the title as a message, swaps the UI font, stores the choice
            // in userData, refreshes shop text and raises changeLanguage when it has subscribers.
            // Korean and English share ChangeFontKorean; Chinese and Taiwanese share
            // ChangeFontOthers.
            _Language.Find("SET_Korean").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                Localization.language = "Korean";
                _Language.Find("title").GetComponent<UILocalize>().OnLocalize();
                SetPopUpMessageConfirm(_Language.Find("title").GetComponent<UILabel>().text);
                ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).ChangeFontKorean();
                gameData.userData.language = gameData.UserData.GameLanguage.Korean;
                uiReact.renewalShopInfo();

                if (gameFlow.changeLanguage != null)
                {
                    gameFlow.changeLanguage();
                }

            }));
            _Language.Find("SET_Japanese").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                Localization.language = "Japanese";
                _Language.Find("title").GetComponent<UILocalize>().OnLocalize();
                SetPopUpMessageConfirm(_Language.Find("title").GetComponent<UILabel>().text);
                ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).ChangeFontJapan();
                gameData.userData.language = gameData.UserData.GameLanguage.Japanese;
                uiReact.renewalShopInfo();

                if (gameFlow.changeLanguage != null)
                {
                    gameFlow.changeLanguage();
                }

            }));
            _Language.Find("SET_English").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                Localization.language = "English";
                _Language.Find("title").GetComponent<UILocalize>().OnLocalize();
                SetPopUpMessageConfirm(_Language.Find("title").GetComponent<UILabel>().text);
                ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).ChangeFontKorean();
                gameData.userData.language = gameData.UserData.GameLanguage.English;
                uiReact.renewalShopInfo();

                if (gameFlow.changeLanguage != null)
                {
                    gameFlow.changeLanguage();
                }

            }));
            _Language.Find("SET_Chinese").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                Localization.language = "Chinese";
                _Language.Find("title").GetComponent<UILocalize>().OnLocalize();
                SetPopUpMessageConfirm(_Language.Find("title").GetComponent<UILabel>().text);
                ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).ChangeFontOthers();
                gameData.userData.language = gameData.UserData.GameLanguage.Chinese;
                uiReact.renewalShopInfo();

                if (gameFlow.changeLanguage != null)
                {
                    gameFlow.changeLanguage();
                }

            }));
            _Language.Find("SET_Taiwanese").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                Localization.language = "Taiwan";
                _Language.Find("title").GetComponent<UILocalize>().OnLocalize();
                SetPopUpMessageConfirm(_Language.Find("title").GetComponent<UILabel>().text);
                ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).ChangeFontOthers();
                gameData.userData.language = gameData.UserData.GameLanguage.Taiwan;
                uiReact.renewalShopInfo();

                if (gameFlow.changeLanguage != null)
                {
                    gameFlow.changeLanguage();
                }

            }));

            // Both buttons run _closeEvent, so on the language panel they step back rather than
            // close.
            PopUpSetting.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(_closeEvent);
            PopUpSetting.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(_closeEvent);



            PopUpSetting.SetActive(false);

        });

        // The score popup is parented under stageUi instead of the shop, so its predicate waits on
        // stageUi.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).stageUi != null) return true; return false;
        }, () =>
        {
            if (PopUpScore == null)
            {
                PopUpScore = Instantiate(tem_PopUpScore, ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).stageUi.transform);
            }
            Transform mFrame = PopUpScore.transform.Find("frame1");
            // All three buttons close the popup and end the run with GameEndReason.TimeOver.
            EventDelegate SawScore = new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                PopUpScore.SetActive(false);
                gameFlow.stopGame(GameEndReason.TimeOver);
            });

            PopUpScore.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(SawScore);
            PopUpScore.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(SawScore);
            PopUpScore.transform.Find("BTN_Next").GetComponent<UIButton>().onClick.Add(SawScore);
            PopUpScore.SetActive(false);


        });


        // Builds the purchase-failure popup with a default title key. SetPopUpPurchaseFail
        // replaces the key on each show, and entering the shop hides the popup.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {
            UI_Shop shopToPlayPopUp = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript;
            if (PopUpPurchaseFail == null)
            {
                PopUpPurchaseFail = Instantiate(tem_PopUpPurchaseFail, shopToPlayPopUp.transform);
            }
            Transform frame1 = PopUpPurchaseFail.transform.Find("frame1");
            frame1.Find("title").GetComponent<UILocalize>().key = "PurchaseFail";
            gameFlow.goToShop += () =>
            {
                PopUpPurchaseFail.SetActive(false);
            };

            PopUpPurchaseFail.SetActive(false);
        });




        // Builds the reservation reward popup; both the close button and the background hide it.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {
            if (PopUpReservation == null)
            {
                PopUpReservation = Instantiate(tem_PopUpReservation, ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript.transform);
            }

            Transform frame1 = PopUpReservation.transform.Find("frame1");
            EventDelegate ExitPopUpReservation = new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                PopUpReservation.SetActive(false);

            });
            PopUpReservation.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(ExitPopUpReservation);
            PopUpReservation.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(ExitPopUpReservation);

            // The reservation popup is queued only when shopEnterTotalCount is exactly 1, so it
            // waits until the drain coroutine finds no other popup open. It goes through
            // gameGlobal.popupManager, which Awake set to this instance.
            gameFlow.goToShop += () =>
            {
                if (gameConfig.opt.shopEnterTotalCount == 1)
                {
                    gameGlobal.popupManager.GQueue_ShopPopUpEvent.Enqueue(new EventDelegate(() =>
                    {
                        gameGlobal.popupManager.SetPopUpReservation();
                    }));
                }
            };
            PopUpReservation.SetActive(false);
        });



        // Builds the loading popup with a fixed title key and leaves it hidden until
        // SetPopUpLoading.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {
            if (PopUpLoading == null)
            {
                PopUpLoading = Instantiate(tem_PopUpLoading, ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript.transform);
            }

            Transform frame1 = PopUpLoading.transform.Find("frame1");
            frame1.Find("title").GetComponent<UILocalize>().key = "Loading_announce";

            PopUpLoading.SetActive(false);
        });
        // Builds the not-connected popup; its OK button and background both hide it.
        this.conditionSatisfactionThenCallback(() =>
        {
            if (((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript != null) return true; return false;
        }, () =>
        {
            if (PopUpNotConnected == null)
            {
                PopUpNotConnected = Instantiate(tem_PopUpNotConnected, ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript.transform);
            }

            Transform frame1 = PopUpNotConnected.transform.Find("frame1");
            EventDelegate ExitPopUpNotConnected = new EventDelegate(() =>
            {
                GameSound.inst.ButtonClick();
                PopUpNotConnected.SetActive(false);

            });
            frame1.Find("BTN_ok").GetComponent<UIButton>().onClick.Add(ExitPopUpNotConnected);
            PopUpNotConnected.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(ExitPopUpNotConnected);

            PopUpNotConnected.SetActive(false);
        });



        // Hands ShowRectAD_Popup to uiReact as its rect-ad delegate. This is set directly rather
        // than after a shop check; the method reads shopScript itself when it creates the popup.
        uiReact.showAD_RectType = ShowRectAD_Popup;
    }

    /// <summary>
    /// Deactivating first when the popup is already shown makes SetActive(true) raise OnEnable
    /// again, so enable-driven effects restart. Most SetPopUp methods here follow the same pattern.
    /// </summary>
    public void SetPopUpNotConnect()
    {
        if (PopUpNotConnected.activeSelf == true)
        {
            PopUpNotConnected.SetActive(false);
        }
        GameSound.inst.PopupWindow();
        PopUpNotConnected.SetActive(true);
    }

    /// <summary>
    /// Re-localizes the title before showing, so a language change made after setup is picked up.
    /// </summary>
    public void SetPopUpLoading ()
    {
        if (PopUpLoading.activeSelf == true)
        {
            PopUpLoading.SetActive(false);
        }
        GameSound.inst.PopupWindow();
        Transform frame1 = PopUpLoading.transform.Find("frame1");
        
        frame1.Find("title").GetComponent<UILocalize>().OnLocalize();
        PopUpLoading.SetActive(true);
    }

    /// <summary>
    /// Fills the reward labels with fixed text, "X 5000" and "X 3", on every show.
    /// </summary>
    public void SetPopUpReservation()
    {
        if (PopUpReservation.activeSelf == true)
        {
            PopUpReservation.SetActive(false);
        }
        GameSound.inst.PopupWindow();
        Transform frame1 = PopUpReservation.transform.Find("frame1");

        frame1.Find("content1").Find("text").GetComponent<UILabel>().text = "X " + "5000";
        frame1.Find("content2").Find("text").GetComponent<UILabel>().text = "X " + 3.ToString();
        
        PopUpReservation.SetActive(true);
    }

    /// <summary>
    /// Bound to onPlayerDead in Awake. Updates the best coin record before reading it, then shows
    /// best and current coins. This run's coins use F0, which rounds to a whole number, e.g. 299.6
    /// shows "300".
    /// </summary>
    public void SetPopUpScore()
    {
        if (PopUpScore.activeSelf == true)
        {
            PopUpScore.SetActive(false);
        }
        GameSound.inst.PopupWindow();
        Transform mFrame = PopUpScore.transform.Find("frame1");
        gameData.coinDt.RenewalBestGetCoin();
        mFrame.Find("bestScore").Find("text").GetComponent<UILabel>().text = (B2_CoinNotation.ConvetNotationChange(gameData.coinDt.bestGetCoin));
        mFrame.Find("thisTimeScore").Find("text").GetComponent<UILabel>().text = (B2_CoinNotation.ConvetNotationChange(gameData.coinDt.getCoin.ToString("F0")));
        // With a nonzero present score, the accumulated label is filled after wait1Sec plus
        // shortTime, using PlusNumString on the present score and this run's coins as whole-number
        // strings. Otherwise it shows this run's coins right away.
        if (gameData.coinDt.GetPressentScore != 0)
        {
            this.waitThenCallback(gameConfig.timeDur.wait1Sec + gameConfig.timeDur.shortTime, () =>
            {
                mFrame.Find("accumulateScore").Find("text").GetComponent<UILabel>().text = (B2_CoinNotation.ConvetNotationChange(B2_CoinNotation.PlusNumString(gameData.coinDt.GetPressentScore.ToString("F0"), gameData.coinDt.getCoin.ToString("F0"))));
            });
        }
        else
        {
            mFrame.Find("accumulateScore").Find("text").GetComponent<UILabel>().text = (B2_CoinNotation.ConvetNotationChange(gameData.coinDt.getCoin.ToString("F0")));
        }
        PopUpScore.SetActive(true);
    }

    /// <summary>
    /// Re-localizes the Setting panel labels, shows the panel title as a message, and restores the
    /// slot button colors from isSlotPosChange before showing the popup.
    /// </summary>
    public void SetPopUpSetting()
    {
        if (PopUpSetting.activeSelf == true)
        {
            PopUpSetting.SetActive(false);
        }
        GameSound.inst.PopupWindow();
        Transform _Setting = PopUpSetting.transform.Find("frame1").Find("Setting");
        _Setting.Find("title").GetComponent<UILocalize>().OnLocalize();
        _Setting.Find("SET_bgmSND").GetComponent<UILocalize>().OnLocalize();
        _Setting.Find("SET_fxSND").GetComponent<UILocalize>().OnLocalize();
        _Setting.Find("SET_slotPos").GetComponent<UILocalize>().OnLocalize();
        _Setting.Find("SET_language").GetComponent<UILocalize>().OnLocalize();
        _Setting.Find("SET_clientCentre").GetComponent<UILocalize>().OnLocalize();
        SetPopUpMessageConfirm(_Setting.Find("title").GetComponent<UILabel>().text);
        UIButton _btnR = _Setting.Find("SET_slotPos").Find("btnR").GetComponent<UIButton>();
        UIButton _btnL = _Setting.Find("SET_slotPos").Find("btnL").GetComponent<UIButton>();
        _btnR.GetComponentInChildren<UILocalize>().OnLocalize();
        _btnL.GetComponentInChildren<UILocalize>().OnLocalize();
        if (gameData.userData.isSlotPosChange == false)
        {
            _btnR.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
            _btnL.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.3f);
        }
        else
        {
            _btnR.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.3f);
            _btnL.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
        }
        PopUpSetting.SetActive(true);
    }

    /// <summary>
    /// Hides the message popup first, just as SetPopUpMessageConfirm hides this one, so at most one
    /// of the two is shown. The title comes from the given key.
    /// </summary>
    public void SetPopUpPurchaseFail(string _localizeKey)
    {
        if (PopUpMessageConfirm.activeSelf == true)
        {
            PopUpMessageConfirm.SetActive(false);
        }
        if (PopUpPurchaseFail.activeSelf == true)
        {
            PopUpPurchaseFail.SetActive(false);
        }
        
        GameSound.inst.PopupWindow();
        PopUpPurchaseFail.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = _localizeKey;
        PopUpPurchaseFail.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();

        PopUpPurchaseFail.SetActive(true);

        // endPopup is handed to the frame's alpha animation and is the only step here that
        // deactivates the popup. The frame size and title alpha animations run beside it with 2f
        // and 1.8f.
        EventDelegate endPopup = new EventDelegate(() =>
        {
            PopUpPurchaseFail.SetActive(false);
        });

        PopUpPurchaseFail.transform.Find("frame1").GetComponent<UIAlphaAni>().InversTweening(2.2f, endPopup);
        PopUpPurchaseFail.transform.Find("frame1").GetComponent<UIWidgetSizeAni>().InversTweening(2f);
        PopUpPurchaseFail.transform.Find("frame1").Find("title").GetComponent<UIAlphaAni>().InversTweening(1.8f, null);
    }

    /// <summary>
    /// Sets the label text directly rather than a key, so callers pass text that is already
    /// localized, usually another label's text.
    /// </summary>
    public void SetPopUpMessageConfirm(string _message)
    {
        if (PopUpPurchaseFail.activeSelf == true)
        {
            PopUpPurchaseFail.SetActive(false);
        }
        if (PopUpMessageConfirm.activeSelf == true)
        {
            PopUpMessageConfirm.SetActive(false);
        }

        GameSound.inst.PopupWindow();
        PopUpMessageConfirm.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = _message;

        PopUpMessageConfirm.SetActive(true);

        // As with the purchase-failure popup, endPopup is handed to the frame's alpha animation
        // and is the only step that hides the popup.
        EventDelegate endPopup = new EventDelegate(() =>
        {
            PopUpMessageConfirm.SetActive(false);
        });

        PopUpMessageConfirm.transform.Find("frame1").GetComponent<UIAlphaAni>().InversTweening(2.2f, endPopup);
        PopUpMessageConfirm.transform.Find("frame1").GetComponent<UIWidgetSizeAni>().InversTweening(2f);
    }

    /// <summary>
    /// Returns without showing when the box's buttonEventExecute is not true. Only SPECIAL1 and
    /// SPECIAL2 refill the image and text, e.g. title "Bomb" and count 3 give "Bomb 3". Other types
    /// show whatever the popup last held.
    /// </summary>
    public void SetPopUpConfirmItemCount(ShopListBoxTemplet _ItemBox, int _iCount)
    {
        if (_ItemBox.buttonEventExecute != true)
        {
            return;
        }
        GameSound.inst.PopupWindow();
        PopUpConfirmItemCount.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        switch (_ItemBox.type)
        {
            case ShopListBoxTemplet.TempletType.SPECIAL1:
                PopUpConfirmItemCount.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.speci1Info.frame1IconImg;
                PopUpConfirmItemCount.transform.Find("frame1").Find("explain1").GetComponent<UILabel>().text = _ItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " " + _iCount.ToString();
                break;
            case ShopListBoxTemplet.TempletType.SPECIAL2:
                PopUpConfirmItemCount.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.speci2Info.frame1IconImg;
                PopUpConfirmItemCount.transform.Find("frame1").Find("explain1").GetComponent<UILabel>().text = _ItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " " + _iCount.ToString();
                break;
        }
        PopUpConfirmItemCount.SetActive(true);

    }


    /// <summary>
    /// Same buttonEventExecute gate. For SHOP boxes, explain1 is re-localized before the count is
    /// appended, so repeated shows don't stack counts; 4 free diamonds append " 4".
    /// </summary>
    public void SetPopUpAdver(ShopListBoxTemplet _ItemBox)
    {
        if (_ItemBox.buttonEventExecute != true)
        {
            return;
        }
        GameSound.inst.PopupWindow();
        switch (_ItemBox.type)
        {
            case ShopListBoxTemplet.TempletType.SHOP:
                PopUpAdver.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.shopInfo.frame1IconImg;
                PopUpAdver.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILocalize>().OnLocalize();
                PopUpAdver.transform.Find("frame1").Find("explain2").GetComponent<UILocalize>().OnLocalize();
                PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILabel>().text = PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILabel>().text + " " + gameData.diaDt.freeDiaCount.ToString();
                break;
        }
        PopUpAdver.SetActive(true);
    }



    /// <summary>
    /// Only NORMAL boxes are filled: title key, icon, three stat images, and three stat lines
    /// formatted with {0:N}. That format adds group separators and two decimals, e.g. 1234.5 shows
    /// "1,234.50" under an English culture.
    /// </summary>
    public void SetPopUpUnLock(ShopListBoxTemplet _ItemBox, Weapon.WeaponType _type)
    {
        GameSound.inst.PopupWindow();
        Transform popupBox = PopUpUnlock.transform.Find("frame1");
        switch (_ItemBox.type)
        {
            case ShopListBoxTemplet.TempletType.NORMAL:
                popupBox.Find("title").GetComponent<UILocalize>().key = _ItemBox.norInfo.frame1Title;
                popupBox.Find("title").GetComponent<UILocalize>().OnLocalize();
                PopUpUnlock.transform.Find("UnlockMSG").GetComponent<UILocalize>().OnLocalize();
                popupBox.Find("img").GetComponent<UISprite>().spriteName = _ItemBox.norInfo.frame1IconImg;
                popupBox.Find("explain1").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.norInfo.explain1Img;
                popupBox.Find("explain2").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.norInfo.explain2Img;
                popupBox.Find("explain3").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.norInfo.explain3Img;
                switch (_type)
                {
                    case Weapon.WeaponType.MACHINEGUN:
                        popupBox.Find("explain1").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponMachine);
                        popupBox.Find("explain2").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain2Text + "{0:N}", gameData.userData.machineDurTime);
                        popupBox.Find("explain3").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain3Text + "{0:N}", gameData.userData.machineShotPerSecond);
                        // The flag is OR'd into itemUnLock, so unlocks of other weapons are kept.
                        gameData.userData.itemUnLock = gameData.userData.itemUnLock | gameData.UserData.ItemUnLock.Machine;

                        break;
                    case Weapon.WeaponType.ROCKET:
                        popupBox.Find("explain1").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponRocket);
                        popupBox.Find("explain2").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain2Text + "{0:N}", gameConfig.weapon.rocket.totalShootTime);
                        popupBox.Find("explain3").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain3Text + "{0:N}", gameData.userData.rocketTotleCount / gameConfig.weapon.rocket.totalShootTime);
                        gameData.userData.itemUnLock = gameData.userData.itemUnLock | gameData.UserData.ItemUnLock.Rocket;
                        break;
                    case Weapon.WeaponType.LAZER:
                        popupBox.Find("explain1").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponLazer);
                        popupBox.Find("explain2").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain2Text + "{0:N}", gameData.userData.lazerDurTime);
                        popupBox.Find("explain3").Find("title").GetComponent<UILabel>().text = string.Format(_ItemBox.norInfo.explain3Text + "{0:N}", gameData.userData.lazerShotPerSecond);
                        gameData.userData.itemUnLock = gameData.userData.itemUnLock | gameData.UserData.ItemUnLock.Lazer;
                        break;
                }
                // UnlockMSG was localized above, so its current text is shown as a message before
                // shop info is refreshed.
                SetPopUpMessageConfirm(PopUpUnlock.transform.Find("UnlockMSG").GetComponent<UILabel>().text);
                uiReact.renewalShopInfo();
                break;
        }
        PopUpUnlock.SetActive(true);
    }

    /// <summary>
    /// Creates the rect-ad popup under the shop when none exists, adds close handlers to both
    /// buttons, shows the ad and activates the popup.
    /// </summary>
    public void ShowRectAD_Popup(bool tempBoolVar_)
    {
        if (ShowRectAD == null)
        {
            UI_Shop shopToPlayPopUp = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript;
            ShowRectAD = Instantiate(tem_ShowRectAD, shopToPlayPopUp.transform);
        }
        // The field is cleared before Destroy because Destroy takes effect only at the end of the
        // frame. Until then activeSelf would still be true, and CheckAnotherPopUpActive would
        // treat the popup as open. A null field also makes the next call create a fresh clone.
        EventDelegate ExitShowRectAD = new EventDelegate(() =>
        {
            AD_Handler_for_LANNEZO.inst.hideRectAD();
            GameObject destoryShowRectAD = ShowRectAD;
            ShowRectAD = null;
            Destroy(destoryShowRectAD);
        });

        ShowRectAD.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(ExitShowRectAD);
        ShowRectAD.transform.Find("BTN_close").GetComponent<UIButton>().onClick.Add(ExitShowRectAD);
        GameSound.inst.PopupWindow();
        AD_Handler_for_LANNEZO.inst.showRectAD();
        ShowRectAD.SetActive(true);
    }
}
