/*
 * Keeps a fixed row of item slots and one special slot that counts uses. Awake builds both once;
 * normal pushes fill the first empty slot, and when every slot is full the oldest item is dropped
 * so the new one goes in last. Pops return the stored item type or END when there is nothing to
 * give, and a reset only marks slots empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvenTory : MonoBehaviour
{
    public class Slot
    {
        public Item.ItemType m_type;
        public string m_IconName;
        /// <summary>
        /// CreateInven marks every new slot empty, so this default applies only to slots made
        /// elsewhere.
        /// </summary>
        public bool m_isEmpty = false;
    }

    public class SpecialSlot
    {
        public Item.ItemType m_type;
        public string m_IconName;
        public int m_iAmount = 0;   // 개수
        public int m_iReinforce = 0;    // 인벤토리 강화 개수
        public bool m_isEmpty = false;
    }

    // getter - setter
    public List<Slot> GItemList
    {
        get { return m_ItemList; }
    }
    public SpecialSlot GSpecialSlot1
    {
        get { return m_SpecialSlot; }
    }
    // 변수
    List<Slot> m_ItemList = null;

    /// <summary>
    /// Read once in Awake as the slot count, then rewritten by CreateInven.
    /// </summary>
    public int m_iSlot = 0;

    SpecialSlot m_SpecialSlot = null;


    void Awake()
    {
        CreateInven(m_iSlot);
        CreateSpecialInven();
    }
    /// <summary>
    /// Runs only once; later calls keep the existing slot.
    /// </summary>
    public void CreateSpecialInven()
    {
        if (m_SpecialSlot != null)
        {
            return;
        }
        m_SpecialSlot = new SpecialSlot();
        m_SpecialSlot.m_isEmpty = true;
    }
    /// <summary>
    /// Overwrites whatever the special slot held, including any remaining amount.
    /// </summary>
    public void PushSpecialInven(Item _item, int _iAmount, int _iReinforce)
    {
        if (m_SpecialSlot == null)
        {
            return;
        }

        m_SpecialSlot.m_type = _item.GItemInfo.m_Type;
        m_SpecialSlot.m_IconName = _item.GItemInfo.m_IconName;
        m_SpecialSlot.m_iAmount = _iAmount;
        m_SpecialSlot.m_iReinforce = _iReinforce;
        m_SpecialSlot.m_isEmpty = false;
    }
    /// <summary>
    /// Each pop uses one charge; e.g. amount 2 returns the type twice and the second pop marks the
    /// slot empty. An empty slot returns END.
    /// </summary>
    public Item.ItemType PopSpecialInven()
    {
        if (m_SpecialSlot == null)
        {
            return Item.ItemType.END;
        }
        if (m_SpecialSlot != null && !m_SpecialSlot.m_isEmpty)
        {
            m_SpecialSlot.m_iAmount--;
            if (m_SpecialSlot.m_iAmount == 0)
            {
                m_SpecialSlot.m_isEmpty = true;
            }
            return m_SpecialSlot.m_type;
        }
        return Item.ItemType.END;
    }
    /// <summary>
    /// Does nothing once a list exists, so the slot count cannot be changed later.
    /// </summary>
    public void CreateInven(int _iSlotCount)
    {
        if (m_ItemList != null)
        {
            return;
        }
        m_ItemList = new List<Slot>(_iSlotCount);
        m_iSlot = _iSlotCount;
        for (int i = 0; i < _iSlotCount; ++i)
        {
            Slot _temp = new Slot();
            _temp.m_isEmpty = true;
            m_ItemList.Add(_temp);
        }
    }
    public void PushInven(Item _item)
    {
        if (m_ItemList == null)
        {
            return;
        }

        for (int i = 0; i < m_iSlot; ++i)
        {
            if (m_ItemList[i] != null)
            {
                if (m_ItemList[i].m_isEmpty) // 비어있는 인벤에 추가
                {
                    m_ItemList[i].m_type = _item.GItemInfo.m_Type;
                    m_ItemList[i].m_IconName = _item.GItemInfo.m_IconName;
                    m_ItemList[i].m_isEmpty = false;
                    return;
                }
            }
        }
        // 리스트에 여유 공간이 없을 때는 한 칸씩 땡겨준다.
        for(int i = 1; i < m_iSlot; ++i)
        {
            m_ItemList[i - 1].m_type = m_ItemList[i].m_type;
            m_ItemList[i - 1].m_IconName = m_ItemList[i].m_IconName;
        }
        // 마지막 슬롯은 현재 얻은 아이템으로
        m_ItemList[m_iSlot - 1].m_type = _item.GItemInfo.m_Type;
        m_ItemList[m_iSlot - 1].m_IconName = _item.GItemInfo.m_IconName;
    }
    public Item.ItemType PopInven(int _iSlotNum)
    {
        if (m_ItemList == null)
        {
            return Item.ItemType.END;
        }

        if (m_ItemList[_iSlotNum] != null)
        {
            // The type is left in place and only the flag changes, so a second pop of the same
            // slot returns END.
            if (!m_ItemList[_iSlotNum].m_isEmpty)
            {
                m_ItemList[_iSlotNum].m_isEmpty = true;
                return m_ItemList[_iSlotNum].m_type;
            }
        }

        return Item.ItemType.END;
    }
    /// <summary>
    /// Types and icon names are kept; only the empty flags are reset.
    /// </summary>
    public void ResetInven()
    {
        for (int _i = 0; _i < m_ItemList.Count; ++_i)
        {
            m_ItemList[_i].m_isEmpty = true;
        }

        if (m_SpecialSlot != null)
        {
            m_SpecialSlot.m_isEmpty = true;
        }
    }
}
