/*
 * Talks to the game's web backend for accounts and coins. Each Try method fills a serializable
 * request object, turns it into JSON, posts it through PostWebProtocol and reads the reply text at
 * once. A reply whose first field equals the success code is stored into the shared gameData state
 * (user id and api key, or charged and free coin counts) and saved. Any other reply goes to
 * ProcessResultError, which may join, refresh keys, log in, start the heartbeat coroutine or fetch
 * balances, and those calls can re-enter ProcessResultError. Join and key-update payloads are
 * AES-encrypted with a random hex IV, while the other requests send plain JSON. Awake must run
 * first, since it sets the static inst handle and creates the error queue.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using System.Collections.Generic;

public class WebProtocol : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first instance that wakes, and later instances leave it unchanged.
    /// ProcessResultError starts the heartbeat through this handle.
    /// </summary>
    public static WebProtocol inst = null;

    /// <summary>
    /// Handle of the running heartbeat coroutine. When it is non-null a loop is active, so
    /// TryHeartBeat refuses to start a second one. The coroutine sets it back to null when its loop
    /// ends.
    /// </summary>
    public Coroutine crtHeartBeat = null;

    public bool isConnected = false;

    #region Queue 생성 및 초기화
    /// <summary>
    /// Holds result codes from replies that ProcessResultError is handling. Recovery calls can fail
    /// again and re-enter ProcessResultError, so entries pile up during nested retries. Once 10 are
    /// queued, the queue is cleared and recovery stops, which bounds that recursion.
    /// </summary>
    private Queue < long > errorMsgQueue;
    #endregion

    // 참조만 되면 되는 구간 제이슨 변수 // 우아해 보이게 하기 위해 구간화 시켜주는것이 좋음
    #region 요청 구조체    

    [Serializable]
    public class GameDataJoin
    {
        /// <summary>
        /// JsonUtility writes each public field under its own name, so these field names are the
        /// JSON keys the server reads, and renaming one changes the request. This object is the
        /// plaintext that TryJoin encrypts before sending.
        /// </summary>
        public string user_id;
        public string env;
        public int os;
        public int lang;
    }

    /// <summary>
    /// Plaintext for TryKeyUpdate, encrypted the same way as the join data.
    /// </summary>
    [Serializable]
    public class GameDataKeyUpdate
    {
        public string user_id;
        public string env;
    }

    /// <summary>
    /// Outer body for the join call. data carries the Base64 AES ciphertext, and iv carries the 16
    /// hex characters used to encrypt it, sent in clear so the server can decrypt.
    /// </summary>
    [Serializable]
    public class JoinRequest
    {
        public int game_id;
        public string data;
        public string iv;
    }

    /// <summary>
    /// Login and every request class after it send user_id and api_key as plain JSON fields, not
    /// encrypted.
    /// </summary>
    [Serializable]
    public class LoginRequest
    {
        public int game_id;
        public string user_id;        
        public string env;
        public string api_key;        
    }

    [Serializable]
    public class HeartBeatRequest
    {
        public int game_id;
        public string user_id;
        public string env;
        public string api_key;
    }

    [Serializable]
	public  class KeyUpdateRequest
	{
		public int game_id;
		public string data;
		public string iv;
	}

	[Serializable]
    public class DataUpdateRequest
    {
        public int game_id;
        public string user_id;
        public string api_key;
        public string env;
        public int os;
        public int lang;
    }

    [Serializable]
    public class UserBalanceRequest
    {
        public int game_id;
        public string user_id;
        public string env;
        public int os;
        public string api_key;
    }

    /// <summary>
    /// The last three fields are the store purchase details passed from the Android overload of
    /// TryCoinCharge. Their camel-case names are sent as written.
    /// </summary>
    [Serializable]
    public class CoinChargeAOSRequest
    {
        public int game_id;
        public string user_id;
        public string env;
        public int os;
        public string api_key;
        public string item_id;

        public string packageName;
        public string productId;
        public string token;

    }

    
    /// <summary>
    /// Filled by the iOS overload of COIN_CHARGE, and the receipt is sent as given.
    /// </summary>
    [Serializable]
    public class CoinChargeIOSRequest
    {
        public int game_id;
        public string user_id;
        public string env;
        public int os;
        public string api_key;
        public string item_id;

        public string receipt;
    }

    /// <summary>
    /// Filled by the charge overload that carries no store data.
    /// </summary>
    [Serializable]
    public class CoinChargeFreeRequest
    {
        public int game_id;
        public string user_id;
        public string env;
        public int os;
        public string api_key;
        public string item_id;
    }

    [Serializable]
    public class SpendCoinByItemRequest
    {
        public int game_id;
        public string user_id;
        public string env;
        public int os;
        public string api_key;
        public string item_id;
    }

    /// <summary>
    /// Carries two separate coin amounts for TrySpendCoinByNumber.
    /// </summary>
    [Serializable]
    public class SpendCoinByNumberRequest
    {
        public int game_id;
        public string user_id;
        public string env;
        public int os;
        public string api_key;
        public int first_coin;
        public int second_coin;
    }

	/// <summary>
	/// Body for InAppReceiptCheckAOS. Unlike the charge requests, it carries no game id, user id or
	/// api key.
	/// </summary>
	[Serializable]
	public class ReceiptRequestAOS
	{
		public string packageName;
		public string productId;
		public string token;
	}

	/// <summary>
	/// Body for InAppReceiptCheckIOS, where item_id takes that method's _productId argument.
	/// </summary>
	[Serializable]
	public class ReceiptRequestIOS
	{
		public string item_id;
		public string receipt;
	}

	#endregion

	#region 응답 구조체
	/// <summary>
	/// Has code, message and detail fields, the same top-level keys the parse methods look for in
	/// replies.
	/// </summary>
	[Serializable]
	public class ReceipResult
	{
		public string code;
		public string message;
		public string detail;
	}
	#endregion

	/// <summary>
	/// One static instance, shared by every WebProtocol.
	/// </summary>
	public static ReceipResult receipResult = new ReceipResult();





    /// <summary>
    /// Creates the error queue once. ProcessResultError reads errorMsgQueue.Count without a null
    /// check, so it depends on Awake having run.
    /// </summary>
    void Awake ()
    {
        if ( WebProtocol.inst == null )
        {
            WebProtocol.inst = this;
        }        
        if(errorMsgQueue == null )
        {
            errorMsgQueue = new Queue < long >();
        }
    }


    // Use this for initialization
    void Start()
    {
    }




    #region 함수들
    /// <summary>
    /// 유저데이터를 저장하는 함수
    /// </summary>
    public bool SaveWebUserInfo( string _webResult )
    {
        // A reply may arrive as a JSON string that holds escaped JSON. If the first parse's text
        // shows backslashes, the inner text in str is taken with every backslash removed.
        // Otherwise the first parse's ToString text is used, and either way the result is parsed a
        // second time.
        JSONObject resultStringArray = new JSONObject(_webResult, -2, false, false);

        string resultString = resultStringArray.ToString();



        if (resultString.Contains("\\"))
        {
            resultString = resultStringArray.str.Replace("\\", string.Empty);
        }

        JSONObject reply = new JSONObject(resultString, -2, false, false);
        // Only detail.user is read. A reply with no fields or a null detail returns false and
        // saves nothing.
        JSONObject info = reply.GetField("detail");

        //info를 key로 Cast
        if (reply.Count != 0 && info.IsNull == false)
        {
            //detail 아래 session을 key로 Cast
            JSONObject session = info.GetField("user");

			if (session.Count != 0 && session.IsNull == false)
            {
                // keys and the indexer share one order, so IndexOf on keys gives the position of
                // that value. Fields other than user_id and api_key are ignored, and a missing one
                // leaves the stored value unchanged.
                List<string> keys = session.keys; // session아래에 있는 key 값들


                // Search Child Session

                if(keys.Contains("user_id"))
                {
                    gameData.localUser.user_id = session[keys.IndexOf("user_id")].str;
                }

                if (keys.Contains("api_key"))
                {
                    gameData.localUser.api_key = session[keys.IndexOf("api_key")].str;
                }

                // The save runs whenever detail.user has fields, even if neither key was present.
                gameData.gameDataSaveLoad.save();



                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// 충전인포를 저장하는 함수
    /// </summary>
    public bool SaveWebCoinInfo(string _webResult)
    {
        // Uses the same two-pass parse as SaveWebUserInfo, then reads detail.coins instead of
        // detail.user.
        JSONObject resultStringArray = new JSONObject(_webResult, -2, false, false);

        string resultString = resultStringArray.ToString();



        if (resultString.Contains("\\"))
        {
            resultString = resultStringArray.str.Replace("\\", string.Empty);
        }

        JSONObject TToken = new JSONObject(resultString, -2, false, false);
        JSONObject info = TToken.GetField("detail");

        //info를 key로 Cast
        if (TToken.Count != 0 && info.IsNull == false)
        {
            //detail 아래 session을 key로 Cast
            JSONObject session = info.GetField("coins");

            if (session.Count != 0 && session.IsNull == false)
            {
                List<string> keys = session.keys; // session아래에 있는 key 값들


                // Search Child Session

                if (keys.Contains("f_charged_coin"))
                {
                    // .i reads the field as an integer, and charged and free counts are kept apart
                    // in gameData.diaDt.
                    gameData.diaDt.webChargeDia = session[keys.IndexOf("f_charged_coin")].i;
                }

                if (keys.Contains("f_free_coin"))
                {
                    gameData.diaDt.webFreeDia = session[keys.IndexOf("f_free_coin")].i;
                }

                // As in SaveWebUserInfo, the save runs once coins has fields, even if neither coin
                // key was present.
                gameData.gameDataSaveLoad.save();



                return true;
            }
        }

        return false;


    }


    /// <summary>
    /// 요청 상태 코드에 따른 처리를 하는 함수
    /// </summary>
    public bool CheckResultSuccess(string _webResult)
    {
        // Uses the same two-pass parse as SaveWebUserInfo, so replies sent as escaped strings and
        // replies sent as plain objects reach the same check.
        JSONObject resultStringArray = new JSONObject(_webResult, -2, false, false);

        string resultString = resultStringArray.ToString();



        if (resultString.Contains("\\"))
        {
            resultString = resultStringArray.str.Replace("\\", string.Empty);
        }

        JSONObject reply = new JSONObject(resultString, -2, false, false);

        //code를 key로 Cast
        if (reply.Count > 0 && reply[0].IsNull == false)
        {

            // Reads the first field of the reply, whatever its name, so the status code must come
            // first in the server's JSON. A first field equal to SUCCESS returns true. An empty
            // reply, a null first field or any other number returns false.
            if (reply.Count != 0 && reply[0].IsNull == false && reply[0].i == gameConfig.WEB_Protocol.RETURN_WEBMSG.SUCCESS)
            {
                return true;
            }
        }

        return false;

    }

    /// <summary>
    /// 받은 에레코드에 따른 처리를 하는 함수
    /// </summary>
    public bool ProcessResultError(string _webResult, string _userID, string _env)
    {
        // Ten or more pending codes means nested recovery has gone too deep, so the queue is
        // emptied and this error is left unhandled.
        if ( errorMsgQueue.Count >= 10 )
        {
            errorMsgQueue.Clear();
            return false; 
        }

        JSONObject resultStringArray = new JSONObject(_webResult, -2, false, false);
        
		// The response body holds the JSON as an escaped string, so backslashes are stripped
		// before it is parsed a second time into real fields; a plain JSON object is read from its text.
		string resultString = (resultStringArray.str ?? resultStringArray.ToString()).Replace( "\\", string.Empty);
        JSONObject reply = new JSONObject(resultString, -2, false, false);

        bool refresh_Flag = false;
		//에러 체크
        if ( reply.Count > 0 && reply[0].IsNull == false )
        {
            // The code is queued before any recovery call, so calls nested inside the switch see a
            // longer queue.
            errorMsgQueue.Enqueue(reply[0].i);            

            // Each handled code triggers a request that can itself fail and call back into this
            // method. For example, code 200 calls TryJoin, whose reply may be another error
            // handled here.
            switch (reply[0].i)
            {
                // After a successful join, the balance is requested with os 1 and the api key that
                // SaveWebUserInfo stored.
                case 200: //미 가입 유저
                    if (TryJoin(_userID, _env) == true)	//가입 호출
                    {
                        gameData.localUser.join = true; //유저 가입 true
                        TryUserBalance(_userID, _env, 1, gameData.localUser.api_key);	//코인 잔액 API 호출
                        refresh_Flag = true;
                    }
                break;
                // Codes 201 and 202 are handled the same way: refresh the key, then log in with
                // the stored api key. The login result does not change the return value.
                case 201: // key, iv 충돌
                    if ( TryKeyUpdate(_userID, _env) == true )
                    {
                        TryLogin(_userID, _env, gameData.localUser.api_key);
                        refresh_Flag = true;
                    }
                break;
                case 202:
                    if ( TryKeyUpdate(_userID, _env) == true )
                    {
                        TryLogin(_userID, _env, gameData.localUser.api_key);
                        refresh_Flag = true;
                    }
                break;
                // Nothing is done for this code, so refresh_Flag stays false and the method
                // returns false.
                case 1002: // 유효성 검사 실패
                    
                break;
                // After login, the heartbeat starts only if none is running, and it uses the
                // configured interval and env rather than _env. The balance is then fetched.
                case 2000: // 미로그인 유저
                    if(TryLogin(_userID, _env, gameData.localUser.api_key ) == true)
                    {
                        inst.TryHeartBeat(gameConfig.web_Protocol.callHeartBeatTime, gameData.localUser.user_id, gameConfig.web_Protocol.env, gameData.localUser.api_key);
                        TryUserBalance(_userID, _env, 1, gameData.localUser.api_key);
                        refresh_Flag = true;
                    }
                break;
            }
            
        }

        

        // Recovery succeeded, so one queued code is removed. A false return leaves its code in the
        // queue, where it counts toward the limit of 10.
        if (refresh_Flag == true)
        {
            errorMsgQueue.Dequeue(); // 해당 항목은 요청 수습 처리를 함으로 큐에서 제거
            return true;
        }
        return false; 
        
    }

    /// <summary>
    /// 랜덤 암호화를 위한 초기화 백터를 생성하는 함수
    /// </summary> 
    public string GetRandomHex16()
    {
        // Each of 16 random bytes is reduced mod 16 to one lowercase hex digit. Because 256 is a
        // multiple of 16, every digit is equally likely; for example, byte 171 gives 171 % 16 =
        // 11, written as b. The 16 characters encode to 16 UTF-8 bytes, the block size the cipher
        // needs for its IV.
        string result = string.Empty;
        using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
        {
            byte[] buffer = new byte[1];
            // 0~9 숫자와 a~f 알파벳이 무작위로 16개 나옴
            for (int i = 0; i < 16; i++)
            {
                rnd.GetBytes(buffer);
                result += (buffer[0] % 16).ToString("x");
            }
        }
        return result;
    }

    /// <summary>
    /// AES-256 암호화를 위한 함수
    /// </summary> 
    public string AESEncrypt256(string _inputData, string _password, string _iv) 
    {
        // KeySize is set here, but CreateEncryptor takes the UTF-8 bytes of _password as the key,
        // so the key length comes from that string; 32 bytes gives AES-256. The IV string must
        // encode to 16 bytes, the default 128-bit block.
        RijndaelManaged RijndaelCipher = new RijndaelManaged();
	    
	    RijndaelCipher.KeySize = 256;
	    RijndaelCipher.Mode = CipherMode.CBC;
	    RijndaelCipher.Padding = PaddingMode.PKCS7;

        byte[] plainText = Encoding.UTF8.GetBytes(_inputData);

	    ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(
					Encoding.UTF8.GetBytes(_password),
					Encoding.UTF8.GetBytes(_iv));

        MemoryStream memoryStream = new MemoryStream();
	    CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
	    cryptoStream.Write(plainText, 0, plainText.Length);
	    // FlushFinalBlock writes the last PKCS7-padded block, and the memory stream is read after
	    // it so the output includes that block. For example, 20 bytes of JSON become 32 bytes of
	    // ciphertext, which is 44 Base64 characters.
	    cryptoStream.FlushFinalBlock();

	    byte[] CipherBytes = memoryStream.ToArray();

	    memoryStream.Close();
	    cryptoStream.Close();

        return Convert.ToBase64String(CipherBytes);
    }

	/// <summary>
	/// AES-256 복호화 함수
	/// </summary> 
	public string AESDecrypt256(string _inputData, string _password, string _iv)
    {
	    // Mirrors AESEncrypt256, with the same key and IV rules. _inputData must be Base64 of a
	    // whole number of 16-byte blocks, or FromBase64String or the final padding check throws.
	    RijndaelManaged RijndaelCipher = new RijndaelManaged();
		    
		RijndaelCipher.KeySize = 256;
		RijndaelCipher.Mode = CipherMode.CBC;
		RijndaelCipher.Padding = PaddingMode.PKCS7;
	        
        byte[] encryptedData = Convert.FromBase64String(_inputData);
		    
		ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(
						Encoding.UTF8.GetBytes(_password),
						Encoding.UTF8.GetBytes(_iv));
	        
        MemoryStream memoryStream = new MemoryStream(encryptedData);
		CryptoStream cryptoStream =	new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);	        
	    // PKCS7 plaintext is never longer than its ciphertext, so a buffer of ciphertext length is
	    // large enough. A read may return part of the text, so reads run until the stream ends; the
	    // count excludes the padding.
	    byte[] plainText = new byte[encryptedData.Length];
        int DecryptedCount = 0, readCount;
        while ((readCount = cryptoStream.Read(plainText, DecryptedCount, plainText.Length - DecryptedCount)) > 0)
            DecryptedCount += readCount;
        memoryStream.Close();
	    cryptoStream.Close();

        // Only the DecryptedCount bytes actually read are decoded, which leaves out the unused
        // tail of the buffer.
        return Encoding.UTF8.GetString(plainText, 0, DecryptedCount);
    }



    /// <summary>
    /// Languages other than the four listed, including unset values, fall back to the English code.
    /// </summary>
    public string CreateJsonJoinData(string _userId, string _env)
    {
        GameDataJoin data = new GameDataJoin();       
        data.user_id = _userId;
        data.env = _env;
		data.os = gameConfig.WEB_Protocol.OS_PARAM.ANDROID; // 0 == ios, 1 == android
        switch (gameData.userData.language)
        {
            case gameData.UserData.GameLanguage.Korean:
                data.lang = gameConfig.WEB_Protocol.LANG_PARAM.KOREA;
                break;
            case gameData.UserData.GameLanguage.Japanese:
                data.lang = gameConfig.WEB_Protocol.LANG_PARAM.JAPAN;
                break;
            case gameData.UserData.GameLanguage.Chinese:
                data.lang = gameConfig.WEB_Protocol.LANG_PARAM.CHINESE;
                break;
            case gameData.UserData.GameLanguage.Taiwan:
                data.lang = gameConfig.WEB_Protocol.LANG_PARAM.TAIWAN;
                break;
            default:
                data.lang = gameConfig.WEB_Protocol.LANG_PARAM.ENGLISH;
                break;
        }

        // Returns JSON with user_id, env, os and lang keys, and TryJoin encrypts this whole
        // string.
        return JsonUtility.ToJson(data);

    }
    /// <summary>
    /// Only user id and env go into the key-update plaintext; os and lang are not sent.
    /// </summary>
    public string CreateJsonKeyUpdateData(string _userId, string _env)
    {
		GameDataKeyUpdate data = new GameDataKeyUpdate();
		data.user_id = _userId;
		data.env = _env;
		
        return JsonUtility.ToJson(data);
    }


    /// <summary>
    /// Join을 요청하여 처리하는 함수
    /// </summary>
    public bool TryJoin( string _userID, string _env)
    {
    	// The join data travels only in encrypted form. A fresh IV is drawn for each call and sent
    	// beside the ciphertext, and both sides need the same key_Encryption value.
    	string myJsonString = CreateJsonJoinData(_userID, _env);
        string iv = GetRandomHex16();

        string encrypedData = AESEncrypt256(myJsonString, gameConfig.web_Protocol.key_Encryption, iv);
	    	
		WWW request = JOIN(gameConfig.web_Protocol.gameId, encrypedData, iv);		

		// request.text is read right after JOIN returns, and WaitForRequest governs how the reply
		// is awaited. On success, any returned user id and api key are stored.
		if ( CheckResultSuccess(request.text) == true )
        {
            if(SaveWebUserInfo(request.text) == true )                
                return true;

		}
		else
		{
            // A true result here means the error was recovered, for example by a later login, not
            // that the join itself worked.
            if(ProcessResultError(request.text, _userID, _env ) == true )
                return true;
		}

        return false;
    }


    /// <summary>
    /// Login을 요청하여 처리하는 함수
    /// </summary>
    public bool TryLogin(string _userID, string _env, string _apiKey)
    {
        // Login sends the stored api key unencrypted. A successful reply can refresh user_id and
        // api_key in gameData.localUser.
        WWW request = LOGIN(gameConfig.web_Protocol.gameId, _userID, _env, _apiKey);
      
        if (CheckResultSuccess(request.text) == true)
        {
            if (SaveWebUserInfo(request.text) == true)
                return true;
        }
        else
        {
            if (ProcessResultError(request.text, _userID, _env) == true)
                return true;
        }
        return false;
    }

    

    /// <summary>
    /// 하트비트요청을 시작하는 함수
    /// </summary>
    public bool TryHeartBeat(float _callTime, string _userID, string _env, string _apiKey)
    {
        // Only one heartbeat loop runs at a time. While crtHeartBeat is set, later calls return
        // false and their arguments are ignored.
        if (crtHeartBeat == null)
        {
            crtHeartBeat = StartCoroutine(CRT_HeartBeatCall(_callTime, _userID, _env, _apiKey));
            return true;
        }
        return false;
    }
    /// <summary>
    /// key updtate를 요청하여 처리하는 함수
    /// </summary>
    public bool TryKeyUpdate (string _userID, string _env)
    {
    	
    	// Follows the same encryption steps as TryJoin. A success reply can update the stored api
    	// key, which ProcessResultError then passes to TryLogin.
    	string myJsonString = CreateJsonKeyUpdateData(_userID, _env);
        string iv = GetRandomHex16();
        string encrypedData = AESEncrypt256(myJsonString, gameConfig.web_Protocol.key_Encryption, iv);

		WWW request = KEY_UPDATE(gameConfig.web_Protocol.gameId, encrypedData, iv);		

		if ( CheckResultSuccess(request.text) == true )
        {
            if(SaveWebUserInfo(request.text)  == true )
			    return true;
		}
		else
        {
            if (ProcessResultError(request.text, _userID, _env) == true)
                return true;
        }
        return false;
    }
	/// <summary>
	/// DATA_UPDTATE를 요청하여 처리하는 함수
	/// </summary>
	public bool TryDataUpdate(string _userID, string _apiKey, string _env)
    {
		// os is always the Android code here, and the language mapping matches CreateJsonJoinData.
		int _os = gameConfig.WEB_Protocol.OS_PARAM.ANDROID;
		int _lang = gameConfig.WEB_Protocol.LANG_PARAM.ENGLISH;
		switch (gameData.userData.language)
		{
			case gameData.UserData.GameLanguage.Korean:
				_lang = gameConfig.WEB_Protocol.LANG_PARAM.KOREA;
				break;
			case gameData.UserData.GameLanguage.Japanese:
				_lang = gameConfig.WEB_Protocol.LANG_PARAM.JAPAN;
			break;
			case gameData.UserData.GameLanguage.Chinese:
				_lang = gameConfig.WEB_Protocol.LANG_PARAM.CHINESE;
			break;
			case gameData.UserData.GameLanguage.Taiwan:
				_lang = gameConfig.WEB_Protocol.LANG_PARAM.TAIWAN;
			break;
			default:
				_lang = gameConfig.WEB_Protocol.LANG_PARAM.ENGLISH;
			break;
		}

		// Unlike join, this request is not encrypted. Its reply is stored through SaveWebUserInfo,
		// so it must carry detail.user to count as saved.
		WWW request = DATA_UPDATE(gameConfig.web_Protocol.gameId, _userID, _apiKey, _env, _os, _lang);
		if (CheckResultSuccess(request.text) == true)
        {
            if(SaveWebUserInfo(request.text)  == true )
			    return true;

		}
		else
		{
            if(ProcessResultError(request.text, _userID, _env ) == true )            
                return true;            
		}
        return false;
    }



    /// <summary>
    /// 처음 가입할때 보내는 요청함수 
    /// </summary>
    public WWW JOIN( int _gameId, string _data, string _iv )
	{
        // Only game_id, data and iv are sent, so the user id exists only inside the encrypted
        // data.
        JoinRequest request = new JoinRequest();
        request.game_id = _gameId;
        request.data = _data;
        request.iv = _iv;

        string JsonString = JsonUtility.ToJson(request);
        // Encoding.ASCII turns any non-ASCII character into '?', so every field in the JSON must
        // be ASCII to arrive intact. The same holds for every request built below.
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
		string urlLink = "https://api.game-backend.example/user/v1/join";
		

        return PostWebProtocol(postData, urlLink); ;        
	}
	/// <summary>
	/// 로그인 요청함수 
	/// </summary>
	public WWW LOGIN(int _gameId, string _userId, string _env, string _apiKey)
	{
        // Posts the same way as JOIN, but with plain fields instead of an encrypted payload.
        LoginRequest request = new LoginRequest();
        request.game_id = _gameId;
        request.user_id = _userId;
        request.env = _env;
        request.api_key = _apiKey;

        string JsonString = JsonUtility.ToJson(request);
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
		string urlLink = "https://api.game-backend.example/user/v1/login";

		return PostWebProtocol(postData, urlLink); ;
    }

	/// <summary>
	/// 하트비트 요청함수 
	/// </summary>
	public WWW HEART_BEAT(int _gameId, string _userId, string _env, string _apiKey)
	{		
        // Called from CRT_HeartBeatCall each time its interval elapses.
        HeartBeatRequest request = new HeartBeatRequest();
        request.game_id = _gameId;
        request.user_id = _userId;
        request.env = _env;
        request.api_key = _apiKey;

        string JsonString = JsonUtility.ToJson(request);
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
		string urlLink = "https://api.game-backend.example/user/v1/heart-beat";
		return PostWebProtocol(postData, urlLink);		
	}

	/// <summary>
	/// 키값 재발행 요청함수 
	/// </summary>
	public WWW KEY_UPDATE(int _gameId, string _data, string _iv)
	{
		// Uses the same envelope as JOIN, posted to the key-update path.
		KeyUpdateRequest request = new KeyUpdateRequest();
		request.game_id = _gameId;
		request.data = _data;
        request.iv = _iv;

        string JsonString = JsonUtility.ToJson(request);
        
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);		
        string urlLink = "https://api.game-backend.example/user/v1/key-update";
        

		return PostWebProtocol(postData, urlLink);
	}

	/// <summary>
	/// 데이터 갱신 요청함수 
	/// </summary>
	public WWW DATA_UPDATE(int _gameId, string _userId, string _apiKey, string _env, int _os, int _lang)
	{
		// Carries os and lang in clear, as computed by TryDataUpdate.
		DataUpdateRequest request = new DataUpdateRequest();
		request.game_id = _gameId;
		request.user_id = _userId;
        request.api_key = _apiKey;
		request.env = _env;
		request.os = _os;
        request.lang = _lang;

        string JsonString = JsonUtility.ToJson(request);
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
        string urlLink = "https://api.game-backend.example/user/v1/data-update";
        return PostWebProtocol(postData, urlLink);

        

    }


	   
    /// <summary>
	/// PostWebProtocol에 추가
	/// </summary>
	private WWW PostWebProtocol( byte[] _postData, string _url)
    {
        // The form is created only for its header dictionary, and the body is the raw JSON bytes,
        // not form fields. Content-Type is set or overwritten to application/json so the body is
        // sent as JSON.
        WWWForm dataForm = new WWWForm();

        Dictionary<string, string> headers = dataForm.headers;

        if (headers.ContainsKey("Content-Type"))
        {
            headers["Content-Type"] = "application/json";
        }
        else
        {
            headers.Add("Content-Type", "application/json");
        }

        // Passing post data makes WWW send a POST.
        WWW request = new WWW(_url, _postData, headers);

		// The WWW is returned after WaitForRequest has started on it, and callers read
		// request.text straight away.
		StartCoroutine(WaitForRequest(request));
		
		return request;
    }


	/// <summary>
	/// No body is given, so WWW sends a GET, and the caller reads the reply from the returned
	/// object.
	/// </summary>
	public WWW GetUTCTime()
    {
        WWWForm dataForm = new WWWForm();

        string urlLink = "https://api.game-backend.example/etc/v1/utctime";

        WWW request = new WWW(urlLink);

        StartCoroutine(WaitForRequest(request));
        return request;
    }
















	/// <summary>
	/// 인앱 Google Play 전용 영수증 체크함수 -- 약속된 형식으로 API 던짐
	/// </summary>
	public WWW InAppReceiptCheckAOS( string _productId, string _packageName, string _token )
	{
		// Builds its own headers the same way as PostWebProtocol instead of calling it, then posts
		// to a receipt-verification path.
		WWWForm dataForm = new WWWForm();

		ReceiptRequestAOS request = new ReceiptRequestAOS();
		request.packageName = _packageName;
		request.productId = _productId;
		request.token = _token;	

		string JsonString = JsonUtility.ToJson(request);
		byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);




		Dictionary<string, string> headers = dataForm.headers;

		if (headers.ContainsKey("Content-Type"))
		{
			headers["Content-Type"] = "application/json";
		}
		else
		{
			headers.Add("Content-Type", "application/json");
		}



		WWW request2 = new WWW("https://api.game-backend.example/purchase/v1/verify-receipt-google", postData, headers );

		StartCoroutine( WaitForRequest (request2));

		return request2;
	}



	/// <summary>
	/// 인앱 Apple 전용 영수증 체크함수
	/// </summary>
	public WWW InAppReceiptCheckIOS( string _productId, string _receipt )
	{
		// Follows the same steps as the Android version, with item id and receipt as the only
		// fields.
		WWWForm dataForm = new WWWForm();
		ReceiptRequestIOS request = new ReceiptRequestIOS();

		request.item_id = _productId;
		request.receipt = _receipt;		
		
		
		string JsonString = JsonUtility.ToJson(request);
		byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);

		

		Dictionary<string, string> headers = dataForm.headers;

		if (headers.ContainsKey("Content-Type"))
		{
			headers["Content-Type"] = "application/json";
		}
		else
		{
			headers.Add("Content-Type", "application/json");
		}

		

		WWW request2 = new WWW("https://api.game-backend.example/purchase/v1/verify-receipt-apple", postData, headers);

		StartCoroutine(WaitForRequest(request2));

		return request2;
	}

	
	

	/// <summary>
	/// 응답 기다리는 함수 임시
	/// </summary>
	IEnumerator WaitForRequest( WWW data )
	{
		// StartCoroutine runs this body at once up to its first yield. The loop therefore executes
		// inside the caller's StartCoroutine call and returns only once the request reports done,
		// and the yield after it ends the coroutine on the next frame.
		while (data.isDone == false)
		{
		}

		yield return 0;
	}

	/// <summary>
	/// 코인 재화 불러오는 함수
	/// </summary>	
	public bool TryUserBalance(string _userId, string _env, int _os, string _apiKey )
    {
       
		// The os value sent is 1 whatever _os holds, and 1 is the Android code noted in
		// CreateJsonJoinData. A success reply updates the coin counts through SaveWebCoinInfo.
		WWW request = USER_BALANCE(gameConfig.web_Protocol.gameId, _userId, _env, 1, _apiKey);
		
		if (CheckResultSuccess(request.text) == true)
        {
            if( SaveWebCoinInfo(request.text) == true )
			    return true;
		}
        else
        {
            if (ProcessResultError(request.text, _userId, _env) == true)
                return true;
        }

        return false; 
    }

	/// <summary>
	/// 코인 충전하는 함수
	/// </summary>	
	public bool TryCoinCharge(string _userId, string _env, int _os, string _apiKey, string _itemId)
    {		
		// The three TryCoinCharge overloads are picked by argument count. This one sends no store
		// data, the six-argument one adds an iOS receipt, and the eight-argument one adds the
		// Android package, product and token. Each fixes os itself (1 here) and stores the new
		// balances on success.
		WWW request = COIN_CHARGE(gameConfig.web_Protocol.gameId, _userId, _env, 1, _apiKey, _itemId);

		if (CheckResultSuccess(request.text) == true)
        {
            if( SaveWebCoinInfo(request.text) == true )
			    return true;
		}
        else
        {
            if (ProcessResultError(request.text, _userId, _env) == true)
                return true;
        }

        return false;
    }

	/// <summary>
	/// 충전(iOS)
	/// </summary>	
	public bool TryCoinCharge(string _userId, string _env, int _os, string _apiKey, string _itemId, string _receipt)
	{
		// os is sent as 0, the iOS code, whatever _os holds.
		WWW request = COIN_CHARGE(gameConfig.web_Protocol.gameId, _userId, _env, 0, _apiKey, _itemId, _receipt);

		if (CheckResultSuccess(request.text) == true)
		{
			if (SaveWebCoinInfo(request.text) == true)
				return true;
		}
		else
		{
			if (ProcessResultError(request.text, _userId, _env) == true)
				return true;
		}

		return false;
	}

	/// <summary>
	/// 충전(AOS)
	/// </summary>	
	public bool TryCoinCharge(string _userId, string _env, int _os, string _apiKey, string _itemId, string _packageName, string _productId, string _token)
	{
		// os is sent as 1, the Android code, whatever _os holds.
		WWW request = COIN_CHARGE(gameConfig.web_Protocol.gameId, _userId, _env, 1, _apiKey, _itemId, _packageName, _productId, _token);

		if (CheckResultSuccess(request.text) == true)
		{
			if (SaveWebCoinInfo(request.text) == true)
				return true;
		}
		else
		{
			if (ProcessResultError(request.text, _userId, _env) == true)
				return true;
		}

		return false;
	}

	/// <summary>
	/// 코인 사용 아이템에 대한 청구하는 함수
	/// </summary>	
	public bool TrySpendCoinByItem(string _userId, string _env, int _os, string _apiKey, string _itemId)
    {
		// Only the item id names what is spent. On success, the reply's detail.coins updates the
		// local charged and free counts.
		WWW request = SPEND_COIN_BY_ITEM(gameConfig.web_Protocol.gameId, _userId, _env, 1, _apiKey, _itemId);

		if (CheckResultSuccess(request.text) == true)
        {
            if (SaveWebCoinInfo(request.text) == true)
                return true;
		}
        else
        {
            if (ProcessResultError(request.text, _userId, _env) == true)
                return true;
        }

        return false;

    }
	
	/// <summary>
	/// 코인 사용 수량만큼 청구하는 함수
	/// </summary>	
	public bool TrySpendCoinByNumber(string _userId, string _env, int _os, string _apiKey, int _firstCoin, int _secondCoin)
    {
		// Sends two amounts, first_coin and second_coin, instead of an item id, and is otherwise
		// handled like TrySpendCoinByItem.
		WWW request = SPEND_COIN_BY_NUMBER(gameConfig.web_Protocol.gameId, _userId, _env, 1, _apiKey, _firstCoin, _secondCoin);

		if (CheckResultSuccess(request.text) == true)
        {
            if (SaveWebCoinInfo(request.text) == true)
                return true;

		}
        else
        {
            if (ProcessResultError(request.text, _userId, _env) == true)
                return true;
        }

        return false;
    }

	/// <summary>
	/// 코인 재화 조회 요청함수 
	/// </summary>
	private WWW USER_BALANCE(int _gameId, string _userId, string _env, int _os, string _apiKey )
	{
		// Posts a plain JSON body with os taken from the caller; TryUserBalance passes 1.
		UserBalanceRequest request = new UserBalanceRequest();
		request.game_id = _gameId;
		request.user_id = _userId;
		request.env = _env;
		request.os = _os;
        request.api_key = _apiKey;  

		string JsonString = JsonUtility.ToJson(request);
		byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
		string urlLink = "https://api.game-backend.example/purchase/v1/user-balance";


		return PostWebProtocol(postData, urlLink);
	}

	/// <summary>
	/// 코인 충전 요청함수 
	/// </summary>
	private WWW COIN_CHARGE(int _gameId, string _userId, string _env, int _os, string _apiKey, string _itemId)
	{
        // All three COIN_CHARGE overloads post to the same billing endpoint and differ only in the
        // request class they fill.
        CoinChargeFreeRequest request = new CoinChargeFreeRequest();
        request.game_id = _gameId;
        request.user_id = _userId;
        request.env = _env;
        request.os = _os;
        request.api_key = _apiKey;
        request.item_id = _itemId;


        string JsonString = JsonUtility.ToJson(request);
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
		string urlLink = "https://billing.game-backend.example/v1/coin-charge";



        return PostWebProtocol(postData, urlLink);
	}

	/// <summary>
	/// 코인 충전 요청함수 iOS
	/// </summary>
	private WWW COIN_CHARGE(int _gameId, string _userId, string _env, int _os, string _apiKey, string _itemId, string _receipt)
	{
		// Fills CoinChargeIOSRequest, the only charge class with a receipt field.
		CoinChargeIOSRequest request = new CoinChargeIOSRequest();
		request.game_id = _gameId;
		request.user_id = _userId;
		request.env = _env;
		request.os = _os;
		request.api_key = _apiKey;
		request.item_id = _itemId;
		request.receipt = _receipt;


		string JsonString = JsonUtility.ToJson(request);
		byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
		string urlLink = "https://billing.game-backend.example/v1/coin-charge";



		return PostWebProtocol(postData, urlLink);
	}

	/// <summary>
	/// 코인 충전 요청함수 AOS
	/// </summary>
	private WWW COIN_CHARGE(int _gameId, string _userId, string _env, int _os, string _apiKey, string _itemId, string _packageName, string _productId, string _token)
	{
		// Carries the Android package name, product id and token alongside the item id.
		CoinChargeAOSRequest request = new CoinChargeAOSRequest();
		request.game_id = _gameId;
		request.user_id = _userId;
		request.env = _env;
		request.os = _os;
		request.api_key = _apiKey;
		request.item_id = _itemId;
		request.packageName = _packageName;
		request.productId = _productId;
		request.token = _token;


		string JsonString = JsonUtility.ToJson(request);
		byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
		string urlLink = "https://billing.game-backend.example/v1/coin-charge";

		


		return PostWebProtocol(postData, urlLink);
	}



	/// <summary>
	/// 아이템 별 코인 청구 요청함수
	/// </summary>
	private WWW SPEND_COIN_BY_ITEM(int _gameId, string _userId, string _env, int _os, string _apiKey, string _itemId)
	{
        // Has the same body shape as the free charge request, posted to the item-spend path.
        SpendCoinByItemRequest request = new SpendCoinByItemRequest();
        request.game_id = _gameId;
        request.user_id = _userId;
        request.env = _env;
        request.os = _os;
        request.api_key = _apiKey;
        request.item_id = _itemId;

        string JsonString = JsonUtility.ToJson(request);
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
        string urlLink = "https://api.game-backend.example/purchase/v1/spend-coin-i";

        return PostWebProtocol(postData, urlLink);

    }

	/// <summary>
	/// 코인 별 코인 청구 요청함수
	/// </summary>
	private WWW SPEND_COIN_BY_NUMBER(int _gameId, string _userId, string _env, int _os, string _apiKey, int _firstCoin, int _secondCoin)
	{
        // No check is made on the two amounts here, so zero or negative values are sent as they
        // are.
        SpendCoinByNumberRequest request = new SpendCoinByNumberRequest();
        request.game_id = _gameId;
        request.user_id = _userId;
        request.env = _env;
        request.os = _os;
        request.api_key = _apiKey;
        request.first_coin = _firstCoin;
        request.second_coin = _secondCoin;

        string JsonString = JsonUtility.ToJson(request);
        byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
        string urlLink = "https://api.game-backend.example/purchase/v1/spend-coin-n";

        return PostWebProtocol(postData, urlLink);

    }
	
	/// <summary>
	/// 아이폰 인앱 전용 영수증 데이터 가려내는 함수
	/// </summary>
	public string GetIOSPayLoadFromReceipt(string _receipt)
	{
		// Returns an empty string when the receipt parses to no fields or its third field is null.
		string payload = string.Empty;

		JSONObject TToken = new JSONObject(_receipt, -2, false, false);
		// The payload is taken by position, as the third field rather than by name, so it depends
		// on the field order of the receipt JSON.
		if (TToken.Count != 0 && TToken[2].IsNull == false)
		{
			payload = TToken[2].str;

			if ( gameConfig.opt.isTokenChange == true)
			{
				
				// With isTokenChange set, the last character is dropped, so a payload of 10
				// characters comes back with 9.
				payload = payload.Remove(payload.Length-1);
			}


		}

		return payload;

	}

	//kpi 서버
	/// <summary>
	/// 로딩되는 광고 횟수 저장 (Kpi Server)
	/// </summary>
	public bool TryMovie_Kpi(string _userId, string _env, string _apiKey, string _gbn, string _adCom)
	{
		// Success needs only the status code, and nothing from the reply is stored.
		WWW request = MOVIE_KPI(gameConfig.web_Protocol.gameId, _userId, _env, _apiKey, _gbn, _adCom);

		if (CheckResultSuccess(request.text) == true)
		{
			return true;
		}
		else
		{
			if (ProcessResultError(request.text, _userId, _env) == true)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Serialized by MOVIE_KPI. gbn and ad_com are sent under those names, filled from _gbn and
	/// _adCom.
	/// </summary>
	[Serializable]
	public class Movie_Kpi
	{
		public int game_id;
		public string user_id;
		public string env;
		public string api_key;
		public string gbn;
		public string ad_com;
	}
	/// <summary>
	/// kpi 서버 통신
	/// </summary>	
	private WWW MOVIE_KPI(int _gameId, string _userId, string _env, string _apiKey, string _gbn, string _adCom)
	{
		// Posted through PostWebProtocol like the other plain requests.
		Movie_Kpi request = new Movie_Kpi();
		request.game_id = _gameId;
		request.user_id = _userId;
		request.env = _env;
		request.api_key = _apiKey;
		request.gbn = _gbn;
		request.ad_com = _adCom;


		string JsonString = JsonUtility.ToJson(request);
		byte[] postData = System.Text.Encoding.ASCII.GetBytes(JsonString);
		string urlLink = "https://api.game-backend.example/ad/movie-kpi";



		return PostWebProtocol(postData, urlLink);
	}





	#endregion

	#region 코루틴

	/// <summary>
	/// Adds Time.deltaTime each frame and sends a heartbeat once the sum reaches _callTime, so the
	/// first beat comes one interval after start, not at once. For example, with _callTime 30 at a
	/// steady 60 frames per second, a beat goes out about every 1800 frames.
	/// </summary>
	IEnumerator  CRT_HeartBeatCall( float _callTime, string _userID, string _env, string _apiKey )
    {
        float _CheckTime = 0;
        while (true)
        {
            if (_CheckTime >= _callTime)
            {
                _CheckTime = 0;
                // The user id, env and api key were captured when the coroutine started, so a
                // later change to gameData.localUser.api_key does not reach these beats.
                WWW request = HEART_BEAT(gameConfig.web_Protocol.gameId, _userID, _env, _apiKey);

                if (CheckResultSuccess(request.text) == true)
                {
                    // The loop ends when a success reply lacks detail.user or an error cannot be
                    // recovered. Either way the heartbeat stays stopped until TryHeartBeat is
                    // called again.
                    if (SaveWebUserInfo(request.text) == false)
                    {                        
                        break;
                    }

                }
                else
                {
                    if (ProcessResultError(request.text, _userID, _env) == false)
                    {                        
                        break;
                    }
                        

                }
            }
            _CheckTime += Time.deltaTime;
            yield return null;
        }

        // Clearing the handle lets TryHeartBeat start a new loop.
        crtHeartBeat = null; 



    }

	/// <summary>
	/// 인터넷체크 코루틴
	/// </summary>
	/// <param name="action"></param>
	public void checkInternetConnection( Action<bool> action )
	{
        // The result arrives later through the callback, not as a return value, so action must be
        // non-null.
        StartCoroutine(CRT_checkInternetConnection(action));
	}
	IEnumerator CRT_checkInternetConnection( Action<bool> action)
	{
		WWW www = new WWW("http://google.com");
		// Yielding the WWW resumes the coroutine once the request to the public website has
		// finished. Any request error counts as offline, and a completed reply of any content
		// counts as online.
		yield return www;
		if (www.error != null)
		{
            action.Invoke(false);
        }
		else
        {
			action.Invoke( true );
        }            
	}

	#endregion


}
