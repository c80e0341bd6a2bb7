/*
 * Keeps the handlers of an Action delegate in caller-chosen order by rebuilding its invocation
 * list on each add or remove. m_DicAction maps the current combined delegate value to a SortedList
 * of order keys and their handlers. Each change makes a new delegate value, so every call removes
 * the entry and stores it again under the new value. The delegate is passed by ref so the rebuilt
 * value reaches the caller's field, and every change to that field must go through these two
 * methods or the stored key no longer matches.
 */
using System;
using System.Collections.Generic;

public class OrderlyDelegate
{
    public static Dictionary<Action, SortedList<int, List<Action>>> m_DicAction = new Dictionary<Action, SortedList<int, List<Action>>>();

    private static Action qt;//qt=quit，為了刪除敘述句而製造的變數。

    public OrderlyDelegate()
    {

    }

    /// <summary>
    /// 加入有排序的 delegate
    /// </summary>
    /// <param name="_registerAction">要被檢查的 function</param>
    /// <param name="_addAction">要加入的 Action</param>
    /// <param name="_iOrderly">Orderly(0~):執行的順序</param>
    /// <returns></returns>
    public static void AddOrderDelegate(ref Action _registerAction, Action _addAction, int _iOrderly)
    {
        //首次執行不會有抓到dictionary的key值，因此無法執行success()，所以直接將無用變數配置給它去清掉該值
        if (_registerAction == null)
        {
            // A null delegate cannot be a dictionary key, so the shared no-op qt is attached
            // first. Every delegate that starts out null therefore holds qt, which also runs on
            // each invoke.
            if (qt == null)
            {
                qt = () => { };
            }
            //記憶體類似：A=B+C再由C=QT刪掉相依性→A=B。
            _registerAction = _registerAction + qt;//必須寫一個沒有運用的委派事件，如：qt event & Unity Message take away。
        }

        //找不到key值
        if (!m_DicAction.ContainsKey(_registerAction))
        {
            // First registration for this delegate value: the handler is appended after whatever
            // the delegate already held. Only handlers added through this class are tracked in the
            // sorted list.
            SortedList<int, List<Action>> _actionsByOrder = new SortedList<int, List<Action>>();
            List<Action> _actions = new List<Action>();
            _actions.Add(_addAction);
            _actionsByOrder.Add(_iOrderly, _actions);

            //依Orderly順序成為新的list
            for (int i = 0; i < _actionsByOrder.Count; i++)
            {
                for (int j = 0; j < _actionsByOrder[_actionsByOrder.Keys[i]].Count; j++)
                {
                    _registerAction = _registerAction + _actionsByOrder[_actionsByOrder.Keys[i]][j];
                }
            }
            m_DicAction.Add(_registerAction, _actionsByOrder);//最後更新到新的key
        }
        else
        {
            SortedList<int, List<Action>> _actionsByOrder = m_DicAction[_registerAction];
            m_DicAction.Remove(_registerAction);

            //刪除DictionaryKey指向的所有delegate
            for (int i = 0; i < _actionsByOrder.Count; i++)
            {
                // Handlers with order keys at or above the new one are taken off. The new handler
                // joins its bucket after any handlers already there, and the removed ones are
                // appended again in key order; lower keys keep their place. Example: with A at 0
                // and C at 2, adding B at 1 removes C, then appends B and C, giving A, B, C.
                if (_actionsByOrder.Keys[i] >= _iOrderly)
                {
                    for (int j = 0; j < _actionsByOrder[_actionsByOrder.Keys[i]].Count; j++)
                    {
                        _registerAction = _registerAction - _actionsByOrder[_actionsByOrder.Keys[i]][j];
                    }
                }
            }
            //關係連結
            if (!_actionsByOrder.ContainsKey(_iOrderly))
            {
                List<Action> _actions = new List<Action>();
                _actions.Add(_addAction);
                _actionsByOrder.Add(_iOrderly, _actions);
            }
            else
            {
                _actionsByOrder[_iOrderly].Add(_addAction);
            }

            //重新依Orderly順序相加
            for (int i = 0; i < _actionsByOrder.Count; i++)
            {
                if (_actionsByOrder.Keys[i] >= _iOrderly)
                {
                    for (int j = 0; j < _actionsByOrder[_actionsByOrder.Keys[i]].Count; j++)
                    {
                        _registerAction = _registerAction + _actionsByOrder[_actionsByOrder.Keys[i]][j];
                    }
                }
            }
            m_DicAction.Add(_registerAction, _actionsByOrder);
        }
    }

    /// <summary>
    /// 刪除已經註冊的方法
    /// </summary>
    /// <param name="_registerAction">要被檢查的 function</param>
    /// <param name="_removeAction">要刪除的 Action</param>
    /// <param name="_iOrderly">Orderly(0~):欲刪除的順序</param>
    public static void RemoveOrderDelegate(ref Action _registerAction, Action _removeAction, int _iOrderly)
    {
        // The dictionary indexers throw KeyNotFoundException if this delegate value is not
        // registered or _iOrderly has no bucket.
        SortedList<int, List<Action>> _actionsByOrder = m_DicAction[_registerAction];
        m_DicAction.Remove(_registerAction);
        
        //取得對應的list事件，執行刪除方法
        List<Action> _actions = _actionsByOrder[_iOrderly];
        bool _bchk = _actionsByOrder[_iOrderly].Remove(_removeAction);
        // An emptied bucket is dropped, so its key no longer takes part in later re-ordering.
        if (_actionsByOrder[_iOrderly].Count == 0)
        {
            _actionsByOrder.Remove(_iOrderly);//清除Key值
        }
        
        // Delegate subtraction removes the handler from the invocation list, and the bucket list
        // is stored again under the resulting value.
        _registerAction = _registerAction - _removeAction;//新增新的delegate進此Key值
        m_DicAction.Add(_registerAction, _actionsByOrder);
    }
}
