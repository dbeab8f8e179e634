/*
 * Drives the app's frame loop from a Unity MonoBehaviour. Start sets up the movie-clip behaviour
 * and waits for the cache, then builds the stage tree with an AsMain root and a hidden container
 * and sizes it to the screen. Each Update maps the mouse into stage coordinates, counts down a
 * pending GC request and advances the fixed timer slots. It then calls the frame callback set by
 * SetMainFunc and runs the queued delay callbacks last. Mode decides how the top stage is found
 * and whether scaling goes through a wrapper stage. Pause, resume and quit are passed on to the
 * sound, payment, keyboard and network singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;
using pumpkin.tween;
using pumpkin.usr;
using pumpkin.utils;
using pumpkin.zener;
using Facebook.Unity;

public class MainDriver : MonoBehaviour
{
	/// <summary>
	/// Fixed size of the timer pool; SetTimerEvent, RemoveTimerEvent and Update all loop over
	/// exactly this many entries of mTimerEvent.
	/// </summary>
	private const int mTimerEventNum = 10 ;
	public enum EMode
	{
		TestMode = 0,
		ObjMode,		//オブジェクト管理で画面表示荷をおあわせる
		FixMode,		//画面表示を固定する
	}
	//プリファレンス追加分
	public EMode	        Mode;
    private MovieClip	mMainMc;
    private DisplayObjectContainer mInvisibleObj;
	EventDispatcher.EventCallback mMainFunc;
	/// <summary>
	/// A queued callback returns true once it is finished, and it is then dropped from the list; a
	/// callback that returns false runs again next frame.
	/// </summary>
	public delegate bool DelayExecDelegate();
	List<DelayExecDelegate> mDelayExecList = new List<DelayExecDelegate>();
	/// <summary>
	/// Frames left before a forced GC.Collect; zero means no collection is pending.
	/// </summary>
	uint mGcCounter;
	public TimerEvent[] mTimerEvent;
	Stage AdjustStage;
	Stage TopStage;
	InputManager _inputManager;                     // インプット管理インスタンスの参照
	InteractiveMovieClipBehaviour _mainBehaviour;   // メインのビヘイビアー

	/// <summary>
	/// Time.time of the previous Update, used to work out each frame's elapsed milliseconds.
	/// </summary>
	float _lastUpdateTime = 0f;
	/// <summary>
	/// StagePos and StageScale are the letterbox offset and scale set by screenAdjust, and Update
	/// uses them to map the mouse; the xAdjust and yAdjust fields serve getScreenPoint.
	/// </summary>
	public Vector2 StagePos = Vector2.zero;
	public float StageScale = 1.0f;
	public float xAdjust = 0.0f;
	public float yAdjust = 0.0f;
	public float xAdjustPos = 0.0f;
	public float yAdjustPos = 0.0f;

	public MovieClip MainMc{
		get{ return mMainMc; }
	}
	public DisplayObjectContainer InvisibleObj{
		get{ return mInvisibleObj; }
	}
	public void AddInvisible( DisplayObject _Obj )
	{
		mInvisibleObj.addChild( _Obj );
	}
	public void SetMainFunc( EventDispatcher.EventCallback value )
	{
		mMainFunc = value;
	}
	
	public void SetGc( uint _Count)
	{
		mGcCounter = _Count ;
	}
	/// <summary>
	/// Fills the first slot whose IsSet is false and returns it, or returns null when all ten slots
	/// are busy. Update only counts a repeat down while it is above zero, so the default of -1
	/// keeps firing until RemoveTimerEvent is called.
	/// </summary>
	public TimerEvent SetTimerEvent( TimerEvent.EventCall _Func, float _Timer, int _Repeat = -1 )
	{
		for( int i = 0 ; i < mTimerEventNum ; i++ ){
		 	if( mTimerEvent[i].IsSet() ){
		 		continue ;
		 	}
		 	
		 	mTimerEvent[i].Set( _Func, _Timer, _Repeat );
		 	return mTimerEvent[i] ;
		}
		
		return null ;
	}
	/// <summary>
	/// Finds the slot by reference and resets it; an event not found in the pool is ignored.
	/// </summary>
	public void RemoveTimerEvent( TimerEvent _Event )
	{
		for( int i = 0 ; i < mTimerEventNum ; i++ ){
			if( mTimerEvent[i] != _Event ){
				continue ;
			}
			
			mTimerEvent[i].Reset();
			break ;
		}
	}
	public void AddDelayExec( DelayExecDelegate d )
	{
		mDelayExecList.Add( d );
		
	}
	/// <summary>
	/// Runs each queued callback once, then removes those that returned true.
	/// </summary>
	void _ExecDelayExec()
	{
		List<DelayExecDelegate> deleteTargets = null;
		
		// The pass runs over a copy, so a delegate added from inside a callback during this pass
		// first runs next frame.
		new List<DelayExecDelegate>( mDelayExecList ).ForEach( (DelayExecDelegate d) => { 
			if( d() ) {
				if( deleteTargets == null ) {
					deleteTargets = new List<DelayExecDelegate>();
				}
				deleteTargets.Add( d );
			}
		} );
		
		// Most frames nothing finishes, so the removal pass is skipped.
		if( deleteTargets == null) return;
		
		deleteTargets.ForEach( (DelayExecDelegate d) => {
			// Remove drops the first match only, but a delegate queued twice that returns true is
			// listed twice here, so both copies go.
			mDelayExecList.Remove( d );
		});
	}
	public int getDelayExecCount()
	{
		return mDelayExecList.Count;
	}
    public static MainDriver	instance {get; set;}
	/// <summary>
	/// The static instance points to the last MainDriver constructed.
	/// </summary>
	public MainDriver()
	{
		instance = this;
	}
	public void setInputManager() {
		_inputManager	= InputManager.getInstance();
	}
	public InteractiveMovieClipBehaviour GetMainBehaviour()
	{
		return _mainBehaviour;
	}
	// プログラムスタート時に呼ばれる関数
	IEnumerator Start() {
		// フレームレイトの最大設定
		Application.targetFrameRate = -1;

		// メインシーンのビヘイビアー参照を取得
		_mainBehaviour	= this.GetComponent("InteractiveMovieClipBehaviour") as InteractiveMovieClipBehaviour;

		// メインのビヘイビアー設定
		_mainBehaviour.setFps( 30f );
		_mainBehaviour.gotoAndStopFrame		= 0;
		_mainBehaviour.flipY				= true;
		_mainBehaviour.loop					= false;
		_mainBehaviour.drawScale.x			= 1.0f;
		_mainBehaviour.drawScale.y			= 1.0f;
		_mainBehaviour.useSmoothTime		= true;
		_mainBehaviour.useAccurateTiming	= true;
		_mainBehaviour.renderOnAwake		= false;

		// マスクテクスチャカメラを参照しておく
		_mainBehaviour.mouseInputCamera	= this.GetComponent("Main Camera") as Camera;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
		CommonIndicator.getInstance().show();
		// Start pauses here, with the indicator shown, until the Unity cache is ready.
		while(!Caching.ready)
        {
            yield return 0;
        }
		Caching.maximumAvailableDiskSpace = 100 * 1024 * 1024; // ディスクスペースを100Mまでにしておく
		CommonIndicator.getInstance().hide();
		// ムービークリッププレイヤーの出力オプションを可能な限り最小にしておく
		MovieClipPlayer.swfLoggingOptions	= MovieClipLoggingOptions.NONE;
		// Clears any callback set before Start, so none runs until SetMainFunc is called again.
		mMainFunc = null;

		// Zenerの文字間用意
		ZenerUtil.TextLeadingOffset = 0.0f;

	    // ステージ表示の用意
	    Stage	_Stage	= initTopStage();
	    // initTopStage returns null in TestMode, so no AsMain root or invisible container is built
	    // and AddInvisible would have no container.
	    if( _Stage!=null ){
	        AsMain _MainMc = new AsMain();
	        mMainMc = _MainMc;
	        _MainMc.Main();
	        _Stage.addChild( _MainMc );

	        mInvisibleObj = new DisplayObjectContainer();
	        mInvisibleObj.visible = false ;
	        _Stage.addChild( mInvisibleObj );
	    }
		
		// Runs after the stage tree exists, because FixMode scaling only applies once mMainMc is
		// set.
		screenAdjust();
		yield break;
	}

	// 毎フレーム呼ばれる更新関数
	void Update()
	{
		// Despite the name this is absolute time; the frame delta is its difference from
		// _lastUpdateTime, e.g. 10.050 s − 10.017 s gives 33 ms.
		float fDeltaTime		= Time.time;
		float fDeltaTimeMS		= (fDeltaTime - _lastUpdateTime) * 1000.0f;
		
		_lastUpdateTime		= fDeltaTime;

		if( _inputManager != null ) {
			// Unity's mouse y counts up from the bottom, so it is flipped against Screen.height,
			// the letterbox offset is removed and the result is divided by the scale. Example:
			// height 720, StagePos 0, scale 1.25, mouse y 620 gives (720−620)/1.25 = 80.
			_inputManager.updateMouse( ( Input.mousePosition.x - StagePos.x ) / StageScale, ( Convert.ToSingle( Screen.height ) - Input.mousePosition.y - StagePos.y) / StageScale );
		}
		// After SetGc(n), the collection runs on the nth following Update, and later Updates do
		// nothing until SetGc is called again.
		if( mGcCounter > 0 ){
			mGcCounter--;
			if( mGcCounter == 0 ){
				System.GC.Collect();
			}
		}
		for( int i = 0 ; i < mTimerEventNum ; i++ ){
		 	if( !mTimerEvent[i].IsSet() ){
		 		continue ;
		 	}
		 	// Only a slot whose Move reports true is counted as having fired this frame.
		 	if( !mTimerEvent[i].Move( fDeltaTimeMS ) ){
		 		continue ;
		 	}
		 	
		 	// A positive repeat count frees the slot once it reaches zero; zero or negative counts
		 	// are never changed here.
		 	if( mTimerEvent[i].mRepeat > 0 ){
		 		mTimerEvent[i].mRepeat-- ;
		 		if( mTimerEvent[i].mRepeat == 0 ){
		 			mTimerEvent[i].Reset();
		 		}
		 	}
		}

		InputManager.getInstance().updateAndroidKeyControl();

		// フレーム更新コールバックを呼ぶ
		if( mMainFunc != null ){
			mMainFunc( new CEvent(CEvent.ENTER_FRAME) );
		}
		
		// Delay callbacks run after the frame callback, so anything queued during it runs in this
		// same frame.
		_ExecDelayExec();
	}

	// OSによるアプリケーションの中断・再開時に呼ばれる関数
	void OnApplicationPause( bool pauseStatus ) {
	
		// サウンドの中断
		InteractiveMovieClipBehaviour _mainBehaviour	= this.GetComponent("InteractiveMovieClipBehaviour") as InteractiveMovieClipBehaviour;
		// Stops the main movie-clip behaviour while the app is paused and starts it again on
		// resume.
		_mainBehaviour.enabled = !pauseStatus;
		
		if( pauseStatus == true ) 
		{
			AsSoundManager.getInstance().suspend();

			InAppPaymentWrapper.getInstance().suspend();
		}
		// サウンドの再生再開
		else
		{
			AsSoundManager.getInstance().resume();

			InAppPaymentWrapper.getInstance().resume();
			
			// The Facebook SDK is only told about app activation if it has already been
			// initialised.
			if (FB.IsInitialized == true) {
				DebugUtil.printf("FB.ActivateApp()");
				FB.ActivateApp();
			}
		}

		if( pauseStatus == true ) {
			SystemKeyboard.getInstance().pause();
		}
		else {
			SystemKeyboard.getInstance().resume();
		}
	}

	// アプリケーションの終了時
	void OnApplicationQuit() {
		AsSoundManager.getInstance().finalize();

		MultiNetworkManager.getInstance().finalize();
	}

	// 一番表示ツリーにあるオブジェクトリソースの取得
	Stage GetTopStage()
	{
		return TopStage;
	}

	// 一番表示ツリーにあるオブジェクトリソースの取得
	Stage initTopStage()
	{
		// ObjMode uses the stage of the movie-clip behaviour on this object, trying the
		// interactive component first.
		if( Mode ==  EMode.ObjMode ){
			MovieClipBehaviour _behaviour = this.GetComponent("InteractiveMovieClipBehaviour") as MovieClipBehaviour;

			if( _behaviour == null ){
            	_behaviour = this.GetComponent("MovieClipBehaviour") as MovieClipBehaviour;
			}
         	TopStage = _behaviour.stage;
		}
		
		// FixMode puts the camera's stage inside a new AdjustStage, so screenAdjust can move and
		// scale everything through that one wrapper.
		if( Mode == EMode.FixMode ){

			GameObject SwfCamera = GameObject.Find ("Main Camera");
			if (SwfCamera == null) {
				SwfCamera = GameObject.Find ("SwfCamera");
			}
			
			MovieClipOverlayCameraBehaviour  _behaviour = SwfCamera.GetComponent("MovieClipOverlayCameraBehaviour") as MovieClipOverlayCameraBehaviour;
			TopStage = _behaviour.stage;

			//縦画面に対応するためにステージを追加し、
			//すべてのステージはそこから分岐させる
			AdjustStage = new Stage();
			AdjustStage.addChild( TopStage );
			_behaviour.stage = AdjustStage ;

		}
		
		// In TestMode neither branch runs, so this returns the existing TopStage, which is null
		// the first time.
		return( TopStage );
	}

	// MapCamera位置をUship側と合わせる
	public Vector3 getScreenPoint(Vector3 vPosition)
	{
		// Takes the screen position of a world point from the map camera and maps it into the
		// 1024×576 space set up by screenAdjust: the offset is removed first, then the ratio is
		// applied.
		Vector3 rv = MapManager.GetInstance().GetMapCamera().WorldToScreenPoint(vPosition);
		rv.x -= xAdjustPos;
		rv.y -= yAdjustPos;
		rv.x *= xAdjust;
		rv.y *= yAdjust;
		return rv;
	}
	
	/// <summary>
	/// Works out the letterbox scale and offset for the current screen size, and the ratios
	/// getScreenPoint uses.
	/// </summary>
	void screenAdjust()
	{
		//画面調整を行うよ
		float _flAspect = Const.BaseResolution.x / Const.BaseResolution.y;
		float _flScreenAspect = Convert.ToSingle( Screen.width ) / Convert.ToSingle(Screen.height);

		StageScale = 1.0f;
		StagePos = Vector2.zero;

		//透過背景のサイズ調整		
		float flBgScale = 1.0f;

		// Fixed reference size for the getScreenPoint mapping, kept apart from
		// Const.BaseResolution.
		float flWidth = Convert.ToSingle(1024);
		float flHeight = Convert.ToSingle(576);

		xAdjustPos = 0;
		yAdjustPos = 0;
		
		if( Mode == MainDriver.EMode.ObjMode ){
			// When the screen is as wide as the base aspect or wider, height decides the scale and
			// the bars go left and right. Example with a 1024×576 base on a 2400×1080 screen:
			// scale 1080/576 = 1.875, StagePos.x = (2400−1920)/2 = 240.
			if (_flScreenAspect >= _flAspect) {
			    //縦基準
				StageScale		= Convert.ToSingle( Screen.height ) / Const.BaseResolution.y;
				StagePos.x		= ( Convert.ToSingle( Screen.width ) - ( Const.BaseResolution.x * StageScale ) ) / 2.0f;
				StagePos.y		= 0.0f;
			}
			else {
				//進行方向基準
				StageScale		= Convert.ToSingle( Screen.width ) / Const.BaseResolution.x;
				StagePos.x		= 0.0f;
				StagePos.y		= ( Convert.ToSingle( Screen.height ) - ( Const.BaseResolution.y * StageScale ) ) / 2.0f;
			}
			
			GameObject o = GameObject.Find ("ScreenAdjust");
			if (o != null) {
				
				if (_flScreenAspect >= _flAspect) {
					flBgScale = 1;
				}
				else {
					// On a screen narrower than the base aspect the background shrinks in
					// proportion, e.g. 1.5/1.78 ≈ 0.84.
					flBgScale = _flScreenAspect / _flAspect;
				}
				o.transform.localScale = new Vector3( flBgScale , flBgScale, 1 );
			}
		}
		if( Mode == MainDriver.EMode.FixMode ){
			if( mMainMc != null ){
				AdjustStage.x		= StagePos.x ;
				AdjustStage.y		=StagePos.y ;
				AdjustStage.scaleX	=StageScale ;
				AdjustStage.scaleY	=StageScale ;
			}
		}


		// Continuing the 2400×1080 example at scale 1.875: xAdjustPos = (2400−1920)/2 = 240 and
		// yAdjustPos = 0, which gives xAdjust = 1024/1920 ≈ 0.533 and yAdjust = 576/1080 ≈ 0.533.
		xAdjustPos = (Convert.ToSingle(Screen.width) - Convert.ToSingle( flWidth ) * StageScale) * .5f;
		yAdjustPos = (Convert.ToSingle(Screen.height) - Convert.ToSingle( flHeight ) * StageScale) * .5f;
		xAdjust = flWidth / (Convert.ToSingle(Screen.width) - (xAdjustPos*2));
		yAdjust = flHeight / (Convert.ToSingle(Screen.height) - (yAdjustPos*2));
	}
};
