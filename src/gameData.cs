/*
 * Keeps the game's state in static instances of nested data classes and saves them to, and loads
 * them from, one JSON file. Game code reads and changes gameData.coinDt, gameData.userData and the
 * rest directly. gameDataSaveLoad.save turns each saved instance into JSON with JsonUtility under
 * its own key and writes the result through NGUITools. load reads that file and overwrites the
 * same instances in place, so references held elsewhere stay valid. Until load runs, the field
 * initializers' defaults are in effect. UserData.checkDayInfo resets the daily counters in diaDt
 * and shopDt when the calendar day changes.
 */
using UnityEngine;

public class gameData
{
    const int initialValue = 1;

    /// <summary>
    /// These instances are created once with their initializer defaults, and loading only
    /// overwrites their fields. Replacing an instance after load would drop any references code
    /// already holds to the old object.
    /// </summary>
    public static CoinData coinDt = new CoinData();
    public static DiaData diaDt = new DiaData();
    public static InventoryData invenDt = new InventoryData();
    public static PlayerLevelData playerLeveldt = new PlayerLevelData();
    public static PatchApply patchApplydt = new PatchApply();
    public static ShopData shopDt = new ShopData();
    public static UserData userData = new UserData();
    public static LocalUser localUser = new LocalUser();

    /// <summary>
    /// Kept in memory only: saveToJson and loadFromJson never touch it, so it starts empty on every
    /// run.
    /// </summary>
    public static InstantGamePlayData instPlayData = new InstantGamePlayData();
    
    

    #region DataClasses
    /// <summary>
    /// Per-player score statistics, held in UserData.score and saved as part of userData. The game
    /// fills CurrentScore through addScore, then calls updateData_onEveryTurn and
    /// updateData_onGameFinish to fold it into the totals.
    /// </summary>
    [System.Serializable]
    public class ScoreData
    {
        public int TotalBestScore;            // 게임시작 이전 + 이번 게임 결과 비교해서 결과 저장
        public int FinalScore;                // 개별 게임 종료 시점
        public int MinScore = int.MaxValue;   // 매게임마다 비교
        public int ScoreSum;                  // score 누적 합계 : 스텟갯신.
        public int AverageScore;              // 한계산식. for stat
        public float bonusTimeSum;
        public int bonusTimeAddingCount;
        public int PrevTodayBestScore;        // gameLogic readonly
        public int PlayingCount;              // gameLogic readonly for stat
        public int PlayedStageCount;          // gameLogic readonly for stat
        public int TodayBestScore;
        public int CurrentScore;
        public int LeftPlayCountForAD = 3;
        public int PrevStageScore;


        /// <summary>
        /// Private and not marked SerializeField, so JsonUtility skips it along with mDayChanged,
        /// and the new-record flags start fresh on each run.
        /// </summary>
        InstantStat mInstStat;
        bool mDayChanged;
        public bool DayChanged { get { return mDayChanged; } }
        public void setDayChangedFlag(bool dayChanged_) { mDayChanged = dayChanged_; }
        

        public ScoreData()
        {
            // Random.Range with ints excludes its upper bound, so this gives 1 or 2 and replaces
            // the initializer value of 3.
            LeftPlayCountForAD = Random.Range(1, 3); // 1,2
            mInstStat = new InstantStat();
        }

        /// <summary>
        /// Records one finished stage: it copies CurrentScore into FinalScore and raises the best,
        /// today-best and minimum records where CurrentScore beats them. Each new-record flag in
        /// mInstStat is raised at most once and never cleared here.
        /// </summary>
        public void updateData_onEveryTurn() // case game over
        {
            PlayedStageCount++;
            // Flags are raised only from the player's third game on (PlayingCount 2 or more), so
            // the first games cannot count as a new best or a new average.
            bool flagOn = PlayingCount >= 2;
            if (flagOn && false == mInstStat.newAvtScore)
            {
                // Equality is exact integer equality with the value last computed by
                // updateData_onGameFinish, e.g. AverageScore 83 and CurrentScore 83.
                if (AverageScore == CurrentScore) mInstStat.newAvtScore = true;
            }
            FinalScore = CurrentScore;
            if (CurrentScore > TotalBestScore)
            {
                TotalBestScore = CurrentScore;
                if (false == mInstStat.newBestScore)
                {
                    if (flagOn) mInstStat.newBestScore = true;
                }
            }
            if (CurrentScore > TodayBestScore)
            {
                TodayBestScore = CurrentScore;
                // Keeps PrevTodayBestScore at least as high as TodayBestScore.
                if (TodayBestScore > PrevTodayBestScore) PrevTodayBestScore = TodayBestScore;
                if (false == mInstStat.newTodayBestScore) // 최기록. 한번 만들어지면 갱신하지 않는다.
                {
                    if (flagOn)
                    {
                        mInstStat.newTodayBestScore = true;
                    }
                }
            }
            // MinScore starts above any score, so the first game sets it and later ones only lower it.
            if (CurrentScore < MinScore) MinScore = CurrentScore;
        }

        public void updateData_onGameFinish()
        {
            ScoreSum += CurrentScore;
            // Integer division truncates: ScoreSum 250 over PlayingCount 3 gives AverageScore 83.
            // With fewer than 2 games the previous average stays.
            if (PlayingCount >= 2) // PlayingCount 는 mutation 되며, 동일 프레임에서 data structure 모두가 채워져야 한다. divisionByZero 방지.
            {
                AverageScore = ScoreSum / PlayingCount;
            }

            uiReact.reportOtherBestScore();
        }

        public void addScore(int score_) { CurrentScore += score_; }
        public void incPlayingCount() { PlayingCount++; }
        public void incPlayedStageCount() { PlayedStageCount++; }
        /// <summary>
        /// Counts down the games until the next ad and returns true when one is due. Example:
        /// starting at 2, three calls give 1, 0, -1, and the third returns true if more than 6
        /// stages have been played. It then reloads 2 or 3. If 6 or fewer stages have been played,
        /// the counter keeps dropping below zero, so the first call after stage 6 returns true.
        /// </summary>
        public bool decPlayingCountForAD()
        {
            LeftPlayCountForAD--;
            if (LeftPlayCountForAD < 0 && PlayedStageCount > 6)
            {
                LeftPlayCountForAD = Random.Range(2, 4); // [2,3]
                return true;
            }

            return false;
        }

        // boolean flag
        public bool isNewBestScore()
        {
            return mInstStat.newBestScore;
        }
    }

    /// <summary>
    /// Large coin amounts are stored as decimal strings, and all arithmetic on them goes through
    /// B2_CoinNotation's string add and subtract helpers. Only the string fields and the public
    /// numeric fields are saved. getcoin and getPressentScore are private without SerializeField,
    /// so they reset on each run.
    /// </summary>
    [System.Serializable]
    public class CoinData
    {
        private double getcoin;
        private double getPressentScore;
        public float float_randomBoxCost;
        public string holdingCoin = string.Empty;
        public string bestGetCoin = string.Empty;
        public string ballReinforceCost = string.Empty;
        public string ballCountReinforceCost = string.Empty;
        public string BarReinforceCost = string.Empty;
        public string miniGunReinforceCost = string.Empty;
        public string rocketReinforceCost = string.Empty;
        public string machineReinforceCost = string.Empty;
        public string lazerReinforceCost = string.Empty;
        public string randomBoxCost = string.Empty;
        public string shopGetCoinValueByDia = string.Empty;
        public int optimumBallLevelGetCoin = 1;
        public int preOptimumBallLevelGetCoin = 1;
        public int randomBoxAccumNum;
        public float randomBoxMulit;
        public float float_shopGetCoinValueByDia;

        public double getCoin
        {
            set { getcoin = value; }
            get { return getcoin; }
        }
        public double GetPressentScore
        {
            set { getPressentScore = value; }
            get { return getPressentScore; }
        }

        public bool RenewalBestGetCoin()
        {
            // The result of bestGetCoin minus getCoin is read by its sign: a leading '-' is taken
            // as getCoin being larger, which makes it the new best.
            string SubString = B2_CoinNotation.MinusNumString(bestGetCoin, getCoin.ToString());
            if (SubString[0] == '-')
            {
                bestGetCoin = getCoin.ToString();
                return true;
            }

            return false;
        }
        public void CoinReset()
        {
            holdingCoin = string.Empty;
        }

        /// <summary>
        /// Both overloads append to holdingCoin through the string adder, so amounts beyond ulong
        /// can still build up in the string.
        /// </summary>
        public void AddCoin(ulong _getCoin)
        {
            holdingCoin = B2_CoinNotation.PlusNumString(holdingCoin, _getCoin.ToString());
        }
        public void AddCoin(string _getCoin)
        {
            holdingCoin = B2_CoinNotation.PlusNumString(holdingCoin, _getCoin);
        }
    }

    [System.Serializable]
    public class DiaData
    {   
        public ulong freeDia;
        public ulong chargeDia;
        public long webFreeDia;
        public long webChargeDia;
        public int freeDiaCount;

        /// <summary>
        /// The bonus is a percentage truncated to whole units: 100 with 15 adds 115, but 10 with 15
        /// adds 10 + 1 = 11.
        /// </summary>
        public void AddFreeDia(ulong _getDia, double _AdditionalPersent = 0.0d)
        {
            freeDia += _getDia + (ulong)(_getDia * _AdditionalPersent * 0.01d);
        }
        public void AddChargeDia(ulong _getDia, double _AdditionalPersent = 0.0d)
        {
            chargeDia += _getDia + (ulong)(_getDia * _AdditionalPersent * 0.01d);
        }
        /// <summary>
        /// Spends free gems first and takes the shortfall from charged gems. Example: free 30,
        /// charge 50, spend 40: free is too small, so the total 80 minus 40 leaves charge 40 and
        /// free 0. Spending 100 returns false and changes nothing. _useProduct is not read.
        /// </summary>
        public bool DecreaseDia(ulong _dia, string _useProduct = null)
        {
            ulong sub = 0;
            if (freeDia >= _dia)
            {
                freeDia -= _dia;
                return true;
            }
            else
            {
                sub = (freeDia + chargeDia);
                if (sub >= _dia)
                {
                    sub -= _dia;
                    chargeDia = sub;
                    freeDia = 0;
                    return true;
                }
            }

            return false;
        }
    }

    [System.Serializable]
    public class InventoryData
    {
        public int ranItemNum;
        public int canonItemNum;
        /// <summary>
        /// Negative amounts consume items, and the count is floored at 0. With 2 items, adding -5
        /// gives 0, not -3.
        /// </summary>
        public void addRanItemNum(int _addNum)
        {
            ranItemNum += _addNum;
            if (ranItemNum < 0) ranItemNum = 0;
        }
        public void addCanonItemNum(int _addNum)
        {
            canonItemNum += _addNum;
            if (canonItemNum < 0) canonItemNum = 0;
        }
    }

    [System.Serializable]
    public class PlayerLevelData
    {
        /// <summary>
        /// JsonUtility does not serialize readonly fields, so this is not saved. It serves only as
        /// the JSON key that saveToJson and loadFromJson use for this object.
        /// </summary>
        public readonly string dataName = "playerLeveldt";

        public int ballDmgLevel = 1;
        public int ballCountLevel = 1;
        public int barScaleLevel = 1;
        public int miniGunLevel = 1;
        public int rocketLevel = 1;
        public int machineGunLevel = 1;
        public int lazerLevel = 1;

        /// <summary>
        /// Private, but marked SerializeField, so JsonUtility saves and loads these reinforcement
        /// levels. The same holds for the private multipliers in ShopData.
        /// </summary>
        [SerializeField] int rocketReinLevel = 1;
        /// <summary>
        /// Changing these through the GS properties persists, because the backing fields are
        /// serialized.
        /// </summary>
        [SerializeField] int machineGunReinLevel = 1;
        [SerializeField] int lazerReinLevel = 1;

        public int GSRocketReinLevel { get { return rocketReinLevel; } set { rocketReinLevel = value; } }
        public int GSMachineGunReinLevel { get { return machineGunReinLevel; } set { machineGunReinLevel = value; } }
        public int GSLazerReinLevel { get { return lazerReinLevel; } set { lazerReinLevel = value; } }

        public void addBallDmgLevel(int _addLevel) { ballDmgLevel += _addLevel; }
        public void addBallCountLevel(int _addLevel) { ballCountLevel += _addLevel; }
        public void addBarScaleLevel(int _addLevel) { barScaleLevel += _addLevel; }
        public void addMinigunLevel(int _addLevel) { miniGunLevel += _addLevel; }
        public void addRocketLevel(int _addLevel) { rocketLevel += _addLevel; }
        public void addMachineLevel(int _addLevel) { machineGunLevel += _addLevel; }
        public void addLazerLevel(int _addLevel) { lazerLevel += _addLevel; }

        /// <summary>게임 리셋, 레벨 1 아이템 리셋</summary>
        public void ItemLevelReset()
        {
            // Only the weapon levels go back to 1. The Rein levels here and the ShopData
            // multipliers are kept.
            rocketLevel = 1;
            machineGunLevel = 1;
            lazerLevel = 1;
        }

        /// <summary>PVP 출발 직전, 업글 리셋</summary>
        public void UpgradeReset()
        {
            // The weapon levels are left alone here. ItemLevelReset handles those.
            ballDmgLevel = 1;
            ballCountLevel = 1;
            barScaleLevel = 1;
            miniGunLevel = 1;
        }
    }

    /// <summary>
    /// Plain clear flags. No static instance of this class exists in gameData, and gameDataSaveLoad
    /// does not write it.
    /// </summary>
    [System.Serializable]
    public class MiniChallenge
    {
        public bool beginningStageClear;
        public bool firstChapterClear;
        public bool secondChapterClear;
        public bool thirdChapterClear;
        public bool fourthChapterClear;
        public bool fifthChapterClear;
        public bool fiftyStageClear;
        public bool tenUnderBlockBossClear;
    }

    [System.Serializable]
    public class PatchApply
    {
        public bool patch101;                   //스킬 강화, 미니건 -> 기관총 변경
    }

    [System.Serializable]
    public class ShopData
    {
        public int ranItemPurchasesNumber;
        public int machineItemUnlockAdverCount;
        public int rocketItemUnlockAdverCount;
        public int lazerItemUnlockAdverCount;
        /// <summary>
        /// Daily ad allowances. They start at the gameConfig per-day values, and
        /// UserData.checkDayInfo sets them back to those values when the day changes.
        /// </summary>
        public int ranItemAdverCount = gameConfig.ShopData.ranItemAdverCount_Day;
        public int canonAdverCount = gameConfig.ShopData.canonAdverCount_Day;

        /// <summary>
        /// Reinforcement multipliers that default to 1.0. They are saved through SerializeField
        /// even though they are private.
        /// </summary>
        [SerializeField] float dmgWeaponRocketRein = 1.0f;
        [SerializeField] float dmgWeaponMachineRein = 1.0f;
        [SerializeField] float dmgWeaponLazerRein = 1.0f;
        [SerializeField] float rocketShootTermRein = 1.0f;
        [SerializeField] float machineDurTimeRein = 1.0f;
        [SerializeField] float machineShotPerSecondRein = 1.0f;
        [SerializeField] float lazerDurTimeRein = 1.0f;
        [SerializeField] float lazerShotPerSecondRein = 1.0f;

        public float GSDmgWeaponRocketRein { get { return dmgWeaponRocketRein; } set { dmgWeaponRocketRein = value; } }
        public float GSDmgWeaponMachineRein { get { return dmgWeaponMachineRein; } set { dmgWeaponMachineRein = value; } }
        public float GSDmgWeaponLazerRein { get { return dmgWeaponLazerRein; } set { dmgWeaponLazerRein = value; } }
        public float GSRocketShootTermRein { get { return rocketShootTermRein; } set { rocketShootTermRein = value; } }
        public float GSMachineDurTimeRein { get { return machineDurTimeRein; } set { machineDurTimeRein = value; } }
        public float GSMachineShotPerSecondRein { get { return machineShotPerSecondRein; } set { machineShotPerSecondRein = value; } }
        public float GSLazerDurTimeRein { get { return lazerDurTimeRein; } set { lazerDurTimeRein = value; } }
        public float GSLazerShotPerSecondRein { get { return lazerShotPerSecondRein; } set { lazerShotPerSecondRein = value; } }
    }
    /// <summary>
    /// Saved player profile with weapon stats, progress, play counts and time stamps, and it
    /// carries the ScoreData. Its PlayingCount is a separate counter from score.PlayingCount.
    /// </summary>
    [System.Serializable]
    public class UserData
    {
        bool mDayChanged;
        public bool DayChanged { get { return mDayChanged; } }
        public void setDayChangedFlag(bool dayChanged_) { mDayChanged = dayChanged_; }

        public enum GameLanguage : int
        {
            Korean = 0,
            Japanese = 1,
            English = 2,
            Chinese = 3,
            Taiwan = 4,

            End
        }

        /// <summary>
        /// Bit flags meant to be combined: Machine | Lazer has the value 5, and AllLock (0) means
        /// no bit is set.
        /// </summary>
        public enum ItemUnLock : int
        {
            AllLock = 0,
            Machine = 1 << 0,
            Rocket = 1 << 1,
            Lazer = 1 << 2,
        }

        /// <summary>
        /// Private and not marked SerializeField, so it is not saved and is true again on each run.
        /// </summary>
        bool isFirstStart = true;

        public int BestLoofCount;
        /// <summary>
        /// The default End sits past the listed languages.
        /// </summary>
        public GameLanguage language = GameLanguage.End;
        public ItemUnLock itemUnLock;

        public float dmgMainBall = 1;
        public float dmgSubBall = 1;
        public float dmgMinigun = 1;
        public float dmgWeaponRocket = 1;
        public float dmgWeaponMachine = 1;
        public float dmgWeaponLazer = 1;

        public float rocketShootTerm = 1;
        public int rocketTotleCount = 1;

        public float machineDurTime = 1;
        public float machineShotPerSecond = 1;

        public float lazerDurTime = 1;
        public float lazerShotPerSecond = 1;

        public float playerBarMaxSize = 1;
        public float mainBallMaxSize = 1;

        public int reachStage = 1;

        public int curChapter = 1;
        public int curStage = 1;

        public int PlayingCount;

        public ScoreData score = new ScoreData();

        public bool isSlotPosChange;
        public bool giveFirstPlayItem;

        /// <summary>
        /// Has side effects on every call: it stamps appLatestStartTime and increments
        /// appStartCount, and when PlayingCount is still 0 it also stamps the first-play and
        /// first-start times. Calling it twice per launch counts two starts.
        /// </summary>
        public bool isFirstPlay()
        {
            bool isFirstPlay_ = (PlayingCount == 0);
            if (isFirstPlay_)
            {
                playTimeStarted = System.DateTime.Now.Ticks;
                appFirstStartTime = System.DateTime.Now.Ticks;
            }
            appLatestStartTime = System.DateTime.Now.Ticks;
            appStartCount++;
            return isFirstPlay_;
        }

        /// <summary>
        /// Pre-increment, so the first call turns 0 into 1 and returns 1.
        /// </summary>
        public int playingCounting()
        {
            return ++this.PlayingCount;
        }

        public long playTimeStarted;
        public long playTimeLatest;
        public long appStartCount;
        public long appFirstStartTime;     
        public long appLatestStartTime;

        public bool isLongTimedPlay() { return false; }

        /// <summary>
        /// The first call only stamps playTimeLatest and leaves DayChanged as it was. Later calls
        /// compare local calendar dates, set DayChanged either way, and on a new day reset the
        /// daily counters and move the stamp forward.
        /// </summary>
        public void checkDayInfo()
        {
            // init
            if (0L == this.playTimeLatest) { updatePlayTimeLatest();  }
            else // checking
            {
                System.DateTime cur_ = System.DateTime.Now;
                System.DateTime latest_ = new System.DateTime(this.playTimeLatest);
                // Only the date counts, not the time elapsed: a stamp at 23:50 and a check at
                // 00:10 the next day give changed = 1 after twenty minutes, while 00:10 to 23:50
                // on the same day gives 0.
                int changed = (cur_.Year == latest_.Year &&
                               cur_.Month == latest_.Month &&
                               cur_.Day == latest_.Day)
                               ? 0 : 1;
                setDayChangedFlag((changed != 0));
                if (DayChanged)
                {
                    // Writes into the shared static diaDt and shopDt, so those must be loaded
                    // before this runs or the reset will be overwritten.
                    diaDt.freeDiaCount = gameConfig.shopDt.freeDiaCount_Day;
                    shopDt.ranItemAdverCount = gameConfig.ShopData.ranItemAdverCount_Day;
                    shopDt.canonAdverCount = gameConfig.ShopData.canonAdverCount_Day;
                    updatePlayTimeLatest(); // change to new day.
                }
            }
            
        }
        /// <summary>
        /// Stores local time as DateTime ticks, which the constructor at the top of checkDayInfo
        /// turns back into a date.
        /// </summary>
        public void updatePlayTimeLatest() { this.playTimeLatest = System.DateTime.Now.Ticks; }
    }

    [System.Serializable]
    public class LocalUser
    {
        public bool join;                           // 재설치 선정참가용 join user check
        public string api_key = string.Empty;
        public string user_id = string.Empty;
    }

    /// <summary>
    /// Not marked Serializable and not saved.
    /// </summary>
    public class InstantGamePlayData
    {
        
        public long loading_StartedTime;       // manager 
        public long loading_MainSceneStarted;
        public long loading_FirstPhaseDoneTime;
        public long loading_FinalPhaseDoneTime;
    }
    
    #endregion

    #region gameDataSaveLoad
    /// <summary>
    /// The file holds a single JSON object whose keys are the static field names (the player-level
    /// key comes from dataName). Renaming a key makes old saves lose that section on load.
    /// </summary>
    public class gameDataSaveLoad
    {
        public static void save()
        {
            saveToJson("gameData");
        }

        public static void load()
        {
            loadFromJson("gameData");
        }

        private static void loadFromJson(string filenameWithoutPath_)
        {
            string jsonString = string.Empty;

            // A missing file comes back as null, and save() then writes the current defaults, so
            // the first run creates the file.
            byte[] FileData = NGUITools.Load(filenameWithoutPath_);
            if (null == FileData)
            {
                save();
                return;
            }

            jsonString = System.Text.Encoding.UTF8.GetString(FileData);

            // An empty file loads nothing and is not rewritten.
            if (null != jsonString && jsonString.Length > 0)
            {
                JSONObject dj = new JSONObject(jsonString);

                JSONObject valueJs = null;
                // The only section read without the presence check the other keys get.
                valueJs = dj.GetField(gameData.playerLeveldt.dataName);
                JsonUtility.FromJsonOverwrite(valueJs.ToString(), gameData.playerLeveldt);


                valueJs = dj.GetField("coinDt");
                // JSONObject's bool conversion makes a missing key skip the overwrite.
                // FromJsonOverwrite sets only the fields present in the JSON, so fields added
                // since the save keep their initializer defaults.
                if (valueJs) JsonUtility.FromJsonOverwrite(valueJs.ToString(), gameData.coinDt);
                
                valueJs = dj.GetField("diaDt");
                if (valueJs) JsonUtility.FromJsonOverwrite(valueJs.ToString(), gameData.diaDt);

                valueJs = dj.GetField("invenDt");
                if (valueJs) JsonUtility.FromJsonOverwrite(valueJs.ToString(), gameData.invenDt);
                
                valueJs = dj.GetField("shopDt");
                if (valueJs) JsonUtility.FromJsonOverwrite(valueJs.ToString(), gameData.shopDt);

                valueJs = dj.GetField("userData");
                if (valueJs) JsonUtility.FromJsonOverwrite(valueJs.ToString(), gameData.userData);

                valueJs = dj.GetField("patchApplydt");
                if (valueJs) JsonUtility.FromJsonOverwrite(valueJs.ToString(), gameData.patchApplydt);

                valueJs = dj.GetField("localUser");
                if (valueJs) JsonUtility.FromJsonOverwrite(valueJs.ToString(), gameData.localUser);
                
            }
        }

        private static void saveToJson(string filenameWithoutPath_)
        {
            // Each object is serialized by JsonUtility and reparsed as a JSONObject, so that all
            // the sections nest as objects under one root.
            JSONObject cObj = new JSONObject(JSONObject.Type.OBJECT);

            string valueStr = string.Empty;

            
            valueStr = JsonUtility.ToJson(gameData.playerLeveldt);
            cObj.SetField(gameData.playerLeveldt.dataName, new JSONObject(valueStr));
            valueStr = JsonUtility.ToJson(gameData.coinDt);
            cObj.SetField("coinDt", new JSONObject(valueStr));
            valueStr = JsonUtility.ToJson(gameData.diaDt);
            cObj.SetField("diaDt", new JSONObject(valueStr));
            valueStr = JsonUtility.ToJson(gameData.invenDt);
            cObj.SetField("invenDt", new JSONObject(valueStr));
            valueStr = JsonUtility.ToJson(gameData.shopDt);
            cObj.SetField("shopDt", new JSONObject(valueStr));
            valueStr = JsonUtility.ToJson(gameData.userData);
            cObj.SetField("userData", new JSONObject(valueStr));
            valueStr = JsonUtility.ToJson(gameData.patchApplydt);
            cObj.SetField("patchApplydt", new JSONObject(valueStr));

            valueStr = JsonUtility.ToJson(gameData.localUser);
            cObj.SetField("localUser", new JSONObject(valueStr));

            // Writes the whole file in one call, so each save replaces all the sections together.
            NGUITools.Save(filenameWithoutPath_, System.Text.Encoding.UTF8.GetBytes(cObj.ToString()));
        }
    }
    #endregion
}
