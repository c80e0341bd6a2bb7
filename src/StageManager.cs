/*
 * Controls the numbered Stage objects: it registers them, links them into a cycle, shows and
 * scales them as the player advances, and plays two scrolling presentations. Awake registers the
 * manager globally, subscribes NextStage to the flow's nextStage event and a checkpoint
 * recomputation to goToShop, then deactivates its own object. Stages must be pushed with keys 1 to
 * N and linked by LinkStages before NextStage or init run, because both index the dictionary by
 * number and follow the next and previous links. NextStage advances curStage, rescales the
 * upcoming boss stage and updates reach-stage and chapter data. GotoStageCheckPoint2 waits for
 * block shaking to end, grows the chapter's planets in a staged animation, then runs the one-shot
 * completion callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class StageManager : MonoBehaviour
{   
    public LeanTweenType scaleUpStageAni;
    public LeanTweenType scaleDownStageAni;    
    public AnimationCurve scrollingTimeCurve;
    public LeanTweenType scrollingMoveAni;
    public LeanTweenType scrollingScaleAni;

    [Header ("heritage - PlanetScroll")]
    public LeanTweenType scrollPlanet_leantype;
    public float scrollingTime;
    [Range( 10f, 100000f) ]public float timeScale;
    public float timeConstantMulti;
    [Range( 0f, 2f) ]public float intoPosScale;
    [Range( 0f, 10f) ]public float startPlanetScale;

    [Header ("///////////////RealUse/////////////////")]
    [Header ("PlanetScroll")]
    public float delayTime;
    public float finishTime;
    public float intervalSize;
    public int viewStageCount;
    [Range( 0f, 1f) ]public float backGroundStopRate;
    public LeanTweenType scrollTweenType;
    
    [Header ("StageChange")]
    public LeanTweenType nextStageTweenType;

    [Header ("Credit")]
    public float startsSpeed;
    /// <summary>
    /// Holds the running credit coroutine; Start and StopCreditDirect treat null as "not running",
    /// so a second start does not launch a second loop.
    /// </summary>
    public Coroutine m_CRTcreditScrolling = null;
    /// <summary>
    /// Star speed saved by StartCreditDirect so StopCreditDirect can put it back.
    /// </summary>
    float starsSpeedOri;

	Dictionary<int, Stage> m_DicStages;
    public Dictionary<int, Stage> GDicStages
    {
        get{ return m_DicStages; }
    }

    /// <summary>
    /// True while no stage is scaling; Update recomputes it every frame, and Awake starts it as
    /// true.
    /// </summary>
    bool m_isStageSwitch;
    public bool GIsStageSwitch
    {
        get{ return m_isStageSwitch; }
    }

    bool m_isCurStageBoss;
    public bool GIsCurStageBoss
    {
        get{ return m_isCurStageBoss; }
    }

    /// <summary>
    /// Starts at 1 and is overwritten only by CalulateCheckPoint.
    /// </summary>
    int stageCheckPoint = 1;
    public int StageCheckPoint
    {
        get{ return stageCheckPoint; }
    }

    /// <summary>
    /// LeanTween id of the running boss resize tween, or 0 when none runs, so
    /// ResizeStageBossByCurrentStage can cancel an unfinished one before it starts another.
    /// </summary>
    int m_iTweenScaleId;

    /// <summary>
    /// Set when ScrollingPlanetRealLast starts and cleared by that coroutine when it ends;
    /// GotoStageCheckPoint2 polls it for null to learn that the scroll has finished.
    /// </summary>
    Coroutine m_CRTscrolling = null;

    public System.Action<float> StageScaleUp = null;
    public System.Action<float> StageScaleDown = null;
    System.Action m_OnComplete = null;
    /// <summary>
    /// Callbacks are combined with +=, so several can stack up; GotoStageCheckPoint2 invokes all of
    /// them once and then clears the field.
    /// </summary>
    public void setonComplete( System.Action _onComplete )
    {
        this.m_OnComplete += _onComplete;
    }
	
	void Awake () {
        gameGlobal.stageManager = this;
        
        m_DicStages  = new Dictionary<int, Stage>();

        m_isStageSwitch = true;

        registerGameFlowDelegator();
        
        // The manager starts inactive, but the global reference and flow subscriptions made above
        // stay in place, so NextStage can still run through gameFlow.
        gameObject.SetActive(false);
	}

    void Start () {

	}

    void registerGameFlowDelegator()
    {
        gameFlow.nextStage += this.NextStage;
        gameFlow.goToShop += ()=>{
            CalulateCheckPoint( gameData.userData.curChapter );
        };
    }

    public void PushStage(int _stageNum, Stage _stageValue)
	{
		// Dictionary.Add throws ArgumentException when a stage number is pushed twice.
		m_DicStages.Add(_stageNum, _stageValue);
	}

    IEnumerator ScrollingCredit()
    {
        // Each pass picks a boss stage, sets it to scale 3 at a position offset along a random
        // direction, and then shrinks it to zero while moving it toward a point near the bottom
        // centre. The loop runs until StopCreditDirect stops the coroutine.
        float _time = 1;
        while (true) { 
            _time = Random.Range(5, 5.5f);

            // Caps the reached stage at FinalStage, so later loops reuse the first loop's stages.
            int _ranStageEnd = (gameData.userData.reachStage <=  gameConfig.stage.FinalStage) ? gameData.userData.reachStage : gameConfig.stage.FinalStage;
            // Picks a multiple of 5 below the reached stage, capped at the final stage. With reachStage 23 and StageBossUnit
            // 5, Random.Range(1, 4) yields 1 to 3, so stage 5, 10 or 15. When reachStage is below
            // twice StageBossUnit the range is (1, 1), which returns 1.
            int _viewStage = gameConfig.stage.StageBossUnit * Random.Range(1, _ranStageEnd/ gameConfig.stage.StageBossUnit);

            // If the chosen stage is still showing from an earlier pass, this waits 3.5 s before
            // reusing it; each shrink tween takes 5 to 5.5 s.
            if (m_DicStages[_viewStage].gameObject.activeSelf)
            {
                yield return new WaitForSeconds(3.5f);
            }

            SetStageActive(_viewStage, true);
            
            Vector3 _vOriPos = new Vector3(0, gameConfig.stage.minStagePosy, 0);
            float _scale = 3f;

            // With scale 3 the start position works out to x = 4 · maxStagePosx · dir.x and y = 2
            // · maxStagePosy · |dir.y|, so the stage always enters from the upper half.
            Vector2 _onUnitCircle = (Vector2)Random.onUnitSphere.normalized;
            m_DicStages[_viewStage].transform.localScale = new Vector3 (_scale,_scale,_scale);

            m_DicStages[_viewStage].transform.position = new Vector3 (gameConfig.stage.maxStagePosx * (_scale - 1) * _onUnitCircle.x * 2,
                gameConfig.stage.maxStagePosy * (_scale - 1) * Mathf.Abs( _onUnitCircle.y ),
                 1);

            // x falls in −2..2, so the sideways drift below, |x| · 0.2, is at most 0.4 units.
            Vector3 _insideUnitSphere = Random.onUnitSphere * 2;
            // A separate local is captured by the completion lambda, so it hides exactly the stage
            // this pass showed.
            int _iSetdisEnableStage = _viewStage;
            LeanTween.scale(m_DicStages[_viewStage].gameObject, Vector3.zero , _time).setEase( scrollPlanet_leantype)
                .setOnComplete(()=>{
                    SetStageActive(_iSetdisEnableStage, false);
                });
             

            // The four branches differ only in the sign of the drift: it points to the side the
            // stage started on. When x is exactly 0, the first matching branch wins.
            if (_onUnitCircle.x >= 0 && _onUnitCircle.y >= 0)
            {
                // 1 0 사분면
                Vector3 _direct = new Vector3(Mathf.Abs(_insideUnitSphere.x * 0.2f), 0,0);

                LeanTween.move(m_DicStages[_viewStage].gameObject, _vOriPos + _direct ,_time ).setEase( scrollPlanet_leantype);
            }else if (_onUnitCircle.x >= 0 && _onUnitCircle.y <= 0)
            {
                 // 1 4 사분면

                Vector3 _direct = new Vector3(Mathf.Abs(_insideUnitSphere.x * 0.2f), 0,0);

                LeanTween.move(m_DicStages[_viewStage].gameObject, _vOriPos + _direct ,_time ).setEase( scrollPlanet_leantype);
           


            }else if (_onUnitCircle.x <= 0 && _onUnitCircle.y >= 0)
            {
                // 2 3 사분면


                Vector3 _direct = new Vector3(-1 * Mathf.Abs(_insideUnitSphere.x * 0.2f), 0,0);

                LeanTween.move(m_DicStages[_viewStage].gameObject, _vOriPos + _direct ,_time ).setEase( scrollPlanet_leantype);
            

            }else if (_onUnitCircle.x <= 0 && _onUnitCircle.y <= 0)
            {
                // 3 2 사분면

                Vector3 _direct = new Vector3(-1 * Mathf.Abs(_insideUnitSphere.x * 0.2f), 0,0);

                LeanTween.move(m_DicStages[_viewStage].gameObject, _vOriPos + _direct ,_time ).setEase( scrollPlanet_leantype);

            }

            _viewStage -= gameConfig.stage.StageBossUnit;
            
            yield return new WaitForSeconds(Random.Range(2f, 2.5f));
        }
    }

    /// <summary>
    /// Saves and overrides the background star speed, starts the endless downward scroll, resets
    /// the blocks, and starts the credit loop only when it isn't already running. Returns this so
    /// calls can be chained.
    /// </summary>
    public StageManager StartCreditDirect()
    {            
        starsSpeedOri = gameGlobal.backGround.maxSpeedOfStars;
        gameGlobal.backGround.maxSpeedOfStars = startsSpeed;
        gameGlobal.backGround.doInfinityScrollDown();
        gameGlobal.blockManager.ResetBlockInfo();

        if ( m_CRTcreditScrolling == null)
        {
            m_CRTcreditScrolling = StartCoroutine(ScrollingCredit());
        }
        
        return this;
    }

    public StageManager StopCreditDirect()
    {
        gameGlobal.backGround.maxSpeedOfStars = starsSpeedOri;
        gameGlobal.backGround.scrollingStop();
        if (m_CRTcreditScrolling != null)
        {
            StopCoroutine(m_CRTcreditScrolling);
            m_CRTcreditScrolling = null;
        }

        return this;
    }

    
    /// <summary>
    /// Grows the ChapterUnit stages that start at curStage in a geometric series. For stage k,
    /// counted from 0, the start scale is intervalSize^(k−(viewStageCount−1)), and the target is
    /// that scale times intervalSize^(viewStageCount−1+k). Example: with intervalSize 2 and
    /// viewStageCount 3, stage 0 goes from 0.25 to 1 and stage 1 goes from 0.5 to 4.
    /// </summary>
    IEnumerator ScrollingPlanetRealLast()
    {
        float _restTime = 0f;
        float _fToSize = Mathf.Pow(intervalSize, viewStageCount - 1);
        float _fSize = 1 / _fToSize;   
        
        for (int i = gameData.userData.curStage; i < gameData.userData.curStage + gameConfig.stage.ChapterUnit; i++)
        {
            // Numbers missing from the dictionary are skipped, but the size factors below still
            // advance, so the spacing between the remaining stages stays the same.
            if (gameGlobal.stageManager.SetStageActive(i, true))
            {
               
                int _stage = i;
                float _reachSize = _fToSize;
                gameGlobal.stageManager.GDicStages[i].transform.localScale = Vector3.one * _fSize;
                // The delayed lambda captures copies of the stage number and factor, and it reads
                // localScale only when it runs, after delayTime.
                AppTools.waitThenCallback(this, delayTime, () => {
                    LeanTween.scale(m_DicStages[_stage].gameObject, 
                        m_DicStages[_stage].transform.localScale * _reachSize, 
                        finishTime).setEase(scrollTweenType);
                });

            }
            _fSize *= intervalSize;
            _fToSize *= intervalSize;
            _restTime += Time.deltaTime;
        }

        // Waits for the whole animation before clearing m_CRTscrolling, which is the signal
        // GotoStageCheckPoint2 polls.
        yield return new WaitForSeconds(delayTime + finishTime);
                
        m_CRTscrolling = null;
    }

    public StageManager GotoStageCheckPoint2()
    {
        AppTools.conditionSatisfactionThenCallback(this, ()=> {
            if (gameGlobal.blockManager.CheckCurBlockShakingEnd())
            { return true; }
            return false;
        }, ()=>{
       
            // Both timers count from this moment. For example, with finishTime 2 and
            // backGroundStopRate 0.5 the background stops after 1 s, while the planets are still
            // growing.
            AppTools.waitThenCallback(this, delayTime, gameGlobal.backGround.doInfinityScrollUp);
            
            AppTools.waitThenCallback(this, finishTime * backGroundStopRate, gameGlobal.backGround.scrollingStop);
            m_CRTscrolling = StartCoroutine(ScrollingPlanetRealLast());
            
            AppTools.conditionSatisfactionThenCallback(this, ()=> {
                if (m_CRTscrolling == null){
                    return true; 
                }
                return false;
            }, ()=>{

                // Passing true makes LeanTween run the completion handlers of the tweens it
                // cancels, so stages still shrinking or moving end in their final state.
                LeanTween.cancelAll(true);

                // After the scroll, the stage that follows curStage is set to the scale NextStage
                // gives an upcoming stage.
                m_DicStages[gameData.userData.curStage].nextStage.transform.localScale = Vector3.one * gameConfig.stage.StageScaleUpRate;
                
                if (m_OnComplete != null)
                {
                    m_OnComplete();
                    m_OnComplete = null;
                }


            });
            
        });



        return this;
    }

    /// <summary>
    /// Returns false for unknown numbers without touching anything. Only activation also calls
    /// setActive_BlockOrPlanet; deactivating leaves the block or planet state as it is.
    /// </summary>
    public bool SetStageActive(int _iStage, bool _isAct)
    {
        if (m_DicStages.ContainsKey(_iStage))
        {
            m_DicStages[_iStage].gameObject.SetActive(_isAct);
            if (_isAct) {m_DicStages[_iStage].setActive_BlockOrPlanet(_isAct);}
            return true;
        }
        return false;
    }

    public void NextStage()
    {
        // Reaching the final stage counts one more loop, restarts at stage 1, raises nextLoof and
        // resets the blocks.
        if ( gameData.userData.curStage == gameConfig.stage.FinalStage ) {
            
            gameData.userData.BestLoofCount++;

            gameData.userData.curStage = 1;
            gameFlow.nextLoof();
            gameGlobal.blockManager.ResetBlockInfo();
        }else{
            gameData.userData.curStage++;
        }


        // Rounds curStage up to a multiple of StageBossUnit. With a unit of 5, stage 7 gives
        // ((6/5)+1)·5 = 10, and stage 10 gives ((9/5)+1)·5 = 10, so on a boss stage this value is
        // the current stage itself.
        int _iNxtScaleOrAnimationStage = (((gameData.userData.curStage - 1) / gameConfig.stage.StageBossUnit) + 1) * gameConfig.stage.StageBossUnit;
        
        gameGlobal.stageManager.SetStageActive( _iNxtScaleOrAnimationStage, true);
        gameGlobal.stageManager.ResizeStageBossByCurrentStage( _iNxtScaleOrAnimationStage, gameConfig.stage.StageSwitchTime, true );

        Stage _curStage = m_DicStages[gameData.userData.curStage];
        gameGlobal.stageManager.SetStageActive( _curStage.nextStage.m_iStageNum, true);
        _curStage.nextStage.gameObject.transform.localScale = Vector3.one * gameConfig.stage.StageScaleUpRate;

        if (_iNxtScaleOrAnimationStage != gameData.userData.curStage){
            this.m_isCurStageBoss = false;
            _curStage.StageScaleDown( gameConfig.stage.StageSwitchTime );
        }else{
            this.m_isCurStageBoss = true;
            if( _curStage.blockOrPlanetObject != null)
            {
                PlanetControl _plntCtrl = _curStage.blockOrPlanetObject.GetComponent<PlanetControl>();
                if (_plntCtrl != null) { _plntCtrl.showOnStage(true); }
            }
        }

        // Hides the stage before the current one through the preStage link, so LinkStages must
        // have run first.
        gameGlobal.stageManager.SetStageActive( _curStage.preStage.m_iStageNum, false);

        bool _isNewReachStage = gameGlobal.stageManager.RenewalReachStageNum();
        bool _isChapterChanged = gameGlobal.stageManager.RenewalChapterCheck(gameData.userData.curStage);
        // The chapterChanged event fires before the chapter tutorial flag is set, and the flag is
        // set only when this stage is also a new reach record.
        if ( _isChapterChanged && gameFlow.chapterChanged != null) { gameFlow.chapterChanged( gameData.userData.curChapter ); }
        if (_isNewReachStage)
        {
            if (_isChapterChanged)
            {
                ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript.IsChapterTuto = true;
            }
        }
    }

	public void init()
	{   
        // Assumes the keys run from 1 to Count with no gaps; a missing number throws
        // KeyNotFoundException.
        for (int i = 1; i < m_DicStages.Count + 1; i++)
        {
            m_DicStages[i].transform.localScale = Vector3.one;
            m_DicStages[i].transform.position = gameConfig.stage.stagePos;
            this.SetStageActive(i, false);
        }

       
	}

    public void FadeInStage( int _iStage, float _fTime )
    {
        // The zero-length tween makes the stage transparent first. Its completion activates the
        // current stage, which is not necessarily _iStage, and the second tween then fades _iStage
        // in over _fTime.
        LeanTween.alpha(m_DicStages[_iStage].gameObject, 0, 0).setOnComplete( ()=>{ gameGlobal.stageManager.SetStageActive( gameData.userData.curStage, true); });
        LeanTween.alpha(m_DicStages[_iStage].gameObject, 1, _fTime);
    }

    void ResizeStageBossByCurrentStage(int _iStage, float _fTime, bool _isTween)
    {
        if (m_iTweenScaleId != 0)
        {
            LeanTween.cancel(m_iTweenScaleId);
        }
        // Position of curStage inside its boss group, from 1 to StageBossUnit. With a unit of 5
        // and StageScaleUpRate r, stage 6 gives scale 2r set at once, stage 8 gives 2r/3, and
        // stage 10 gives 2r/5, so the boss stage shrinks as the player nears it.
        float _fStageFac = ((gameData.userData.curStage - 1) % gameConfig.stage.StageBossUnit) + 1;
        
        if (_fStageFac == 1) { _isTween = false; }// 5,10,15,20 스테이지이면 타이머가 있어서 바로쏠때 보정이 이상하므로 그렇게함 

        _fStageFac = (gameConfig.stage.StageScaleUpRate / _fStageFac) * 2f;
        
        if (_isTween)
        {
            m_iTweenScaleId = LeanTween.scale(m_DicStages[_iStage].gameObject, Vector3.one * _fStageFac, _fTime).setEase(scaleDownStageAni).setOnComplete(()=>{m_iTweenScaleId = 0;}).id;
        }else{
            m_DicStages[_iStage].transform.localScale = Vector3.one * _fStageFac;
        }
    }

    bool RenewalReachStageNum()
    {
        // Progress across loops is curStage + BestLoofCount · FinalStage. With FinalStage 100, one
        // loop and curStage 3, that is 103, which beats a reachStage of 102.
        if (gameData.userData.curStage + gameData.userData.BestLoofCount * gameConfig.stage.FinalStage > gameData.userData.reachStage)
        {
            gameData.userData.reachStage = gameData.userData.curStage + gameData.userData.BestLoofCount * gameConfig.stage.FinalStage;


            // A new record resets the random box count and recomputes both shop prices. Each price
            // is stored as a float and as its ulong-truncated string.
            gameData.coinDt.randomBoxAccumNum = 0;

            gameData.coinDt.float_shopGetCoinValueByDia = (float) Caculator.ItemCost.coinPurchaseGetValueRenewal();
            gameData.coinDt.shopGetCoinValueByDia = ((ulong)gameData.coinDt.float_shopGetCoinValueByDia).ToString();
            gameData.coinDt.float_randomBoxCost = (float) Caculator.ItemCost.RandomBoxCostRenewalReachStageRe();
            gameData.coinDt.randomBoxCost = ((ulong)gameData.coinDt.float_randomBoxCost).ToString();
          


            Item.CheckUnLockItem();
            if (FirebaseUtil.inst)
            {
                FirebaseUtil.inst.analytics_StageClear( gameData.userData.reachStage );
            }

            return true;
        }
        return false;
    }

    public bool RenewalChapterCheck(int _iStage)
    {
        // With ChapterUnit 20 and ChapterCount 5, stage 41 gives (40/20)%5+1 = 3, and stage 101
        // gives 5%5+1 = 1, so chapter numbers wrap around.
        int _iCurChapter_num = ((_iStage - 1) / gameConfig.stage.ChapterUnit) % gameConfig.stage.ChapterCount + 1;
        if (gameData.userData.curChapter != _iCurChapter_num)
        {
            gameData.userData.curChapter = _iCurChapter_num;
            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same formula as RenewalChapterCheck but leaves the user data unchanged.
    /// </summary>
    public int StageConvertChapter( int _iStage )
    {
        return ((_iStage - 1) / gameConfig.stage.ChapterUnit) % gameConfig.stage.ChapterCount + 1;
    }
    
    
	void Update () {
        m_isStageSwitch = true;
        foreach (var _stage in m_DicStages)
        {
            // Stops at the first stage that is still scaling, so GIsStageSwitch is false for that
            // frame.
            if(_stage.Value.m_isScaling){ m_isStageSwitch = false; return; }
        }
	}

    public void LinkStages()
	{
		// Links the stages into a ring in which 1 and Count point at each other. This needs at
		// least two stages with keys 1 to Count; with a single stage the i == 1 branch looks up
		// key 2 and throws.
		for (int i=1;i<=m_DicStages.Count;i++)
		{
			if (i == 1)
			{
				m_DicStages[i].nextStage = m_DicStages[i+1];
				m_DicStages[i].preStage = m_DicStages[m_DicStages.Count];
			}
			else if (i == m_DicStages.Count)
			{
				m_DicStages[i].nextStage = m_DicStages[1];
				m_DicStages[i].preStage = m_DicStages[i-1];
			}
			else
			{
				m_DicStages[i].nextStage = m_DicStages[i+1];
				m_DicStages[i].preStage = m_DicStages[i-1];
			}
		}
	}

    public void CalulateCheckPoint(int _iChapter)
    {
        if ( gameConfig.opt.isStartStageSet)
        {
            // A debug start-stage setting replaces the computed checkpoint and skips the chapter
            // adjustment.
            stageCheckPoint = gameConfig.ugui_Debug.stageValue;
        }else{
            

            // Example with CheckPointUnit 20, StageBossUnit 4 and no loops: reachStage 45 gives
            // 2·20+1 = 41, while reachStage 40, an exact multiple, gives (2−1)·20+1 = 21, one
            // block further back.
            if (( gameData.userData.reachStage % gameConfig.stage.CheckPointUnit) == 0)
            {
                stageCheckPoint = (( (gameData.userData.reachStage / gameConfig.stage.CheckPointUnit) - 1) * (gameConfig.stage.StageBossUnit * 5)) + 1 
                    - gameData.userData.BestLoofCount * gameConfig.stage.FinalStage;
            }else{
                stageCheckPoint = (( (gameData.userData.reachStage / gameConfig.stage.CheckPointUnit) ) * (gameConfig.stage.StageBossUnit * 5)) + 1 
                    - gameData.userData.BestLoofCount * gameConfig.stage.FinalStage;
            }

            // stage 누박이 안되도록 챕터 강제 변경
            RenewalChapterCheck(stageCheckPoint);

            // Moves the checkpoint back by whole CheckPointUnits for each chapter the request lies
            // below the checkpoint's chapter. For example, checkpoint 41 in chapter 3 with chapter
            // 2 requested becomes 21.
            stageCheckPoint = stageCheckPoint - ( (gameData.userData.curChapter - _iChapter) * gameConfig.stage.CheckPointUnit);
            gameData.userData.curChapter = _iChapter;

            if (gameFlow.chapterChanged != null) { gameFlow.chapterChanged( gameData.userData.curChapter ); }
        }

    }

    public int ChapterConvertStartStage(int _iChapter)
    {
        int _iStage = 0;
        // Out-of-range chapters map to stage 1; otherwise chapter 3 with CheckPointUnit 20 starts
        // at stage 41.
        if(_iChapter > gameConfig.stage.ChapterCount || _iChapter < 1)
        {
            _iStage = 1;
        }else
        {            
            _iStage = ( ( _iChapter - 1) * gameConfig.stage.CheckPointUnit) + 1;
        }
        return _iStage;
    }
    
    
}
