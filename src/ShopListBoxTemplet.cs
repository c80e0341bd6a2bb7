/*
 * Fills one shop list box from one of six info classes and wires its buttons. SetInfo writes the
 * frame1 fields common to every info class, casts the info to the class that matches the
 * TempletType and writes that class's extra children. CheckUnlock later acts only on boxes given
 * NORMAL info. Each setter finds a child by slash path and does nothing when the child, its
 * component or the value is missing, so a null field leaves the prefab's content in place. SetInfo
 * also adds the last main-button delegate to uiReact.renewalShopInfo, so invoking that delegate
 * runs it again.
 */
using System;
using UnityEngine;

/// <summary>
/// One box of a shop list. SetInfo fills its children by name: frame1 (img, title, text,
/// explain1..3 with img and text), frame2 (icon sprite and main button, text = price), frame3 (icon
/// sprite and second button, text) and the unLock overlay (explain1, explain2).
/// </summary>
public class ShopListBoxTemplet : MonoBehaviour
{
    /// <summary>
    /// Chooses the class SetInfo casts the info to; info of any other class makes that cast throw
    /// InvalidCastException.
    /// </summary>
    public enum TempletType
    {
        NORMAL,
        ADVER,
        SPECIAL1,
        SPECIAL2,
        INVEN,
        SHOP,
    }

    /// <summary>
    /// SetInfo writes these three before its type switch. NormalInfo and AdverInfo never set
    /// frame1Text, so it stays null and frame1/text keeps its prefab value.
    /// </summary>
    public class baseShopTempletInfo
    {
        public string frame1IconImg;
        public string frame1Title;
        public string frame1Text;
    }

    public class NormalInfo : baseShopTempletInfo
    {
        public string frame2IconImg, frame2Title;
        public string explain1Img, explain1Text, explain2Img, explain2Text, explain3Img, explain3Text;
        /// <summary>
        /// unLockframe2IconImg is the frame2 sprite CheckUnlock shows while the box is locked;
        /// frame2IconImg is shown once it is unlocked.
        /// </summary>
        public string unLockExplain1, unLockExplain2, unLockframe2IconImg;

        public NormalInfo(string _frame1IconImg, string _frame1Title, string _frame2IconImg, string _frame2Text,
            string _explain1Img, string _explain1Text, string _explain2Img, string _explain2Text, string _explain3Img, string _explain3Text,
            string _unLockExplain1, string _unLockExplain2, string _unLockframe2IconImg)
        {
            frame1IconImg = _frame1IconImg; frame1Title = _frame1Title;
            // The price prefix is read as frame2Title.
            frame2IconImg = _frame2IconImg; frame2Title = _frame2Text;
            explain1Img = _explain1Img; explain1Text = _explain1Text;
            explain2Img = _explain2Img; explain2Text = _explain2Text;
            explain3Img = _explain3Img; explain3Text = _explain3Text;
            unLockExplain1 = _unLockExplain1; unLockExplain2 = _unLockExplain2; unLockframe2IconImg = _unLockframe2IconImg;
        }
    }

    /// <summary>
    /// For ADVER, SetInfo writes nothing past the frame1 image and title.
    /// </summary>
    public class AdverInfo : baseShopTempletInfo
    {
        public AdverInfo(string _frame1IconImg, string _frame1Title)
        {
            frame1IconImg = _frame1IconImg; frame1Title = _frame1Title;
        }
    }

    public class Special1 : baseShopTempletInfo
    {
        /// <summary>
        /// The frame3 pair goes to the second button's sprite and its label.
        /// </summary>
        public string frame2IconImg, frame2Text, frame3IconImg, frame3Text;

        public Special1(string _frame1IconImg, string _frame1Title, string _frame1Text, string _frame2IconImg, string _frame2Text,
            string _frame3IconImg, string _frame3Text)
        {
            frame1IconImg = _frame1IconImg; frame1Title = _frame1Title; frame1Text = _frame1Text;
            frame2IconImg = _frame2IconImg; frame2Text = _frame2Text;
            frame3IconImg = _frame3IconImg; frame3Text = _frame3Text;
        }
    }

    public class Special2 : baseShopTempletInfo
    {
        public string frame2IconImg, frame2Text;

        public Special2(string _frame1IconImg, string _frame1Title, string _frame1Text, string _frame2IconImg, string _frame2Text)
        {
            frame1IconImg = _frame1IconImg; frame1Title = _frame1Title; frame1Text = _frame1Text;
            frame2IconImg = _frame2IconImg; frame2Text = _frame2Text;
        }
    }

    public class Inventory : baseShopTempletInfo
    {
        // The title key is read as frame1Tile.
        public string frame1Tile;

        public Inventory(string _frame1IconImg, string _frame1Title, string _frame1Text)
        {
            frame1IconImg = _frame1IconImg; frame1Title = _frame1Title; frame1Tile = _frame1Title; frame1Text = _frame1Text;
        }
    }

    public class Shop : baseShopTempletInfo
    {
        public string frame2IconImg, frame2Text;
        public bool useFrameGold;

        public Shop(string _frame1IconImg, string _frame1Title, string _frame1Text, string _frame2IconImg, string _frame2Text, bool _useFrameGold)
        {
            frame1IconImg = _frame1IconImg; frame1Title = _frame1Title; frame1Text = _frame1Text;
            frame2IconImg = _frame2IconImg; frame2Text = _frame2Text; useFrameGold = _useFrameGold;
        }
    }

    public TempletType type;
    /// <summary>
    /// Only the field matching the type of the latest SetInfo call is assigned; the others keep
    /// whatever an earlier call left in them.
    /// </summary>
    public NormalInfo norInfo;
    public AdverInfo adverInfo;
    public Special1 speci1Info;
    public Special2 speci2Info;
    public Inventory invenInfo;
    public Shop shopInfo;

    /// <summary>
    /// Overlay CheckUnlock shows while the box is locked. Awake fills it from the child named
    /// unLock when it is not already set.
    /// </summary>
    public GameObject unLock;
    // Set by the buy handlers; the handlers after them on the same click read it.
    public bool buttonEventExecute = true;

    /// <summary>
    /// Kept so OnEnable can run it again each time the box becomes active.
    /// </summary>
    private Action m_InitCallFuc;

    void Awake()
    {
        // When the field is unset and there is no unLock child, unLock stays null and CheckUnlock
        // then switches only the frame2 sprite.
        if (unLock == null && transform.Find("unLock") != null)
        {
            unLock = transform.Find("unLock").gameObject;
        }
    }

    void OnEnable()
    {
        if (m_InitCallFuc != null)
        {
            // Runs on every activation after SetInitCallFuc, not only the first, so the callback
            // runs once per activation.
            m_InitCallFuc();
        }
    }

    /// <summary>
    /// Runs the callback now if the box is shown, and each time it is shown.
    /// </summary>
    public void SetInitCallFuc(Action _callFuc)
    {
        m_InitCallFuc = _callFuc;
        // Uses activeInHierarchy rather than activeSelf, so a box under a hidden parent waits for
        // OnEnable instead of running the callback now.
        if (gameObject.activeInHierarchy)
        {
            m_InitCallFuc();
        }
    }

    /// <summary>
    /// Returns the box for chaining. _info must not be null, because its frame1 fields are read
    /// before the switch.
    /// </summary>
    public ShopListBoxTemplet SetInfo(TempletType _type, baseShopTempletInfo _info, EventDelegate[] _btnCallFunc1, EventDelegate[] _btnCallFunc2)
    {
        type = _type;
        SetSprite("frame1/img", _info.frame1IconImg);
        SetKey("frame1/title", _info.frame1Title);
        SetKey("frame1/text", _info.frame1Text);

        switch (_type)
        {
            case TempletType.NORMAL:
                norInfo = (NormalInfo)_info;
                SetSprite("frame2", norInfo.frame2IconImg);
                // Example: NORMAL fills frame2's sprite and label, then the three explain image
                // and text pairs under frame1.
                SetText("frame2/text", norInfo.frame2Title);
                SetSprite("frame1/explain1/img", norInfo.explain1Img);
                SetText("frame1/explain1/text", norInfo.explain1Text);
                SetSprite("frame1/explain2/img", norInfo.explain2Img);
                SetText("frame1/explain2/text", norInfo.explain2Text);
                SetSprite("frame1/explain3/img", norInfo.explain3Img);
                SetText("frame1/explain3/text", norInfo.explain3Text);
                // The unLock texts are set as localization keys, unlike the explain texts, which
                // are written as plain text.
                SetKey("unLock/explain1", norInfo.unLockExplain1);
                SetKey("unLock/explain2", norInfo.unLockExplain2);
                break;
            // ADVER and INVEN only keep the reference; they change nothing past the frame1 fields.
            case TempletType.ADVER:
                adverInfo = (AdverInfo)_info;
                break;
            case TempletType.SPECIAL1:
                speci1Info = (Special1)_info;
                SetSprite("frame2", speci1Info.frame2IconImg);
                SetText("frame2/text", speci1Info.frame2Text);
                SetSprite("frame3", speci1Info.frame3IconImg);
                SetText("frame3/text", speci1Info.frame3Text);
                break;
            case TempletType.SPECIAL2:
                speci2Info = (Special2)_info;
                SetSprite("frame2", speci2Info.frame2IconImg);
                SetText("frame2/text", speci2Info.frame2Text);
                break;
            case TempletType.INVEN:
                invenInfo = (Inventory)_info;
                break;
            case TempletType.SHOP:
                shopInfo = (Shop)_info;
                SetSprite("frame2", shopInfo.frame2IconImg);
                SetText("frame2/text", shopInfo.frame2Text);
                break;
        }

        // Runs for every type. A null array, or a missing button, leaves that button's handlers as
        // they were, while a non-null array replaces them.
        SetButton("frame2", _btnCallFunc1);
        SetButton("frame3", _btnCallFunc2);

        // The last delegate of the main button is the box's refresh.
        if (_btnCallFunc1 != null && _btnCallFunc1.Length > 1)
        {
            // Needs at least two delegates, so a lone main-button handler is never added to the
            // refresh.
            EventDelegate _renewal = _btnCallFunc1[_btnCallFunc1.Length - 1];
            // Each SetInfo call adds another subscription and nothing here removes one, so after
            // two calls on the same box a single refresh runs the delegate twice.
            uiReact.renewalShopInfo += () => _renewal.Execute();
        }
        return this;
    }

    /// <summary>
    /// Locked: the unLock overlay and the unlock icon on frame2; unlocked: the price icon.
    /// </summary>
    public static void CheckUnlock(ShopListBoxTemplet _box, bool _isUnlocked, int _unlockStage)
    {
        // Returns early for boxes never given NORMAL info, since norInfo holds both frame2 icons.
        if (_box == null || _box.norInfo == null)
        {
            return;
        }
        if (_box.unLock != null)
        {
            // Example: _isUnlocked false shows the overlay and puts unLockframe2IconImg on frame2;
            // true hides the overlay and puts back frame2IconImg.
            _box.unLock.SetActive(!_isUnlocked);
        }
        _box.SetSprite("frame2", _isUnlocked ? _box.norInfo.frame2IconImg : _box.norInfo.unLockframe2IconImg);
    }

    /// <summary>
    /// Walks the path one segment at a time: frame1/explain2/img finds frame1, then explain2 under
    /// it, then img. Any missing segment gives null.
    /// </summary>
    Transform FindChild(string _path)
    {
        Transform _t = transform;
        foreach (string _name in _path.Split('/'))
        {
            _t = _t.Find(_name);
            if (_t == null)
            {
                return null;
            }
        }
        return _t;
    }

    void SetSprite(string _path, string _spriteName)
    {
        Transform _t = FindChild(_path);
        // A null sprite name leaves the current sprite, so info classes can leave fields out.
        if (_spriteName != null && _t != null && _t.GetComponent<UISprite>() != null)
        {
            _t.GetComponent<UISprite>().spriteName = _spriteName;
        }
    }

    void SetText(string _path, string _text)
    {
        Transform _t = FindChild(_path);
        if (_text != null && _t != null && _t.GetComponent<UILabel>() != null)
        {
            _t.GetComponent<UILabel>().text = _text;
        }
    }

    void SetKey(string _path, string _key)
    {
        Transform _t = FindChild(_path);
        // Calls OnLocalize right after changing the key so the label is refreshed from the new
        // key.
        if (_key != null && _t != null && _t.GetComponent<UILocalize>() != null)
        {
            _t.GetComponent<UILocalize>().key = _key;
            _t.GetComponent<UILocalize>().OnLocalize();
        }
    }

    void SetButton(string _path, EventDelegate[] _callFuncs)
    {
        Transform _t = FindChild(_path);
        if (_callFuncs == null || _t == null || _t.GetComponent<UIButton>() == null)
        {
            return;
        }
        UIButton _btn = _t.GetComponent<UIButton>();
        // Clears first, so a repeated SetInfo replaces the click handlers instead of stacking
        // them.
        _btn.onClick.Clear();
        // In order: a buy handler sets buttonEventExecute before the handlers after it read it.
        foreach (EventDelegate _callFunc in _callFuncs)
        {
            _btn.onClick.Add(_callFunc);
        }
    }
}
