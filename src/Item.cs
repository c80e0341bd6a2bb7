/*
 * Controls a pickup that launches in a random direction, bursts to a faster speed and slows back,
 * and bounces off the stage edges until it falls below the stage or the shop opens. Awake keeps
 * only the configured type and icon name and measures the scaled box collider. OnEnable sets
 * direction and speed through SetDir and SetMoveSpeed, which also write the rigidbody velocity,
 * and then starts the acceleration coroutine. A static check queues unlock popups for the machine
 * gun, rocket and laser at fixed stages.
 */
using UnityEngine;
using System.Collections;

public class Item : MonoBehaviour
{
    [System.Serializable]
    public struct ItemInfo
    {
        public Vector2 m_vDir;
        public float m_fSpeed;
        public float m_fAccell;
        public float m_fCollHeight;
        public float m_fCollWidth;
        public bool m_isLive;

        public string m_IconName;
        public ItemType m_Type;
    }
    public enum ItemType
    {
        MACHINEGUN = 0,
        ROCKET,
        RAZER,
        CANON,
        END
    }

    // getter - setter
    public ItemInfo GItemInfo
    {
        get { return m_ItemInfo; }
    }
    public Rigidbody2D GRigi2D
    {
        get { return m_Rigi2D; }
    }
    // 변수
    [SerializeField]
    protected ItemInfo m_ItemInfo = new ItemInfo();

    protected BoxCollider2D m_BXC2D = null;
    protected Rigidbody2D m_Rigi2D = null;

	Coroutine _temp = null;
    /// <summary>
    /// Holds the running acceleration coroutine so a new burst can stop the old one.
    /// </summary>
    Coroutine m_CRTAccell = null;
    void OnEnable()
    {   
        Vector2 _temp = Random.insideUnitCircle;
        // Fixes the vertical part at ±0.8 before normalising, so the pickup never starts flat;
        // e.g. (0.3, -0.1) becomes (0.3, -0.8). Mathf.Sign returns 1 for zero, so a zero y goes
        // upward.
        _temp.y = Mathf.Sign(_temp.y) * 0.8f;
        SetDir(_temp);
        SetMoveSpeed(2f);

        m_ItemInfo.m_fAccell = 5f;
        ImpulseAccell();
    }
    public void ImpulseAccell()
    {
        // Stops any running burst so that only one coroutine writes the velocity.
        if (m_CRTAccell != null)
        {
            StopCoroutine(m_CRTAccell);
            m_CRTAccell = null;
        }
        m_CRTAccell = StartCoroutine(StartAccell());
    }
    /// <summary>
    /// Each frame adds the extra speed and then lowers it by 2^t − 1, with t growing at half of
    /// elapsed time, so the first frame loses nothing and the slowdown speeds up. Once the extra
    /// reaches zero the base speed is restored.
    /// </summary>
    IEnumerator StartAccell()
    {
        float _tempAccell = m_ItemInfo.m_fAccell;
        float _fTime = 0f;

        while (true)
        {
            m_Rigi2D.velocity = m_ItemInfo.m_vDir * (m_ItemInfo.m_fSpeed + _tempAccell);
            _tempAccell -= (Mathf.Pow(2, _fTime) - 1);
            
            _fTime += Time.deltaTime * 0.5f;
            
            if (_tempAccell <= 0f)
            {
                m_Rigi2D.velocity = m_ItemInfo.m_vDir * m_ItemInfo.m_fSpeed;
                break;
            }
            yield return null;
        }

        m_CRTAccell = null;
    }

    void Awake()
    {
        // Keeps type and icon name from the inspector and clears every other field.
        ItemInfo _temp = m_ItemInfo;
        m_ItemInfo = new ItemInfo();
        m_ItemInfo.m_Type = _temp.m_Type;
        m_ItemInfo.m_IconName = _temp.m_IconName;
        m_Rigi2D = GetComponent<Rigidbody2D>();
        m_BXC2D = GetComponent<BoxCollider2D>();

        m_ItemInfo.m_fCollWidth = m_BXC2D.size.x * transform.localScale.x;
        m_ItemInfo.m_fCollHeight = m_BXC2D.size.y * transform.localScale.y;
    }
    void Start()
    {
        gameFlow.goToShop += Extinction;
    }
    public void SetDir(Vector2 _vDir)
    {
        m_ItemInfo.m_vDir = new Vector2(_vDir.x, _vDir.y).normalized;
        m_Rigi2D.velocity = m_ItemInfo.m_vDir * m_ItemInfo.m_fSpeed;
    }
    public void SetMoveSpeed(float _fSpeed)
    {
        m_ItemInfo.m_fSpeed = _fSpeed;
        m_Rigi2D.velocity = m_ItemInfo.m_vDir * m_ItemInfo.m_fSpeed;
    }
    void Update()
    {
        // The bottom limit is three times minStagePosy and uses the full height, while the other
        // edges use half the size.
        if (transform.position.y - m_ItemInfo.m_fCollHeight <= gameConfig.stage.minStagePosy * 3f)
        {
            Extinction();
        }
        // A side is flipped only while the pickup moves toward that edge, so it does not flip back
        // while it still overlaps the edge next frame.
        if (transform.position.y + m_ItemInfo.m_fCollHeight * 0.5f >= gameConfig.stage.maxStagePosy && Mathf.Sign(m_ItemInfo.m_vDir.y) == 1f)
        {
            SetDir(new Vector2(m_ItemInfo.m_vDir.x, -1f * m_ItemInfo.m_vDir.y));
        }
        if (transform.position.x - m_ItemInfo.m_fCollWidth * 0.5f <= gameConfig.stage.minStagePosx && Mathf.Sign(m_ItemInfo.m_vDir.x) == -1f)
        {
            SetDir(new Vector2(-1f * m_ItemInfo.m_vDir.x, m_ItemInfo.m_vDir.y));
        }
        if (transform.position.x + m_ItemInfo.m_fCollWidth * 0.5f >= gameConfig.stage.maxStagePosx && Mathf.Sign(m_ItemInfo.m_vDir.x) == 1f)
        {
            SetDir(new Vector2(-1f * m_ItemInfo.m_vDir.x, m_ItemInfo.m_vDir.y));
        }
    }
    public void DurationTimeCallback(float time)
    {
        AppTools.DurationTimeCallback(this, time, () => 
        {
            // 원하는 방향으로 힘주기
            m_Rigi2D.AddForceAtPosition(m_ItemInfo.m_vDir * Time.deltaTime * 10f, transform.position + Random.insideUnitSphere * 0.5f, ForceMode2D.Impulse);
        });
    }
    public void Extinction()
    {
        gameGlobal.objectPool.deactiveObject(gameObject);
    }
    /// <summary>
    /// At stages 6, 11 and 16, a popup is queued when masking itemUnLock with that weapon's flag
    /// equals AllLock.
    /// </summary>
    public static void CheckUnLockItem()
    {
        switch (gameData.userData.curStage)
        {
            case 6:
                if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) == gameData.UserData.ItemUnLock.AllLock)
                {
                    gameGlobal.popupManager.GQueue_ShopPopUpEvent.Enqueue(new EventDelegate(() =>
                        {
                            gameGlobal.popupManager.SetPopUpUnLock((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript.GItemMachineBox, Weapon.WeaponType.MACHINEGUN);
                        }));
                }
                break;
            case 11:
                if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) == gameData.UserData.ItemUnLock.AllLock)
                {
                    gameGlobal.popupManager.GQueue_ShopPopUpEvent.Enqueue(new EventDelegate(() =>
                    {
                        gameGlobal.popupManager.SetPopUpUnLock((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript.GItemRocketBox, Weapon.WeaponType.ROCKET);
                    }));
                    
                }
                break;
            case 16:
                if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) == gameData.UserData.ItemUnLock.AllLock)
                {
                    gameGlobal.popupManager.GQueue_ShopPopUpEvent.Enqueue(new EventDelegate(() =>
                    {
                        gameGlobal.popupManager.SetPopUpUnLock((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript.GItemLazerBox, Weapon.WeaponType.LAZER);
                    }));
                    
                }
                break;
        }
    }
}
