/*
 * Stores a coin amount as a decimal digit string and does arithmetic and display on such strings,
 * with no fixed numeric range. Addition and subtraction first reverse both operands with
 * stringConvert, so index 0 is the ones digit. They then walk the digits with a carry or borrow
 * into a char buffer, trim spare high slots and reverse the result back. ConvetNotationChange
 * shortens a long digit string into a leading group, a few decimals and a letter suffix, using the
 * group size, letter count and decimal count from gameConfig.rules_30Mod. The + operator works
 * only on the original value; the converted value is set only through its property.
 */
using UnityEngine;

//金幣轉換表示
public class B2_CoinNotation 
{
    //轉換前數字
    private string strOriValue = "0";
    //轉換後數字
    private string strConvertValue;

    /// <summary>
    /// The parameterless constructor leaves strOriValue at "0" and strConvertValue at null.
    /// </summary>
    public B2_CoinNotation()
    {
    }

    /// <summary>
    /// 設定轉換前的數值
    /// </summary>
    /// <param name="_strOri"></param>
    public B2_CoinNotation(string _strOri)
    {
        // The string is stored without checks. In the digit loops a non-digit character reads as
        // 0, because int.TryParse yields 0 when it fails.
        strOriValue = _strOri;
    }

    /// <summary>
    /// Get and Set Original Value
    /// </summary>
    public string StrOriValue
    {
        get { return strOriValue; }
        set { strOriValue = value; }
    }

    /// <summary>
    /// Get and Set Convert Value
    /// </summary>
    public string StrConvertValue
    {
        get { return strConvertValue; }
        set { strConvertValue = value; }
    }

    /// <summary>
    /// + overloading
    /// </summary>
    /// <param name="_c1"></param>
    /// <param name="_c2"></param>
    /// <returns></returns>
    public static B2_CoinNotation operator +(B2_CoinNotation _c1, B2_CoinNotation _c2)
    {
        // The sum is built from strOriValue alone. The new object's strConvertValue stays null,
        // and neither operand is changed.
        B2_CoinNotation _bcTemp = new B2_CoinNotation();
        _bcTemp.strOriValue =PlusNumString(_c1.strOriValue, _c2.strOriValue);
        return _bcTemp;
    }

    /// <summary>
    /// 反轉字串
    /// </summary>
    /// <param name="_str"></param>
    /// <returns></returns>
    public static string stringConvert(string _str)
    {
        // Reverses the string character by character; an empty string gives an empty string.
        char[] _temp = new char[_str.Length];
        for (int i = 0; i < _str.Length; i++)
        {
            _temp[i] = _str[_str.Length - i - 1];
        }
        return new string(_temp);
    }

    /// <summary>
    /// 數字字串減法
    /// </summary>
    /// <param name="_str1"></param>
    /// <param name="_str2"></param>
    /// <returns></returns>
    public static string MinusNumString(string _str1, string _str2)
    {
        // After reversal, index i holds the digit worth 10^i, so both strings line up from the
        // ones place even when their lengths differ.
        string _strOri1 = stringConvert(_str1);
        string _strOri2 = stringConvert(_str2);

        // The buffer is as long as the longer operand. The magnitude of the difference never needs
        // more digits than that; the sign is added later.
        string _strCheck = _strOri1.Length <= _strOri2.Length ? _strOri2 : _strOri1;
        char[] _tempChar = new char[_strCheck.Length];
        int _iStr1, _iStr2;
        // _reduce is the borrow, either 0 or -1. It is added to the next higher digit of the
        // minuend before that digit is subtracted.
        int _reduce = 0;
        int _tempNum = 0;
        bool _bisMinus = false;

        // Three cases follow: the first operand is longer and is treated as the larger; both have
        // equal length and the larger is found digit by digit; or the second is longer and the
        // result gets a minus sign.
        if (_strOri1.Length > _strOri2.Length)
        {
            for (int i = 0; i < _tempChar.Length; i++)
            {
                _iStr1 = 0;
                _iStr2 = 0;
                if (_strOri1.Length > i)
                {
                    int.TryParse(_strOri1[i] + "", out _iStr1);
                }
                if (_strOri2.Length > i)
                {
                    int.TryParse(_strOri2[i] + "", out _iStr2);
                }

                _iStr1 += _reduce;
                _tempNum = _iStr1 - _iStr2;

                if (_tempNum < 0)
                {
                    _reduce = -1;
                    // Example, "52" minus "7": reversed they are "25" and "7". At i = 0, 2 - 7 is
                    // -5, so the borrow is -1 and the digit is 10 - 7 + 2 = 5. At i = 1, 5 - 1 - 0
                    // = 4. The buffer "54" reverses to "45".
                    _tempNum = 10 - _iStr2 + _iStr1;
                }
                else
                {
                    _reduce = 0;
                }

                // A zero in the highest slot is left as '\0' instead of being written. The
                // trimming loop below removes it together with any other high zeros.
                if (i == _tempChar.Length - 1 && _tempNum == 0)
                {
                    //去掉最後的 0
                    break;
                }

                // _tempNum is a single digit 0-9 here, so its one-character string parses into the
                // matching digit char.
                char.TryParse(_tempNum.ToString(), out _tempChar[i]);
            }
        }
        else if (_strOri1.Length == _strOri2.Length)
        {
            // These default to the original order. If every digit matches, the loop below finds no
            // larger operand and the result trims down to "0".
            string _strCheckLoop1 = _strOri1, _strCheckLoop2 = _strOri2;

            //找到最大的字串
            for (int i = _tempChar.Length - 1; i >= 0; i--)
            {
                int _iDigit1 = 0, _iDigit2 = 0;
                int.TryParse(_strOri1[i] + "", out _iDigit1);
                int.TryParse(_strOri2[i] + "", out _iDigit2);

                // The first differing digit pair, scanned from the highest place down, decides
                // which operand is larger. When the second is larger, the two are swapped so the
                // smaller is always taken from the larger, and the minus sign is flagged.
                if (_iDigit1 > _iDigit2)
                {
                    _strCheckLoop1 = _strOri1;
                    _strCheckLoop2 = _strOri2;
                    break;
                }
                else if (_iDigit1 < _iDigit2)
                {
                    _strCheckLoop1 = _strOri2;
                    _strCheckLoop2 = _strOri1;
                    _bisMinus = true;
                    break;
                }
            }

            // Same borrow subtraction as the first case, run on the reordered pair.
            for (int i = 0; i < _tempChar.Length; i++)
            {
                _iStr1 = 0;
                _iStr2 = 0;
                if (_strCheckLoop1.Length > i)
                {
                    int.TryParse(_strCheckLoop1[i] + "", out _iStr1);
                }
                if (_strCheckLoop2.Length > i)
                {
                    int.TryParse(_strCheckLoop2[i] + "", out _iStr2);
                }

                _iStr1 += _reduce;
                _tempNum = _iStr1 - _iStr2;

                if (_tempNum < 0)
                {
                    _reduce = -1;
                    _tempNum = 10 - _iStr2 + _iStr1;
                }
                else
                {
                    _reduce = 0;
                }

                if (i == _tempChar.Length - 1 && _tempNum == 0)
                {
                    //去掉最後的 0
                    break;
                }

                char.TryParse(_tempNum.ToString(), out _tempChar[i]);
            }
        }
        else
        {
            // Here the second operand is the minuend, so each digit is _iStr2 plus the borrow
            // minus _iStr1. Example, "7" minus "52": at i = 0, 2 - 7 = -5 becomes 5 with a borrow;
            // at i = 1, 5 - 1 - 0 = 4. The final result is "-45".
            _bisMinus = true;
            for (int i = 0; i < _tempChar.Length; i++)
            {
                _iStr1 = 0;
                _iStr2 = 0;
                if (_strOri1.Length > i)
                {
                    int.TryParse(_strOri1[i] + "", out _iStr1);
                }
                if (_strOri2.Length > i)
                {
                    int.TryParse(_strOri2[i] + "", out _iStr2);
                }

                _tempNum = _iStr2 + _reduce - _iStr1;

                if (_tempNum < 0)
                {
                    _reduce = -1;
                    _tempNum += 10;
                }
                else
                {
                    _reduce = 0;
                }

                if (i == _tempChar.Length - 1 && _tempNum == 0)
                {
                    //去掉最後的 0
                    break;
                }

                char.TryParse(_tempNum.ToString(), out _tempChar[i]);
            }
        }
        //去掉多的0
        while (_tempChar[_tempChar.Length - 1].Equals('\0') || _tempChar[_tempChar.Length - 1].Equals('0'))
        {
            // High-end slots holding '\0' or '0' are leading zeros once the buffer is reversed,
            // and they are cut one at a time. When only one slot is left it is forced to '0', so
            // an all-zero difference returns "0" and not an empty string.
            if (_tempChar.Length == 1)
            {
                _tempChar = new char[1] { '0' };
                break;
            }
            char[] _temp2 = new char[_tempChar.Length - 1];
            for (int i = 0; i < _temp2.Length; i++)
            {
                _temp2[i] = _tempChar[i];
            }
            _tempChar = _temp2;
        }

        if (_bisMinus)
        {
            // The '-' goes at the high end of the reversed buffer, so the final reversal puts it
            // in front.
            char[] _temp3 = new char[_tempChar.Length + 1];
            for (int i = 0; i < _tempChar.Length; i++)
            {
                _temp3[i] = _tempChar[i];
            }
            _temp3[_tempChar.Length] = '-';
            _tempChar = _temp3;
        }

        return stringConvert(new string(_tempChar));
    }

    /// <summary>
    /// 數字字串相加
    /// </summary>
    /// <param name="_str1"></param>
    /// <param name="_str2"></param>
    /// <returns></returns>
    public static string PlusNumString(string _str1, string _str2)
    {
        // Same reversal scheme as MinusNumString: digit i of each string is worth 10^i.
        string _strOri1 = stringConvert(_str1);
        string _strOri2 = stringConvert(_str2);
        string _strCheck = _strOri1.Length <= _strOri2.Length ? _strOri2 : _strOri1;
        // One extra slot holds a final carry. Example, "95" + "7": 5 + 7 = 12 writes 2 and carries
        // 1; 9 + 0 + 1 = 10 writes 0 and carries 1; the spare slot gets 1. The buffer "201"
        // reverses to "102".
        char[] _tempChar = new char[_strCheck.Length + 1];
        int _iStr1, _iStr2;
        int _add = 0;
        int _tempNum = 0;

        for (int i = 0; i < _tempChar.Length; i++)
        {
            _iStr1 = 0;
            _iStr2 = 0;
            if (_strOri1.Length > i)
            {
                int.TryParse(_strOri1[i] + "", out _iStr1);
            }
            if (_strOri2.Length > i)
            {
                int.TryParse(_strOri2[i] + "", out _iStr2);
            }

            _tempNum = _iStr1 + _iStr2 + _add;

            if (_tempNum >= 10)
            {
                _add = 1;
                _tempNum -= 10;
            }
            else
            {
                _add = 0;
            }

            // When there is no final carry, the spare top slot would be 0, so it is left as '\0'
            // and not written.
            if (i == _tempChar.Length - 1 && _tempNum == 0)
            {
                //去掉最後的 0
                break;
            }

            char.TryParse(_tempNum.ToString(), out _tempChar[i]);
        }

        // Only that unwritten top slot is cut, since every lower slot is always written. The sum
        // therefore keeps the digit count of the longer input unless a carry adds one.
        if (_tempChar[_tempChar.Length - 1].Equals('\0'))
        {
            char[] _temp = new char[_tempChar.Length - 1];
            for (int i = 0; i < _temp.Length; i++)
            {
                _temp[i] = _tempChar[i];
            }
            _tempChar = _temp;
        }

        return stringConvert(new string(_tempChar));
    }

    /// <summary>
    /// 轉換成有進位符號
    /// </summary>
    /// <param name="_strOri"></param>
    /// <returns></returns>
    public static string ConvetNotationChange(string _strOri)
    {
        // Null or empty input returns "0"; other non-digit text is not checked.
        if(_strOri == null || _strOri.Length == 0)
        {
            return "0";
        }

        string _convertNum;
        string _convertNotation = string.Empty;
        // _count is how many whole groups of notationCipher digits follow the first digit. _remain
        // is how many extra digits join the first one in the leading group. Example with
        // notationCipher 3 and "1234567": (7 - 1) / 3 gives 2 groups and remainder 0.
        int _count = (_strOri.Length - 1) / gameConfig.rules_30Mod.notationCipher;
        int _remain = (_strOri.Length - 1) % gameConfig.rules_30Mod.notationCipher;

        //個位數出來的所有進位符號(0:起始 1:a 2:b 3,4,5... c,d,e)
        if (_count != 0)
        {
            // Group count 1 maps to the first letter. _remain2 picks the last letter of the
            // suffix, and a non-zero _charCount adds a first letter. With notationCharCount N,
            // group N + 1 becomes "aa".
            int _charCount = (_count - 1) / gameConfig.rules_30Mod.notationCharCount;
            int _remain2 = (_count - 1) % gameConfig.rules_30Mod.notationCharCount;

            // Beyond notationCharCount first letters, the suffix is pinned to the two-letter code
            // whose letters are both the last one, so all longer strings share it.
            if (_charCount > gameConfig.rules_30Mod.notationCharCount)
            {
                //charCount先以26 (z)當最高
                _charCount = gameConfig.rules_30Mod.notationCharCount;
                _remain2 = gameConfig.rules_30Mod.notationCharCount - 1;
            }

            if (_charCount != 0)
            {
                // 97 is 'a', so every letter offset counts from 'a'.
                _convertNotation = _convertNotation + ((char)(97 + (_charCount-1))) + ((char)(97 + _remain2));
            }
            else
            {
                _convertNotation += ((char)(97 + _remain2));
            }
        }

        //num正常顯示的值
        _convertNum = _strOri[0].ToString();
        // Builds the leading group: the first digit plus _remain more digits.
        for (int i = 0; i < _remain; i++)
        {
            _convertNum += _strOri[i + 1];
        }

        // Strings of up to four characters are returned unchanged, whatever the group settings
        // computed above.
        if(_strOri.Length <= 4)
        {
            return _strOri;
        }

        // With no full group (_count 0), the leading group already holds the whole string and the
        // suffix is empty.
        if (_count > 0)
        {
            _convertNum += ".";
            // Appends notationDisplayToWhere more digits as decimals, without rounding. Continuing
            // the example with notationDisplayToWhere 2 and notationCharCount above 1: "1" + ".23"
            // + "b" gives "1.23b".
            for (int i = _remain; i < _remain + gameConfig.rules_30Mod.notationDisplayToWhere; i++)
            {
                _convertNum += _strOri[i + 1];
            }
        }

        return _convertNum + _convertNotation;
    }
}
