/*
 * Picks per-language ad unit IDs and drives two ad systems from one Unity object that survives
 * scene loads: the VAMP video SDK, and Google Mobile Ads banners, rectangles and interstitials.
 * AD_Player_1.init must run first: it finds or creates the host object, sets AD_Const.value from
 * the system language, then initializes VAMP and the first interstitial. Until init sets inited,
 * LateUpdate returns at once. SDK callbacks here don't reload directly; they bump reserve counters
 * that LateUpdate drains once per frame under a call cap for each system. Game code hears about
 * rewards and closes through the static on_VideoAd_Rewarded, on_VideoAd_Closed and
 * on_Interstitial_Closed actions.
 */
using UnityEngine;
using System.Collections;

using GoogleMobileAds.Api;

public class AD_Const {
 /// <summary>
 /// Slot keys; the field comments on mBannerView, mRectSuccess and mRectFailure pair each view with
 /// one of these keys.
 /// </summary>
 public const string Key_BannerAd           = "banner";
 public const string Key_RectAd_Success     = "rectOnS";
 public const string Key_RectAd_Failure     = "rectOnF"; 

 /// <summary>
 /// The base class supplies every AdMob ID. The getters that call err_msg return NoValue unless a
 /// subclass overrides them. The shown subclasses override only vamp_placementID, so banner and
 /// movie IDs stay NoValue for every region, and makeBannerView passes that value to BannerView.
 /// </summary>
 public class Region {
  const string NoValue = "xxxxx";

  private void err_msg() {
  }

  public virtual string vamp_placementID {
   get { err_msg(); return NoValue; }
  }

  public virtual string admob_Interstitial {
   get { return "YOUR_ADMOB_INTERSTITIAL_UNIT_ID"; }
  }

  public virtual string admob_Popup {
   get { return "YOUR_ADMOB_POPUP_UNIT_ID"; }
  }

  public virtual string admob_Rect {
   get { return "YOUR_ADMOB_RECT_UNIT_ID"; }
  }

  public virtual string admob_Rect_onMissionFailure {
   get { return "YOUR_ADMOB_RECT_FAILURE_UNIT_ID"; }
  }

  public virtual string admob_BannerUnitID {
   get { err_msg(); return NoValue; }
  }

  public virtual string admob_MovieUnitID {
   get { err_msg(); return NoValue; }
  }
 }

 /// <summary>
 /// Each regional subclass changes only the VAMP placement; all AdMob getters come from Region.
 /// </summary>
 public class RegionJP : Region {
  public override string vamp_placementID {
   get { return "YOUR_VAMP_PLACEMENT_ID_JP"; }
  }
 }
 public class RegionKR : Region {
  public override string vamp_placementID {
   get { return "YOUR_VAMP_PLACEMENT_ID_KR"; }
  }
 }
 public class RegionEN : Region {
  public override string vamp_placementID {
   get { return "YOUR_VAMP_PLACEMENT_ID_EN"; }
  }
 }
 public class RegionTW : Region {
  public override string vamp_placementID {
   get { return "YOUR_VAMP_PLACEMENT_ID_TW"; }
  }
 }
 public class RegionCN : Region {
  public override string vamp_placementID {
   get { return "YOUR_VAMP_PLACEMENT_ID_CN"; }
  }
 }

 /// <summary>
 /// Starts as English, so anything reading value before InitByLang gets RegionEN.
 /// </summary>
 public static Region value = new RegionEN();

 public static void InitByLang() {
  SystemLanguage lang = Application.systemLanguage ;

  // Languages not listed leave value untouched, so a French device keeps RegionEN on first run.
  // Chinese and ChineseSimplified both map to RegionCN; only ChineseTraditional maps to RegionTW.
  switch (lang) {
   case SystemLanguage.Japanese: value = new RegionJP(); break;
   case SystemLanguage.Korean:   value = new RegionKR(); break;
   case SystemLanguage.Chinese:  value = new RegionCN(); break;
   case SystemLanguage.ChineseSimplified: value = new RegionCN(); break;
   case SystemLanguage.ChineseTraditional: value = new RegionTW(); break;
  }
 }
}//class AD_Const

//---------------------------------------
//***************************************
public class AD_Player_1 : MonoBehaviour {
  /// <summary>
  /// init looks up this name with GameObject.Find to detect an existing host object.
  /// </summary>
  private const string adObjectName = "_ad_";

  public static AD_Player_1 inst;
  public static GameObject adGameObject ;

  public static bool inited = false ;

  /// <summary>
  /// VAMPDidComplete invokes this with 0 and RewardBasedVideoAd_OnAdRewarded with 1, so subscribers
  /// can tell the source by the argument.
  /// </summary>
  public static System.Action<int> on_VideoAd_Rewarded;
  public static System.Action  on_VideoAd_Closed ;
  public static System.Action  on_Interstitial_Closed ;

  //-------------------------------
  protected bool             vampRequestStarted ;
  /// <summary>
  /// Queued VAMP loads. LateUpdate treats any positive value as one load and zeroes it, so several
  /// callbacks in one frame collapse into a single vamp_Load.
  /// </summary>
  protected int              mVampLoadingReserve;
  /// <summary>
  /// Counts vamp_Load calls since the last reset; at 20, LateUpdate stops loading and restarts
  /// mToForVampRecall instead.
  /// </summary>
  protected int              mVampLoadCallCount;
  [System.NonSerialized]
  public  bool               vampAutoLoad       = true;
  public  TimeOutCheck       mToForVampRecall   = new TimeOutCheck(1000);
  //-------------------------------

  private TimeOutCheck       mAutoLoadTimeDelay = new TimeOutCheck(500);
  [System.NonSerialized]
  public bool admobAutoLoad = true ;
  /// <summary>
  /// Set by RequestInterstitial and cleared only by HandleInterstitialLoaded, so it stays true
  /// after a failed load.
  /// </summary>
  private bool admobInters_ReqStarted ;
  private bool admobRect_ReqStarted ;
  private int  mAdmobInters_LoadingReserve;
  /// <summary>
  /// Interstitial requests sent since the last successful load; HandleInterstitialLoaded zeroes it.
  /// </summary>
  private int  mAdmboInters_CallCount;

  private BannerView mBannerView;   // admobid.banner
  private BannerView mRectSuccess;  // admobid.rectOnS
  private BannerView mRectFailure;  // admobid.rectOnF 

  private InterstitialAd mInterstitial;   // admobid.interstitial

  /// <summary>
  /// Cached request shared by banner and rect loads through createAdRequest(); interstitials never
  /// use it.
  /// </summary>
  private AdRequest mAdReq;

  private AdPosition mRectPosition    = AdPosition.Center ;
  private AdPosition mBannerPosition  = AdPosition.Bottom ;

  /// <summary>
  /// The object is rebuilt when either the named object is missing or the static reference is null;
  /// DontDestroyOnLoad keeps it across scenes. InitByLang has to run before vamp_Init and
  /// admob_Init because both read AD_Const.value. Calling init again queues another VAMP load and
  /// sends another interstitial request.
  /// </summary>
  public static void init() {
   if (GameObject.Find(adObjectName) == null || adGameObject == null) {
    adGameObject = new GameObject(adObjectName);
    DontDestroyOnLoad(adGameObject);
   }
   inst = adGameObject.GetComponent<AD_Player_1>();
   if (inst == null) { inst = adGameObject.AddComponent<AD_Player_1>(); }
   AD_Const.InitByLang();
   inst.vamp_Init();
   inst.admob_Init();
   inited = true;
  }

  /// <summary>
  /// Read-only views of the request state, for callers that poll it.
  /// </summary>
  public bool VampRequestStarted { 
   get { return vampRequestStarted; } 
  }
  public int VampLoadCallCount {
   get { return mVampLoadCallCount; }
  }

  public bool AdmobInters_ReqStarted {
    get { return admobInters_ReqStarted; }
  }

  public bool AdmobRect_ReqStarted {
    get { return admobRect_ReqStarted; }
  }

  //----------------------
  void Start() {
   mAutoLoadTimeDelay.start();
  }

  void LateUpdate() {
   if (!inited) return;

   // When the window timer reports ended, both VAMP counters are zeroed and any queued load is
   // dropped for this frame.
   if (mToForVampRecall.isEnd()) {
    mVampLoadCallCount  = 0;
    mVampLoadingReserve = 0;
   } else {
    // Example: after 20 vamp_Load calls with no reset from the timer, vamp_clearLoaded or
    // VAMPDidComplete, queued loads are discarded and the timer restarts.
    if (mVampLoadCallCount >= 20) {
     uiReact.applog( string.Format("ad: Too many sent of VAMP Request. {0}", mVampLoadingReserve) );
     mVampLoadingReserve= 0 ; 
     mToForVampRecall.restart();
    } else {
     // A reserve of 3 still triggers just one vamp_Load in this frame.
     if (mVampLoadingReserve > 0) {
      mVampLoadingReserve = 0 ;
      vamp_Load();
     }
    }
   }

   //---- admob-inters
   // Past 50 requests without a load, a queued reload is dropped and the count starts again.
   if (mAdmobInters_LoadingReserve > 0 && mAdmboInters_CallCount <= 50) {
    mAdmobInters_LoadingReserve = 0 ;
    RequestInterstitial() ;
   } else if (mAdmboInters_CallCount > 50) {
    mAdmboInters_CallCount      = 0 ;
    mAdmobInters_LoadingReserve = 0;
   }
  }//LateUpdate()

  //######################################
  //########### VAMP (Player)
  #region Vamp
  public void vamp_Init() {
   // This GameObject is handed to the SDK; the private VAMP* methods below that take one string
   // are its callbacks on this object.
   VAMPUnitySDK.initVAMP(this.gameObject, AD_Const.value.vamp_placementID);
   // No load is sent here; the load is queued so that it first runs in LateUpdate under the call
   // cap.
   if (vampAutoLoad) { mVampLoadingReserve++; }
  }

  public void vamp_Load() {
   // The counter rises even when the SDK is already ready and load() is skipped, so ready-state
   // calls still use up the 20-call budget.
   mVampLoadCallCount++;
   string addStr = ("ad: AD_Player_1.vamp_load(); >> entered ");
    if (!VAMPUnitySDK.isReady()) { VAMPUnitySDK.load(); addStr += ">> call load() "; }
   addStr += ">> exit;";
   uiReact.applog(addStr);
  }

  /// <summary>
  /// Returns false without queuing a load when nothing is ready; the caller decides what to do
  /// next.
  /// </summary>
  public bool vamp_Show() {
   if (vamp_IsReady()) {
    VAMPUnitySDK.show();  
    return true;
   } else { 
    return false;
   }
  }

  public bool vamp_IsReady() {
    return VAMPUnitySDK.isReady();
  }

  /// <summary>
  /// Resets the call count but leaves mVampLoadingReserve, so a queued load still runs.
  /// </summary>
  public void vamp_clearLoaded() {
   mVampLoadCallCount  = 0 ;
   VAMPUnitySDK.clearLoaded();
  }

  private void VAMPLoadStart(string param_)
   { vampRequestStarted = true; uiReact.applog(string.Format("ad: VAMPLoadStart: {0}", param_)); }

  private void VAMPLoadResult(string param_) {
   string[] res = vampParam(param_);
   // Cleared before the result is parsed, whatever the outcome.
   vampRequestStarted = false; 
   uiReact.applog(string.Format("ad: VAMPLoadResult: {0}",param_));
   
   // res is null when param_ is null or empty, and res[1] needs at least two comma-separated
   // fields; a "false" second field queues a reload, which LateUpdate runs under its throttle.
   if (res[1].ToLower() == "false") {
    mVampLoadingReserve++ ;
   }
  }

  private void VAMPDidComplete(string param_) { 
   // Completion queues the next load and clears the call count, so the cap cannot block that
   // reload; the reward is reported with 0.
   if (vampAutoLoad) { mVampLoadingReserve++;  mVampLoadCallCount = 0; }
   if (on_VideoAd_Rewarded != null) { on_VideoAd_Rewarded(0); }
   uiReact.applog(string.Format("ad: VAMPDidComplete: {0}", param_)) ;
   string[] res=param_.Split(','); //"[placementid], [playcompletiontime], [lastvideoposition]" params is separeted by ,
  }

  private void VAMPDidFail(string param_) { 
   // A reload is queued even when offline, so LateUpdate keeps retrying within the cap while the
   // popup tells the player there is no connection.
   if (vampAutoLoad) { mVampLoadingReserve++; }
   uiReact.applog(string.Format("ad: VAMPDidFail: {0}", param_));

   WebProtocol.inst.checkInternetConnection((connected)=>{
    if(connected==false) {
     gameGlobal.popupManager.SetPopUpNotConnect();
    }
   }) ;


  }

  private void VAMPDidClose(string param_) { 
   // The game is notified before the reload is queued.
   if (on_VideoAd_Closed != null) { 
     on_VideoAd_Closed() ;
   }
   if (vampAutoLoad) { mVampLoadingReserve++; }
   uiReact.applog(string.Format("ad: VAMPDidClose: {0}", param_)); 
  }

  private void VAMPDidReceive(string param_)
   { uiReact.applog(string.Format("ad: VAMPDidReceive: {0}", param_)); }

  private void VAMPDidExpired(string param_)
   { uiReact.applog(string.Format("ad: VAMPDidExpired: {0}", param_)); }

  /// <summary>
  /// "a,b" gives ["a","b"]; null or "" gives null.
  /// </summary>
  private string[] vampParam(string str) {
   if(str!=null && str.Length>0){
    return str.Split(',');
   }
   return null;
  }
  #endregion

  //######################################
  //########### ADMOB
  #region Admob
  public void admob_Init() {
   makeInterstitial();
   // Sends the first interstitial request directly, not through the LateUpdate reserve.
   if (admobAutoLoad) { RequestInterstitial() ; }
  }

  public void admob_ShowBanner(bool showIt_) {
   if (showIt_) {
    // Each show rebuilds the banner: the old view is destroyed, a new one is loaded, and then it
    // is shown.
    RequestBannerAlways() ;  //admob request
    mBannerView.Show();
   } else if (mBannerView != null) { mBannerView.Destroy(); }
  }

  public void admob_ShowRect(bool showIt_, bool missionStatus_) {
   BannerView targetAd = null;
   if (showIt_) {
    RequestRectViewAlways(missionStatus_);
    // missionStatus_ true uses the success view, false the failure view; hiding destroys only the
    // selected one.
    targetAd = missionStatus_ ? mRectSuccess : mRectFailure;
    targetAd.Show();
   } else {
    targetAd = missionStatus_ ? mRectSuccess : mRectFailure;
    if (targetAd != null) { targetAd.Destroy(); }
   }
  }

  public void admob_ShowInterstitial(bool showIt_) {
   // Does nothing when not loaded or when showIt_ is false; the next load comes from
   // HandleInterstitialClosed queuing a reload.
   if (mInterstitial.IsLoaded()) {
    if (showIt_) { mInterstitial.Show(); }
   }
  }

  public bool admob_IsInterstitialReady {
    get { return mInterstitial.IsLoaded(); }
  }

  private IEnumerator CRT_loadPrecacheAd() {
   // Waits one frame; then the banner is built only if it is missing, and the interstitial request
   // is sent if auto-load is on.
   yield return null;
   makeBannerView();
   makeInterstitial();
   if (admobAutoLoad) { RequestInterstitial() ; }
  }

  void makeInterstitial() {
   // Handlers are wired once per instance; RequestInterstitial nulls the field first, so each
   // replacement gets its own handlers.
   if (mInterstitial == null) {
    uiReact.applog( "ad: ADMob: interstitial: " + AD_Const.value.admob_Interstitial );
    mInterstitial = new InterstitialAd(AD_Const.value.admob_Interstitial);
    mInterstitial.OnAdLoaded   += HandleInterstitialLoaded;
    mInterstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
    mInterstitial.OnAdOpening     += HandleInterstitialOpened;
    mInterstitial.OnAdClosed      += HandleInterstitialClosed;
    mInterstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
   }
  }

  void RequestInterstitial() {
   // The old interstitial is destroyed and a new one is built each time, so its event handlers are
   // wired again and a fresh AdRequest is used.
   if (mInterstitial != null) { mInterstitial.Destroy(); }
   mInterstitial= null;
   makeInterstitial() ;
   // Counted before LoadAd, so failed loads build toward the limit of 50 that LateUpdate enforces.
   mAdmboInters_CallCount++;
   admobInters_ReqStarted = true;
   mInterstitial.LoadAd( createAdRequest(true) );
  }

  void makeView_withOption(ref BannerView targetBan_, bool makeItAgain_ , string adid_, AdSize adsize_, AdPosition adpos_){
   // A view is only replaced when it is missing or makeItAgain_ is set; the replaced view is
   // destroyed here.
   if (targetBan_ == null || makeItAgain_) {
     if (targetBan_ != null) { targetBan_.Destroy(); }
     targetBan_ = new BannerView(adid_, adsize_, adpos_ ) ;
     targetBan_.OnAdLoaded += this.HandleAdLoaded;
     targetBan_.OnAdFailedToLoad += this.HandleAdFailedToLoad;
     targetBan_.OnAdOpening      += this.HandleAdOpened;
     targetBan_.OnAdClosed       += this.HandleAdClosed;
     targetBan_.OnAdLeavingApplication += this.HandleAdLeftApplication;
   }//if need create
  }

  /// <summary>
  /// makeNew_ true returns a fresh request and leaves the cache alone; false builds mAdReq once and
  /// reuses it.
  /// </summary>
  AdRequest createAdRequest(bool makeNew_ = false) {
   if (makeNew_) { return new AdRequest.Builder().Build(); }
   else if (mAdReq==null) { mAdReq = new AdRequest.Builder().Build(); }
   return mAdReq;
  }


  /// <summary>
  /// true gives the success view with admob_Rect; false gives the failure view with
  /// admob_Rect_onMissionFailure. Both are MediumRectangle at mRectPosition.
  /// </summary>
  void makeRectView(bool misStatus, bool makeItAgain_=false) {
   if (misStatus) { makeView_withOption(ref mRectSuccess, makeItAgain_, AD_Const.value.admob_Rect, AdSize.MediumRectangle, mRectPosition); }
   else {           makeView_withOption(ref mRectFailure, makeItAgain_, AD_Const.value.admob_Rect_onMissionFailure, AdSize.MediumRectangle, mRectPosition); }
  }

  void RequestRectViewAlways(bool misStatus) {
   makeRectView(misStatus, true);
   BannerView adView = misStatus ? mRectSuccess : mRectFailure ;
   // Cleared by HandleAdLoaded or HandleAdOpened. Banners share those handlers, so a banner event
   // also clears this flag.
   admobRect_ReqStarted = true;
   adView.LoadAd( createAdRequest() );
  }

  void makeBannerView(bool makeItAgain_ = false){ 
   // The banner is always SmartBanner at the bottom, no matter what mBannerPosition holds.
   makeView_withOption(ref mBannerView, makeItAgain_, AD_Const.value.admob_BannerUnitID, AdSize.SmartBanner, AdPosition.Bottom  );
  }

  void RequestBanner() {
   // Builds the view only if it is missing; otherwise the existing view loads again.
   if (mBannerView == null) {
    uiReact.applog("AdCode, bannerView : " + AD_Const.value.admob_BannerUnitID) ;
    makeBannerView(false);
   }//if
   mBannerView.LoadAd( createAdRequest() );
  }

  void RequestBannerAlways() {
   uiReact.applog("AdCode, bannerView : " + AD_Const.value.admob_BannerUnitID) ;
   makeBannerView( true );
   mBannerView.LoadAd( createAdRequest() );
  }

  #endregion

  #region Banner callback handlers
  /// <summary>
  /// Shared by the banner and both rect views, so the sender is the only way to tell them apart.
  /// </summary>
  public void HandleAdLoaded(object sender, System.EventArgs args) {
   admobRect_ReqStarted =false;
   uiReact.applog("ADMob: HandleAdLoaded event received. mBannerReq is true");
  }
  public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
      uiReact.applog("ADMob: HandleFailedToReceiveAd event received with message: " + args.Message);
  }
  public void HandleAdOpened (object sender, System.EventArgs args) { 
   admobRect_ReqStarted = false; 
   uiReact.applog("ADMob: HandleAdOpened event received");
  }
  public void HandleAdClosing(object sender, System.EventArgs args) { 
   uiReact.applog("ADMob: HandleAdClosing event received"); 
  }
  public void HandleAdClosed (object sender, System.EventArgs args) { 
   uiReact.applog("ADMob: HandleAdClosed event received");
  }
  public void HandleAdLeftApplication(object sender, System.EventArgs args) {
      uiReact.applog("ADMob: HandleAdLeftApplication event received");
  }

  // fullscreen banner (inter) event handler
  public void HandleInterstitialLoaded(object sender, System.EventArgs args) {
   admobInters_ReqStarted =false;
   // A successful load resets the interstitial throttle count to 0.
   mAdmboInters_CallCount = 0;
   uiReact.applog("ADMob: HandleInterstitialLoaded event received.");
  }
  public void HandleInterstitialOpened(object sender, System.EventArgs args) {
      uiReact.applog("ADMob: HandleInterstitialOpened event received");
  }

  public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
   // Queues one retry, which LateUpdate sends next frame unless more than 50 requests have gone
   // without a load.
   if (admobAutoLoad) { mAdmobInters_LoadingReserve++; }
   uiReact.applog("ADMob: HandleInterstitialFailedToLoad event received with message: " + args.Message);
  }

  void HandleInterstitialClosing(object sender, System.EventArgs args) {
   if (admobAutoLoad) { mAdmobInters_LoadingReserve++; }
   uiReact.applog( string.Format("ADMob: InterstitialClosing event received: {0}", mAdmobInters_LoadingReserve) );
  }

  public void HandleInterstitialClosed(object sender, System.EventArgs args) {
   // The reload is queued before the game is notified, so a handler reading state sees the pending
   // reload.
   if (admobAutoLoad) { mAdmobInters_LoadingReserve++; }
   if (on_Interstitial_Closed != null) { on_Interstitial_Closed() ; }
   uiReact.applog( string.Format("ADMob: InterstitialClosed event received: {0}", mAdmobInters_LoadingReserve) );
  }

  public void HandleInterstitialLeftApplication(object sender, System.EventArgs args) {
      uiReact.applog("ADMob: InterstitialLeftApplication event received");
  }
  #endregion

  #region RewardBasedVideo callback handlers
  /// <summary>
  /// Of these handlers, only OnAdClosed and OnAdRewarded forward to game actions; a reward here is
  /// reported with 1.
  /// </summary>
  public void RewardBasedVideoAd_OnAdLoaded(object sender, System.EventArgs args)
   { uiReact.applog("ADMob: RewardBasedVideoAd_OnAdLoaded."); }

  public void RewardBasedVideoAd_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
   { uiReact.applog("ADMob: RewardBasedVideoAd_OnAdFailedToLoad: " + args.Message); }

  public void RewardBasedVideoAd_OnAdOpening(object sender, System.EventArgs args)
   { uiReact.applog("ADMob: RewardBasedVideoAd_OnAdOpening"); }

  public void RewardBasedVideoAd_OnAdStarted(object sender, System.EventArgs args) 
   { uiReact.applog("ADMob: RewardBasedVideoAd_OnAdStarted"); }

  public void RewardBasedVideoAd_OnAdClosed(object sender, System.EventArgs args) { 
   if (on_VideoAd_Closed != null) { on_VideoAd_Closed();}
   uiReact.applog("ADMob: RewardBasedVideoAd_OnAdClosed"); 
  }

  public void RewardBasedVideoAd_OnAdRewarded(object sender, Reward args) {
   uiReact.applog("ADMob: RewardBasedVideoAd_OnAdRewarded");
   if (on_VideoAd_Rewarded != null) { on_VideoAd_Rewarded(1); }
  }

  public void RewardBasedVideoAd_OnAdLeavingApplication(object sender, System.EventArgs args)
   { uiReact.applog("ADMob: RewardBasedVideoAd_OnAdLeavingApplication"); }
  #endregion
}
