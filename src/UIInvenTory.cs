/*
 * Mirrors the in-game inventory into two sets of NGUI slots. The fixed slots (m_Slots,
 * m_SpecialSlot) can be flipped to the other side of the screen. The inside slots are lined up on
 * the player's horizontal screen position. Awake captures the fixed slots' original positions,
 * resolves the special slots' children and subscribes to game events; Start adds touch handlers
 * that hide inside slots while a touch is held and show the occupied ones when it ends. UpdateSlot
 * and UpdateSpecialSlot copy item state into the widgets, and the click handlers pop an item and
 * hand its type to the weapon manager.
 */
using UnityEngine;

public class UIInvenTory : MonoBehaviour {

    public InvenTory m_InGameInven;

    public GameObject[] m_Slots;
    public GameObject m_SpecialSlot;

    /// <summary>
    /// Gates both click handlers: false until uiReact.stagePlay fires, and cleared again by
    /// uiReact.goToShop.
    /// </summary>
    bool m_isActiveButtonSlot = false;

    [Header("Inside")]
    public GameObject[] m_InsideSlots;
    public GameObject m_InsideSpecialSlot;
    [Header("Fx")]
    public GameObject m_FxFrame;

    Transform SpecialSlot_BTN;
    Transform SpecialSlot_Label_Amount;
    Transform SpecialSlot_Label_Reinforce;
    Transform SpecialSlot_frameWitget;
    Transform insideSpecialSlot_BTN;
    Transform insideSpecialSlot_Label_Amount;
    Transform insideSpecialSlot_Label_Reinforce;
    Transform insideSpecialSlot_frameWitget;

    /// <summary>
    /// World-space x and y of each fixed slot as found in Awake; CheckSlotStage rebuilds positions
    /// from these, so repeated calls do not compound the flip.
    /// </summary>
    Vector2[] vSlotOriPos;
    Vector2 vSpecialSlotOriPos;
	
	void Awake () 
    {
        vSlotOriPos = new Vector2[m_Slots.Length];

        for (int i = 0; i < vSlotOriPos.Length; i++)
        {
            vSlotOriPos[i] = new Vector2(m_Slots[i].transform.position.x, m_Slots[i].transform.position.y);
        }

        vSpecialSlotOriPos = new Vector2(m_SpecialSlot.transform.position.x, m_SpecialSlot.transform.position.y);

        // Restarting the game re-applies the slot side, picking up any change to
        // gameData.userData.isSlotPosChange.
        gameFlow.restartGame += CheckSlotStage;

        uiReact.stagePlay +=
            delegate
            {
                m_isActiveButtonSlot = true;
            };

        uiReact.goToShop +=
            delegate
            {
                m_isActiveButtonSlot = false;

                m_SpecialSlot.SetActive(false);
                m_InsideSpecialSlot.SetActive(false);
                for (int i = 0; i < m_InsideSlots.Length; i++)
                {
                    m_InsideSlots[i].SetActive(false);
                }

                // This loop indexes m_Slots by the item count, so m_Slots needs at least
                // GItemList.Count entries; only the sprites are hidden and the buttons are left as
                // they are.
                for (int i = 0; i < m_InGameInven.GItemList.Count; i++)
                {
                    m_Slots[i].GetComponent<UISprite>().enabled = false;
                }

            };

        

        m_SpecialSlot.SetActive(false);
        m_InsideSpecialSlot.SetActive(false);

        // Transform.Find returns null for a missing child name, and UpdateSpecialSlot uses these
        // without checks, so both special slot objects need children with exactly these names.
        SpecialSlot_BTN = m_SpecialSlot.transform.Find("BTN_");
        SpecialSlot_Label_Amount = m_SpecialSlot.transform.Find("Label_amount");
        SpecialSlot_Label_Reinforce = m_SpecialSlot.transform.Find("Label_reinforce");
        SpecialSlot_frameWitget = m_SpecialSlot.transform.Find("frameWiget");

        insideSpecialSlot_BTN = m_InsideSpecialSlot.transform.Find("BTN_");
        insideSpecialSlot_Label_Amount = m_InsideSpecialSlot.transform.Find("Label_amount");
        insideSpecialSlot_Label_Reinforce = m_InsideSpecialSlot.transform.Find("Label_reinforce");
        insideSpecialSlot_frameWitget = m_InsideSpecialSlot.transform.Find("frameWiget");

        for (int i = 0; i < m_InsideSlots.Length; i++)
        {
            m_InsideSlots[i].SetActive(false);
        }
    }
	
	void Start () 
    {
        gameGlobal.keyManager.touchBegin +=
            delegate
            {
                // Touches are ignored unless the current game mode, cast to B2_30Mod_Main, reports
                // m_isPlaying.
                if ((gameGlobal.gameMod as B2_30Mod_Main).m_isPlaying == false)
                {
                    return;
                }

                // Only a touch still held after 0.3 s hides the inside slots; a shorter tap leaves
                // them as they are.
                AppTools.waitThenCallback(this, 0.3f, () =>
                {
                    if (gameGlobal.keyManager.m_TouchInfo.end == false)
                    {
                        for (int i = 0; i < m_InsideSlots.Length; i++)
                        {
                            m_InsideSlots[i].SetActive(false);
                        }
                        m_InsideSpecialSlot.SetActive(false);
                    }
                });

                // The repositioning is handed to AppTools.DurationTimeCallback with 0.3 s. It
                // moves occupied inside slots but never changes their active state, which touchEnd
                // restores.
                AppTools.DurationTimeCallback(this, 0.3f, () =>
                {
                    Vector3 screenPos = Vector3.zero;

                    if (m_InGameInven.GSpecialSlot1.m_isEmpty == true)
                    {
                        // Projecting the player through the main camera to viewport coordinates
                        // and back through the UI camera gives the player's position in UI world
                        // space. Only its x is used, so each slot keeps its own y and z.
                        screenPos = Camera.main.WorldToViewportPoint(gameGlobal.player.transform.position);
                        screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
                    }
                    else
                    {
                        // With a special item present, the regular inside slots are offset by
                        // (-0.7, -1.2) from the player and the special one by (0.7, 1.2), putting
                        // them on opposite sides. With no special item, the regular slots centre
                        // on the player.
                        screenPos = Camera.main.WorldToViewportPoint(gameGlobal.player.transform.position + new Vector3(-0.7f, -1.2f, 0));
                        screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
                    }

                    for (int i = 0; i < m_InsideSlots.Length; i++)
                    {
                        if (m_InGameInven.GItemList[i].m_isEmpty == false)
                        {
                            m_InsideSlots[i].transform.position = new Vector3(screenPos.x, m_InsideSlots[i].transform.position.y, m_InsideSlots[i].transform.position.z);
                        }
                    }

                    if (m_InGameInven.GSpecialSlot1.m_isEmpty == false)
                    {
                        // The special inside slot centres on the player when item 0 is empty; only
                        // item 0 is checked, not the other regular items.
                        if (m_InGameInven.GItemList[0].m_isEmpty == true)
                        {
                            screenPos = Camera.main.WorldToViewportPoint(gameGlobal.player.transform.position);
                            screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
                        }
                        else
                        {
                            screenPos = Camera.main.WorldToViewportPoint(gameGlobal.player.transform.position + new Vector3(0.7f, 1.2f, 0));
                            screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
                        }
                        
                        m_InsideSpecialSlot.transform.position = new Vector3(screenPos.x, m_InsideSpecialSlot.transform.position.y, m_InsideSpecialSlot.transform.position.z);
                    }
                });
            };

        gameGlobal.keyManager.touchEnd +=
            delegate
            {
                if ((gameGlobal.gameMod as B2_30Mod_Main).m_isPlaying == false)
                {
                    return;
                }

                Vector3 screenPos = Vector3.zero;

                if (m_InGameInven.GSpecialSlot1.m_isEmpty == true)
                {
                    screenPos = Camera.main.WorldToViewportPoint(gameGlobal.player.transform.position);
                    screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
                }
                else
                {
                    screenPos = Camera.main.WorldToViewportPoint(gameGlobal.player.transform.position + new Vector3(-0.7f, -1.2f, 0));
                    screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
                }

                // Indexing GItemList by the inside-slot index needs GItemList.Count to be at least
                // m_InsideSlots.Length; empty entries are left as they were rather than
                // deactivated here.
                for (int i = 0; i < m_InsideSlots.Length; i++)
                {
                    if (m_InGameInven.GItemList[i].m_isEmpty == false)
                    {
                        m_InsideSlots[i].SetActive(true);
                        m_InsideSlots[i].transform.position = new Vector3(screenPos.x, m_InsideSlots[i].transform.position.y, m_InsideSlots[i].transform.position.z);
                    }
                }

                if (m_InGameInven.GSpecialSlot1.m_isEmpty == false)
                {
                    if (m_InGameInven.GItemList[0].m_isEmpty == true)
                    {
                        screenPos = Camera.main.WorldToViewportPoint(gameGlobal.player.transform.position);
                        screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
                    }
                    else
                    {
                        screenPos = Camera.main.WorldToViewportPoint(gameGlobal.player.transform.position + new Vector3(0.7f, 1.2f, 0));
                        screenPos = UICamera.mainCamera.ViewportToWorldPoint(screenPos);
                    }

                    m_InsideSpecialSlot.SetActive(true);
                    m_InsideSpecialSlot.transform.position = new Vector3(screenPos.x, m_InsideSpecialSlot.transform.position.y, m_InsideSpecialSlot.transform.position.z);
                }
            };

        // Applies the saved side once at start, after Awake has captured the original positions
        // this depends on.
        CheckSlotStage();
	}

    void CheckSlotStage()  // 좌우 
    {
        // The flip negates x about world x = 0 and forces z to 0; for example a slot captured at
        // (1.2, -0.8) moves to (-1.2, -0.8, 0).
        if (gameData.userData.isSlotPosChange)
        {
            for (int i = 0; i < m_Slots.Length; i++)
            {
                m_Slots[i].transform.position = new Vector3(-1.0f * vSlotOriPos[i].x, vSlotOriPos[i].y, 0.0f);
            }
            m_SpecialSlot.transform.position = new Vector3(-1.0f * vSpecialSlotOriPos.x, vSpecialSlotOriPos.y, 0.0f);
        }
        else
        {
            for (int i = 0; i < m_Slots.Length; i++)
            {
                m_Slots[i].transform.position = new Vector3(vSlotOriPos[i].x, vSlotOriPos[i].y, 0.0f);
            }
            m_SpecialSlot.transform.position = new Vector3(vSpecialSlotOriPos.x, vSpecialSlotOriPos.y, 0.0f);
        }
    }

    /// <summary>
    /// Enables the sprite and button of each occupied fixed slot, with the item's icon as
    /// normalSprite, and disables them for empty ones; slots missing either component are skipped.
    /// </summary>
    public void UpdateSlot()
    {
	    for (int i = 0; i < m_InGameInven.GItemList.Count; i++)
	    {
            if (m_Slots[i].GetComponent<UISprite>() != null && m_Slots[i].GetComponent<UIButton>() != null)
            {
                if (m_InGameInven.GItemList[i].m_isEmpty == true)
                {
                    m_Slots[i].GetComponent<UISprite>().enabled = false;
                    m_Slots[i].GetComponent<UIButton>().enabled = false;
                }
                else
                {
                    m_Slots[i].GetComponent<UISprite>().enabled = true;
                    m_Slots[i].GetComponent<UIButton>().enabled = true;
                    m_Slots[i].GetComponent<UIButton>().normalSprite = m_InGameInven.GItemList[i].m_IconName;
                }
            }
	    }

        for (int i = 0; i < m_InsideSlots.Length; i++)
        {
            if (m_InsideSlots[i].GetComponent<UISprite>() != null && m_InsideSlots[i].GetComponent<UIButton>() != null)
            {
                // Inside slots are only ever deactivated here, never activated; an occupied one
                // gets its icon now but becomes visible on the next touchEnd.
                if (m_InGameInven.GItemList[i].m_isEmpty == true)
                {
                    m_InsideSlots[i].SetActive(false);
                }
                else
                {
                    m_InsideSlots[i].GetComponent<UIButton>().normalSprite = m_InGameInven.GItemList[i].m_IconName;
                }
            }
        }
    }

    /// <summary>
    /// Keeps both special slots in step with GSpecialSlot1. Icons are updated only when a slot goes
    /// from hidden to shown, and the amount and reinforce labels on every call.
    /// </summary>
    public void UpdateSpecialSlot()
    {
        if (m_SpecialSlot != null)
        {
            if (m_InGameInven.GSpecialSlot1.m_isEmpty == true)
            {
                SpecialSlot_BTN.gameObject.GetComponent<UISprite>().enabled = false;
                SpecialSlot_BTN.gameObject.GetComponent<UIButton>().enabled = false;
                SpecialSlot_BTN.gameObject.SetActive(false);
                SpecialSlot_Label_Amount.gameObject.SetActive(false);
                SpecialSlot_Label_Reinforce.gameObject.SetActive(false);

                // The fixed special slot fades out instead of vanishing: reverse size and alpha
                // tweens on the frame start after 1 s, and the slot is deactivated when the alpha
                // tween's onFinished fires.
                if (m_SpecialSlot.activeSelf == true)
                {
                    SpecialSlot_frameWitget.GetComponent<UIWidgetSizeAni>().InversTweening(1.0f);
                    SpecialSlot_frameWitget.GetComponent<UIAlphaAni>().InversTweening(1.0f, new EventDelegate(() => { m_SpecialSlot.SetActive(false); }));
                }
            }
            else
            {
                if (m_SpecialSlot.activeSelf == false)
                {
                    SpecialSlot_BTN.gameObject.GetComponent<UISprite>().enabled = true;
                    SpecialSlot_BTN.gameObject.GetComponent<UIButton>().enabled = true;
                    SpecialSlot_BTN.gameObject.GetComponent<UISprite>().spriteName = m_InGameInven.GSpecialSlot1.m_IconName;
                    SpecialSlot_BTN.gameObject.GetComponent<UIButton>().normalSprite = m_InGameInven.GSpecialSlot1.m_IconName;
                    SpecialSlot_BTN.gameObject.SetActive(true);
                    SpecialSlot_Label_Amount.gameObject.SetActive(true);
                    SpecialSlot_Label_Reinforce.gameObject.SetActive(true);

                    // The wait is registered on gameGlobal.gameUI, and activation of m_SpecialSlot
                    // is held until this component is active and enabled.
                    AppTools.conditionSatisfactionThenCallback(gameGlobal.gameUI, () =>
                    {
                        if (isActiveAndEnabled == true)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }, () =>
                    {
                        m_SpecialSlot.SetActive(true);
                    });
                }

                SpecialSlot_Label_Amount.gameObject.GetComponent<UILabel>().text =
                    m_InGameInven.GSpecialSlot1.m_iAmount.ToString();
                // Example: amount 3 and reinforce 2 show as "3" and "+2".
                SpecialSlot_Label_Reinforce.gameObject.GetComponent<UILabel>().text =
                    "+" + m_InGameInven.GSpecialSlot1.m_iReinforce.ToString();
            }
        }

        if (m_InsideSpecialSlot != null)
        {
            if (m_InGameInven.GSpecialSlot1.m_isEmpty == true)
            {
                insideSpecialSlot_BTN.gameObject.SetActive(false);
                insideSpecialSlot_Label_Amount.gameObject.SetActive(false);
                insideSpecialSlot_Label_Reinforce.gameObject.SetActive(false);

                // The inside special slot is hidden at once with no fade; when occupied, only its
                // children are switched on here and touchEnd activates the slot itself.
                if (m_InsideSpecialSlot.activeSelf == true)
                {
                    m_InsideSpecialSlot.SetActive(false);
                }
            }
            else
            {
                if (m_InsideSpecialSlot.activeSelf == false)
                {
                    insideSpecialSlot_BTN.gameObject.GetComponent<UISprite>().spriteName = m_InGameInven.GSpecialSlot1.m_IconName;
                    insideSpecialSlot_BTN.gameObject.GetComponent<UIButton>().normalSprite = m_InGameInven.GSpecialSlot1.m_IconName;
                    insideSpecialSlot_BTN.gameObject.SetActive(true);
                    insideSpecialSlot_Label_Amount.gameObject.SetActive(true);
                    insideSpecialSlot_Label_Reinforce.gameObject.SetActive(true);
                }

                insideSpecialSlot_Label_Amount.gameObject.GetComponent<UILabel>().text =
                    m_InGameInven.GSpecialSlot1.m_iAmount.ToString();
                insideSpecialSlot_Label_Reinforce.gameObject.GetComponent<UILabel>().text =
                    "+" + m_InGameInven.GSpecialSlot1.m_iReinforce.ToString();
            }
        }
    }

    /// <summary>
    /// Matching _obj against both m_Slots[i] and m_InsideSlots[i] needs m_InsideSlots to be at
    /// least as long as m_Slots; the loop does not stop after a match.
    /// </summary>
    public void OnClickSlot(GameObject _obj)
    {
        if (m_isActiveButtonSlot == true)
        {
            for (int i = 0; i < m_Slots.Length; i++)
            {
                if (m_Slots[i].gameObject == _obj || m_InsideSlots[i].gameObject == _obj)
                {
                    if (m_FxFrame != null)
                    {
                        // The effect frame is always inactive when SetActive(true) runs, so it
                        // goes through OnEnable again and restarts at the clicked slot.
                        if (m_FxFrame.activeSelf == true)
                        {
                            m_FxFrame.SetActive(false);
                        }

                        m_FxFrame.transform.position = new Vector3(_obj.transform.position.x, _obj.transform.position.y, _obj.transform.position.z);
                        m_FxFrame.SetActive(true);
                    }

                    // PopInven(i) decides the item type. Machine gun and laser get damage,
                    // duration and shots per second from gameData.userData, and the rocket gets
                    // damage and shoot term with zeros for the rest. Any other type spawns
                    // nothing.
                    Item.ItemType iPopTye = m_InGameInven.PopInven(i);

                    switch (iPopTye)
                    {
                        case Item.ItemType.MACHINEGUN:
                            gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.MACHINEGUN, gameData.userData.dmgWeaponMachine
                                                                      , gameData.userData.machineDurTime, gameData.userData.machineShotPerSecond, 0.0f);
                            break;
                        case Item.ItemType.ROCKET:
                            gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.ROCKET, gameData.userData.dmgWeaponRocket
                                                                      , 0.0f, 0.0f, gameData.userData.rocketShootTerm);

                            break;
                        case Item.ItemType.RAZER:
                            gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.RAZER, gameData.userData.dmgWeaponLazer
                                                                      , gameData.userData.lazerDurTime, gameData.userData.lazerShotPerSecond, 0.0f);

                            break;
                    }
                }
            }

            // UpdateSlot runs after every click while active, even when no slot matched.
            UpdateSlot();
        }
    }
    /// <summary>
    /// Same flow as OnClickSlot for the special slot, but weapon stats come from the reinforced
    /// values in gameData.shopDt. UpdateSpecialSlot afterwards starts the fade-out if the slot is
    /// now empty.
    /// </summary>
    public void OnClickSpecialSlot(GameObject _obj)
    {
        if (m_isActiveButtonSlot == true)
        {
            if (m_SpecialSlot.gameObject == _obj || m_InsideSpecialSlot.gameObject == _obj)
            {
                if (m_FxFrame != null)
                {
                    if (m_FxFrame.activeSelf == true)
                    {
                        m_FxFrame.SetActive(false);
                    }

                    m_FxFrame.transform.position = new Vector3(_obj.transform.position.x, _obj.transform.position.y, _obj.transform.position.z);
                    m_FxFrame.SetActive(true);
                }

                Item.ItemType iPopTye = m_InGameInven.PopSpecialInven();
                
                switch (iPopTye)
                {
                    case Item.ItemType.MACHINEGUN:
                        gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.MACHINEGUN, gameData.shopDt.GSDmgWeaponMachineRein
                                                                  , gameData.shopDt.GSMachineDurTimeRein, gameData.shopDt.GSMachineShotPerSecondRein, 0.0f);
                        break;
                    case Item.ItemType.ROCKET:
                        gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.ROCKET, gameData.shopDt.GSDmgWeaponRocketRein
                                                                  , 0.0f, 0.0f, gameData.shopDt.GSRocketShootTermRein);

                        break;
                    case Item.ItemType.RAZER:
                        gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.RAZER, gameData.shopDt.GSDmgWeaponLazerRein
                                                                  , gameData.shopDt.GSLazerDurTimeRein, gameData.shopDt.GSLazerShotPerSecondRein, 0.0f);
                        break;
                }
            }

            UpdateSpecialSlot();
        }
    }
}
