/*
 * Drives one character portrait in an adventure scene through a clip owned by the
 * EventClipManager, and attaches emotion marks to it. Callers queue an entrance, exit or offset
 * move with screenIn, screenOut or offsetMove. beginUpdate turns the queued flags into clip moves
 * or fades. update polls the clip until those finish and then clears the flags. endUpdate snaps
 * the clip to the recorded end point. Playing an animation label also picks the matching emotion
 * clip from "Event/manpu.swf", using a mirrored variant when the portrait or the label is flipped.
 * release must come last.
 */
using System;
using System.Collections;

using pumpkin.display;


public class AdventureCharacter
{
	//--------------------------------------------------
	// constant
	//--------------------------------------------------
	private const string _CLIP_NAME	= "EventChr";				// 立ち絵クリップ名.
	/// <summary>
	/// Passed to makeClip as the display flag, so the clip starts hidden until setClipDisp(..., 1)
	/// runs in beginUpdate or show.
	/// </summary>
	private const int _DISP_FLAG	= 0;						// 表示フラグ初期値.
	/// <summary>
	/// While spotlit the clip is moved to this layer; setSpotLight(false) puts it back on _layer.
	/// </summary>
	private const int _SPOT_LAYER	= 19;						// スポットライト時のクリップのレイヤー.
	/// <summary>
	/// Appended to an emotion clip name to look up its mirrored variant, for example "xMc" becomes
	/// "xMc_flip".
	/// </summary>
	private const string _FLIP_TAG = "_flip";
	
	//--------------------------------------------------
	// member
	//--------------------------------------------------
	private AdventureSystemManager		_advSysManager = null;	// システムマネージャ.
	
	private int								_id = -1;				// メッセージの登場人物の表示を行うID (-1:ナレーション, 1:キャラ, 1000:主人公).
	/// <summary>
	/// beginUpdate only handles slots 0 and 1 for horizontal slides (slot 0 leaves or enters at the
	/// left, slot 1 at the right); any other slot only trips an assert there.
	/// </summary>
	private int								_slot = -1;				// スロット番号 (0-2).
	
	private EventClipManager			_eventClipManager = null;	// イベントクリップ管理.
	private string						_filename = null;		// 表示するクリップのファイル名.
	private string						_clipName = null;		// 表示するクリップの名前.
	private int								_eventClipID = -1;		// イベントクリップのID.
	private int								_layer = -1;			// 表示するクリップのレイヤー.
	/// <summary>
	/// Holds the horizontal scale last applied by the constructor's flipx or by setScale;
	/// setEmotion compares it with -1 to choose mirrored emotion clips.
	/// </summary>
	private float							_scaleX = 1f;
	
	private bool								_bVisible = false;		// 表示フラグ
	
	private bool								_bScreenIn = false;		// 画面へのイン中.
	private int								_screenInMode = -1;		// 画面へのインモード.
	private int								_screenInFrame = 0;		// 画面へのインフレーム.
	
	private bool								_bScreenOut = false;	// 画面からのアウト中.
	private int								_screenOutMode = -1;	// 画面からのアウトモード.
	private int								_screenOutFrame = 0;	// 画面からのアウトフレーム.
	
	private bool								_bOffsetMove = false;	// 座標移動中.
	private int								_offsetMoveFrame = 0;	// 座標移動フレーム.
	private AsPoint							_basePosition = null;	// 座標位置 (時間変化なし、初期設定時の座標).
	/// <summary>
	/// Added to the adjust position in beginUpdate to form the target point; offsetMove overwrites
	/// it and it is never reset, so later updates keep the last offset.
	/// </summary>
	private AsPoint							_offsetPosition = null;	// 座標位置 (時間変化あり、シーン演出毎の座標).
	
	private bool								_bAdjustPosition = false;	// 座標調整.
	private AsPoint							_adjustPosition = null;	// 座標位置 (時間変化なし、システム毎の共通座標).
	
	private bool								_bBeginUpdate = false;	// 更新処理中.
	/// <summary>
	/// Set in beginUpdate to the end point of an animated move; endUpdate snaps the clip there, and
	/// both endUpdate and update reset it.
	/// </summary>
	private AsPoint							_updatePosition = null;	// 更新時に使う座標位置.
	
	// 表情データ.
	private Hashtable							_aEmotionNullMc = null;	// 感情表示用のから紐付MCのリスト.
	/// <summary>
	/// All three emotion tables are keyed by Emotion.no: the anchor child inside the portrait, the
	/// emotion clip created for it, and the name that clip was created from.
	/// </summary>
	private Hashtable							_aEmotionMc = null;		// 感情表示用のMCのリスト.
	/// <summary>
	/// The stored name lets setEmotion notice when the wanted clip switches between the normal and
	/// the _flip variant, and create a new one.
	/// </summary>
	private Hashtable							_aEmotionMcName = null;	// 感情表示用のMCのリスト.
	
	
	// フリップ用
	private string _currentLabel = string.Empty;


	//--------------------------------------------------
	// 入力ラベルから、モーションに対応した表情（感情）のインデックスを取得する.
	//--------------------------------------------------
	private static int _getEmotionIndexByLabel(string label)
	{
		// Linear scan; the first Emotion whose anime equals the label wins, and -1 (no match)
		// makes setEmotion only clear the current emotion.
		foreach(Emotion emotion in EmotionId.EMOTION_LABEL_ARRAY)
		{
			if(emotion.anime == label)
			{
				return emotion.no;
			}
		}
		
		return -1;
	}
	
	
	// ラベルの最後が _f ならば、左右反転モーションと判断して true
	private static bool _isFilpLabel( string label )
	{
		// The length guard makes a label of exactly "_f" return false; "walk_f" returns true,
		// "walk_g" false.
		if( label.Length <= 2 ) return false ;

		if ( AScomp.charAt( label , label.Length - 2 ) == "_" && AScomp.charAt( label , label.Length - 1 ) == "f" ) return true ;
		
		return false ;
	}
	

	//--------------------------------------------------
	// accessor
	//--------------------------------------------------
	public int m_id
	{
		get { return _id; }
	}
	public int m_slot
	{
		get { return _slot; }
	}
	
	public string m_filename
	{
		get { return _filename; }
	}
	public int m_eventClipID
	{
		get { return _eventClipID; }
	}
	
	public bool m_bVisible
	{
		get { return _bVisible; }
	}
	
	public bool m_bScreenIn
	{
		get { return _bScreenIn; }
	}
	public int m_screenInMode
	{
		get { return _screenInMode; }
	}
	public int m_screenInFrame
	{
		get { return _screenInFrame; }
	}
	
	public bool m_bScreenOut
	{
		get { return _bScreenOut; }
	}
	public int m_screenOutMode
	{
		get { return _screenOutMode; }
	}
	public int m_screenOutFrame
	{
		get { return _screenOutFrame; }
	}
	
	public AsPoint m_basePosition
	{
		get { return _basePosition; }
	}
	
	public bool m_bAdjustPosition
	{
		get
		{
			return _bAdjustPosition;
		}
		set
		{
			_bAdjustPosition = value;
		}
	}
	public AsPoint m_adjustPosition
	{
		get
		{
			return _adjustPosition.clone();
		}
		set
		{
			_adjustPosition = value;
		}
	}

	//--------------------------------------------------
	// 初期化処理.
	//--------------------------------------------------
	public AdventureCharacter( AdventureSystemManager advSysManager, int id, int slot, EventClipManager eventClipManager, string filename, int x, int y, int layer, int flipx )
	{
		// Creates the portrait clip hidden at (x, y) on the given layer, and mirrors it with scale
		// (-1, 1) when flipx is 1. It then caches one emotion anchor child per Emotion entry.
		_advSysManager		= advSysManager;
		
		_id					= id;
		_slot				= slot;
		
		_eventClipManager	= eventClipManager;
		_filename			= filename;
		_clipName			= _CLIP_NAME;
		
		_layer				= layer;
		_eventClipID		= _eventClipManager.makeClip( _filename, _clipName, x, y, layer, _DISP_FLAG );
		
		// makeClip returning -1 means no clip was made; the assert only reports it, and execution
		// continues.
		DebugUtil.assert(_eventClipID != -1, "AdventureCharacter.as:81");
		
		if ( flipx == 1 ) {
			_eventClipManager.setClipScale(_eventClipID, -1.0f, 1.0f);
		}
		
		// クリップサイズを取得する
		AsPoint clipSize = _eventClipManager.getClipSize(_eventClipID);
		DebugUtil.assert(clipSize != null, "AdventureCharacter.as:86" );
		
		// Kept in step with the setClipScale call above, so setEmotion knows the portrait is
		// mirrored without asking the clip.
		_scaleX = 1f;
		
		if ( flipx == 1 ) {
			_scaleX = -1f;
		}
		
		_bVisible			= false;
		
		_bScreenIn			= false;
		_screenInMode		= -1;
		_screenInFrame		= 0;
		
		_bScreenOut			= false;
		_screenOutMode		= -1;
		_screenOutFrame		= 0;
		
		_bOffsetMove		= false;
		_offsetMoveFrame	= 0;
		_basePosition		= new AsPoint( x, y );
		_offsetPosition		= new AsPoint();
		
		// Only this flag and its accessor touch _bAdjustPosition; beginUpdate applies
		// _adjustPosition regardless of it.
		_bAdjustPosition	= true;
		_adjustPosition		= new AsPoint();
		
		_bBeginUpdate		= false;
		_updatePosition		= new AsPoint();
		
		// 感情に関する処理.
		_aEmotionNullMc = new Hashtable();
		_aEmotionMc     = new Hashtable();
		_aEmotionMcName = new Hashtable();
		
		_currentLabel = string.Empty ;
		
		MCEventClip ec = _eventClipManager.getClip(_eventClipID);
		if(ec != null)
		{
			MovieClip mc = ec.m_mcObj;
			
			foreach(Emotion emotion in EmotionId.EMOTION_LABEL_ARRAY)
			{
				MovieClip nullMc = null;
				
				if(emotion.write != string.Empty) {
					// Replace strips every "Mc" in the name, not only a trailing one; "eyeMc"
					// looks for child "eye".
					string baseName = emotion.write.Replace("Mc", string.Empty);	// MCの部分だけ取る(Nullの場合必ず最後が"Mc"のつくため）.
					nullMc = mc.getChildByNameNullable(baseName) as MovieClip;
				}
				
				// A null is stored when the Emotion has no write name or the child is missing;
				// setEmotion then shows nothing for that emotion.
				_aEmotionNullMc[emotion.no] = nullMc;
			}
		}
	}
	
	
	//--------------------------------------------------
	// 終了処理.
	//--------------------------------------------------
	public void release()
	{
		// Deletes the clip, detaches every emotion anchor and nulls the references. Methods
		// guarded by _eventClipManager then do nothing, but show, hide, fadeIn, fadeOut,
		// beginUpdate, endUpdate, update and setEmotion dereference fields without a check and
		// must not run afterwards.
		if(_eventClipManager != null)
		{
			_eventClipManager.deleteClip( _eventClipID );
		}
		
		// Emotion clips are children of these anchors, so detaching an anchor also takes its
		// emotion clip off the display.
		foreach(MovieClip emotionMc in _aEmotionNullMc.Values) {
			if(emotionMc != null && emotionMc.parent != null) {
				emotionMc.parent.removeChild(emotionMc);
			}
		}
		
		_id					= -1;
		
		_eventClipManager	= null;
		_filename			= null;
		_clipName			= null;
		_eventClipID		= -1;
		
		_aEmotionNullMc = null;
		_aEmotionMc		= null;
		_aEmotionMcName	= null;
	}
	
	
	//--------------------------------------------------
	// スポットライトの状態を設定する.
	//--------------------------------------------------
	public void setSpotLight( bool value, int mode )
	{
		// Both branches tint over m_spotLightFrame frames. ON restores full white and lifts the
		// clip to layer 19. OFF tints every RGB channel to m_spotLightOffColor (for example 128
		// gives (128,128,128,255)) and returns the clip to its own layer.
		int			frame				= _advSysManager.m_spotLightFrame;
		int			spotlightOffColor	= _advSysManager.m_spotLightOffColor;
		
		if(_eventClipManager != null)
		{
			if(value == true)
			{
				// スポットライトON.
				_eventClipManager.setClipColor( _eventClipID, 255, 255, 255, 255, frame );
				_eventClipManager.setClipLayer( _eventClipID, _SPOT_LAYER );
			}
			else
			{
				// スポットライトOFF.
				_eventClipManager.setClipColor( _eventClipID, spotlightOffColor, spotlightOffColor, spotlightOffColor, 255, frame );
				_eventClipManager.setClipLayer( _eventClipID, _layer );
			}
		}
	}
	
	
	//--------------------------------------------------
	// スポットライトの状態変更が完了したかを判定する.
	//--------------------------------------------------
	public bool isSetSpotLightDone()
	{
		// Reports true when there is no manager, so callers waiting on it do not block after
		// release.
		if(_eventClipManager != null)
		{
			bool ret = _eventClipManager.isColoredClip(_eventClipID);
			if(ret == false)
			{
				return false;
			}
		}
		
		return true;
	}
	
	
	//--------------------------------------------------
	// 画面内へのフェードイン処理.
	//--------------------------------------------------
	public void screenIn(int mode, int frame)
	{
		if(_eventClipManager != null)
		{
			// Mode 0 fades, 1 slides in horizontally and 2 slides up from below, as beginUpdate
			// implements them; other values only trip the assert and are still stored.
			if(mode != 0 && mode != 1 && mode != 2)
			{
				DebugUtil.assert(false, "AdventureCharacter.as:167");
			}
			
			_bVisible			= true;
			
			_bScreenIn			= true;
			_screenInMode		= mode;
			_screenInFrame		= frame;
			
			// Queuing an entrance cancels any pending exit, and screenOut does the reverse, so at
			// most one of the two is pending.
			if(_bScreenOut == true)
			{
				_bScreenOut			= false;
				_screenOutMode		= -1;
				_screenOutFrame		= 0;
			}
		}
	}
	
	
	//--------------------------------------------------
	// 画面内からのフェードアウト処理.
	//--------------------------------------------------
	public void screenOut(int mode, int frame)
	{
		if(_eventClipManager != null)
		{
			if(mode != 0 && mode != 1 && mode != 2)
			{
				DebugUtil.assert(false, "AdventureCharacter.as:194");
			}
			
			_bVisible			= false;
			
			_bScreenOut			= true;
			_screenOutMode		= mode;
			_screenOutFrame		= frame;
			
			if(_bScreenIn == true)
			{
				_bScreenIn			= false;
				_screenInMode		= -1;
				_screenInFrame		= 0;
			}
		}
	}
	
	
	//--------------------------------------------------
	// 座標オフセット移動処理.
	//--------------------------------------------------
	public void offsetMove( int x, int y, int mode, int frame )
	{
		if(_eventClipManager != null)
		{
			// Only records the request; beginUpdate jumps there when frame is 0 and otherwise
			// eases over frame frames with move mode 4. The mode argument is not stored.
			_bOffsetMove		= true;
			_offsetPosition.x	= x;
			_offsetPosition.y	= y;
			_offsetMoveFrame	= frame;
		}
	}
	
	
	//--------------------------------------------------
	// 内容反映開始処理.
	//--------------------------------------------------
	public void beginUpdate()
	{
		// Target = adjust position + offset, e.g. adjust (100,0) plus offset (20,0) gives (120,0).
		// Mode-1 and mode-2 entrances, mode-1 and mode-2 exits, non-zero offset moves and the
		// visible idle case set _bBeginUpdate. Mode-0 fades and instant offset moves leave it
		// false, so endUpdate skips them.
		int				shiftMoveFrame	= _advSysManager.m_shiftMoveFrame;
		
		AsPoint				size			= getSize();
		AsPoint				pos				= getPosition();
		
		AsPoint				posAdjust		= m_adjustPosition.clone();
		
		posAdjust.x += _offsetPosition.x;
		posAdjust.y += _offsetPosition.y;
		
		if( m_bScreenIn == true )
		{
			_eventClipManager.setClipDisp(_eventClipID, 1);	//表示開始
			
			if(_screenInMode == 0)
			{
				_eventClipManager.moveClip( _eventClipID, AScomp.toInt(posAdjust.x), AScomp.toInt(posAdjust.y), 0, 0 );
				// Fade mode places the clip at the target instantly, then fades it in; fadeClip's
				// 0 is the in direction, as in fadeIn.
				_eventClipManager.fadeClip( _eventClipID, 0, _screenInFrame );
			}
			else if(_screenInMode == 1)
			{
				if(_slot == 0)
				{
					// Starts one clip width off the left edge, e.g. width 300 gives x = -300; slot
					// 1 starts at 1024 + 300 = 1324.
					_eventClipManager.moveClip( _eventClipID, 0 - AScomp.toInt(size.x), AScomp.toInt(posAdjust.y), 0, 0 );
				}
				else if(_slot == 1)
				{
					_eventClipManager.moveClip( _eventClipID, 1024 + AScomp.toInt(size.x), AScomp.toInt(posAdjust.y), 0, 0 );
				}
				else
				{
					DebugUtil.assert(false, "AdventureCharacter.as:235");
				}
				
				_eventClipManager.moveClip( _eventClipID, AScomp.toInt(posAdjust.x), AScomp.toInt(posAdjust.y), _screenInFrame, 4 );
				_bBeginUpdate		= true;
				_updatePosition		= posAdjust.clone();
			}
			else if(_screenInMode == 2)
			{
				// Starts at y = 576 + clip height, keeping the target x, then rises to the target
				// over _screenInFrame frames.
				_eventClipManager.moveClip( _eventClipID, AScomp.toInt(posAdjust.x), 576 + AScomp.toInt(size.y), 0, 0 );
				
				_eventClipManager.moveClip( _eventClipID, AScomp.toInt(posAdjust.x), AScomp.toInt(posAdjust.y), _screenInFrame, 4 );
				_bBeginUpdate		= true;
				_updatePosition		= posAdjust.clone();
			}
			else
			{
				DebugUtil.assert(false, "AdventureCharacter.as:246");
			}
		}
		
		if(_bScreenOut == true)
		{
			if(_screenOutMode == 0)
			{
				_eventClipManager.fadeClip( _eventClipID, 1, _screenOutFrame );
			}
			else if(_screenOutMode == 1)
			{
				_bBeginUpdate		= true;
				
				if(_slot == 0)
				{
					// Exits slide from the clip's current position, not from the target, keeping
					// its current y; slot 0 ends one width left of x = 0.
					_updatePosition		= new AsPoint(0.0f - size.x, pos.y);
				}
				else if(_slot == 1)
				{
					_updatePosition		= new AsPoint(1024 + size.x, pos.y);
				}
				else
				{
					DebugUtil.assert(false, "AdventureCharacter.as:257");
				}
				
				_eventClipManager.moveClip( _eventClipID, AScomp.toInt(_updatePosition.x), AScomp.toInt(_updatePosition.y), _screenOutFrame, 4 );
			}
			else if(_screenOutMode == 2)
			{
				_bBeginUpdate		= true;
				
				// Keeps the current x and drops to y = 576 + clip height.
				_updatePosition		= new AsPoint(pos.x, 576 + size.y);
				
				_eventClipManager.moveClip( _eventClipID, AScomp.toInt(_updatePosition.x), AScomp.toInt(_updatePosition.y), _screenOutFrame, 4 );
			}
			else
			{
				DebugUtil.assert(false, "AdventureCharacter.as:264");
			}
		}
		
		if(_bOffsetMove == true)
		{
			if(_offsetMoveFrame == 0)
			{
				_eventClipManager.moveClip( _eventClipID, AScomp.toInt(posAdjust.x), AScomp.toInt(posAdjust.y), 0, 0 );
			}
			else
			{
				_eventClipManager.moveClip( _eventClipID, AScomp.toInt(posAdjust.x), AScomp.toInt(posAdjust.y), _offsetMoveFrame, 4 );
				_bBeginUpdate		= true;
				_updatePosition		= posAdjust.clone();
			}
		}
		
		// _bVisible is only true after screenIn, show or fadeIn, so a hidden character with
		// nothing queued is not moved here.
		if(_bScreenIn == false && _bScreenOut == false && _bOffsetMove == false && _bVisible == true)
		{
			// 移動系の指定がない場合、state.jsxf処理終了までに現在の設定場所に移動させる.
			// 例）
			// キャラクターの３アニメーションを再生しつつ、
			// キャラクターのオフセットを移動する。
			// キャラクターの変更ラベルの設定した後は、
			// state.jsxfでキャラクターのオフセットのnextlabelを制御する場合がある。
			// 例えば、５シーン目に、キャラクター３アニメーションを
			// オフセットを（０、０）　（２０、０）で０．６秒
			// （２０、０）　（２０、０）で０．４秒再生したとする　
			// その後、６シーン目で、そのまま（２０、０）　（４０、０）で０．６秒
			// （４０、０）　（２０、０）で０．３再生するとした、
			// その際、キャラクターを消していると（０、０）へ戻った状態になってしまう。
			// それを回避するための臨時対応。
			_eventClipManager.moveClip( _eventClipID, AScomp.toInt(posAdjust.x), AScomp.toInt(posAdjust.y), shiftMoveFrame, 4 );
			_bBeginUpdate		= true;
			_updatePosition		= posAdjust.clone();
		}
	}
	
	
	//--------------------------------------------------
	// 内容反映終了処理.
	//--------------------------------------------------
	public void endUpdate()
	{
		// Runs only when beginUpdate started an animated move. It forces the clip to the end
		// point, then clears every pending flag, so fades started in mode 0 are left for update to
		// finish.
		if(_bBeginUpdate == true)
		{
			_eventClipManager.setClipPosition( _eventClipID, AScomp.toInt( _updatePosition.x ), AScomp.toInt( _updatePosition.y ) );
			
			_bBeginUpdate		= false;
			_updatePosition		= new AsPoint();
			
			if(_bScreenIn == true)
			{
				_bScreenIn			= false;
				_screenInMode		= -1;
				_screenInFrame		= 0;
			}
			if(_bScreenOut == true)
			{
				_bScreenOut			= false;
				_screenOutMode		= -1;
				_screenOutFrame		= 0;
				
				// An exit ends hidden, even if its move had not finished when endUpdate was
				// called.
				_eventClipManager.setClipDisp(_eventClipID, 0);	//inしたらdispは無しにするけど、状態はinなので注意
			}
			if(_bOffsetMove == true)
			{
				_bOffsetMove		= false;
				_offsetMoveFrame	= 0;
			}
		}
	}
	
	
	//--------------------------------------------------
	// フレーム更新処理.
	//--------------------------------------------------
	public void update()
	{
		// Polls each pending transition: fades wait on isFadeDone, slides and offset moves on
		// isMoveDone. A finished entrance or exit also has its mode and frame reset.
		if(_bScreenIn == true)
		{
			if(_screenInMode == 0)
			{
				if(isFadeDone() == true)
				{
					_bScreenIn			= false;
				}
			}
			else if(_screenInMode == 1)
			{
				if(isMoveDone() == true)
				{
					_bScreenIn			= false;
				}
			}
			else if(_screenInMode == 2)
			{
				if(isMoveDone() == true)
				{
					_bScreenIn			= false;
				}
			}
			
			if(_bScreenIn == false)
			{
				_screenInMode		= -1;
				_screenInFrame		= 0;
			}
		}
		
		if(_bScreenOut == true)
		{
			if(_screenOutMode == 0)
			{
				if(isFadeDone() == true)
				{
					_bScreenOut			= false;
				}
			}
			else if(_screenOutMode == 1)
			{
				if(isMoveDone() == true)
				{
					_bScreenOut			= false;
				}
			}
			else if(_screenOutMode == 2)
			{
				if(isMoveDone() == true)
				{
					_bScreenOut			= false;
				}
			}
			
			if(_bScreenOut == false)
			{
				_screenOutMode		= -1;
				_screenOutFrame		= 0;
				
				_eventClipManager.setClipDisp(_eventClipID, 0);	//移動中にclipを隠してしまうと動かないので隠した場合でも移動が完了してから動くように
			}
		}
		
		if(_bOffsetMove == true)
		{
			if(isMoveDone() == true)
			{
				_bOffsetMove		= false;
				_offsetMoveFrame	= 0;
			}
		}
		
		// Once nothing is pending, the begin-update record is dropped, so a later endUpdate does
		// nothing.
		if(_bScreenIn == false && _bScreenOut == false && _bOffsetMove == false)
		{
			// 臨時：set system で確定されるので、 ここでキャラのupdate endを制御する.
			_bBeginUpdate		= false;
			_updatePosition		= new AsPoint();
		}
	}
	
	
	//--------------------------------------------------
	// フレーム更新処理が完了したかを判定する.
	//--------------------------------------------------
	public bool isUpdateDone()
	{
		// Done only when fade, colour and move have all finished. With no manager it returns
		// false, because isColorDone and isMoveDone then report false while isFadeDone reports
		// true.
		if(isFadeDone() == false)
		{
			return false;
		}
		if(isColorDone() == false)
		{
			return false;
		}
		if(isMoveDone() == false)
		{
			return false;
		}
		
		return true;
	}
	
	
	//--------------------------------------------------
	// フェード処理が完了したかを判定する.
	//--------------------------------------------------
	public bool isFadeDone()
	{
		if(_eventClipManager != null)
		{
			bool ret = _eventClipManager.isFadedClip(_eventClipID);
			return ret;
		}
		
		return true;
	}
	
	
	//--------------------------------------------------
	// 色変更処理が完了したかを判定する.
	//--------------------------------------------------
	public bool isColorDone()
	{
		if(_eventClipManager != null)
		{
			bool ret = _eventClipManager.isColoredClip(_eventClipID);
			return ret;
		}
		
		return false;
	}
	
	
	//--------------------------------------------------
	// 移動処理が完了したかを判定する.
	//--------------------------------------------------
	public bool isMoveDone()
	{
		if(_eventClipManager != null)
		{
			bool ret = _eventClipManager.isMovedClip(_eventClipID);
			return ret;
		}
		
		return false;
	}
	
	//--------------------------------------------------
	// 感情表示を行う.
	//--------------------------------------------------
	public void setEmotion(int emotionIndex)
	{
		// 前の表情をから消す.
		foreach(MovieClip emotionMc in _aEmotionMc.Values) {
			// Every shown emotion clip is first detached and hidden, so each call leaves at most
			// one emotion on screen; -1 and 0 then return with nothing shown.
			if(emotionMc != null && emotionMc.parent != null) {
				emotionMc.parent.removeChild(emotionMc);
				emotionMc.visible = false;
			}
		}
		
		// 何も表示しない場合はリターン（Emotion.NONEの場合）.
		if(emotionIndex == -1) {
			// 感情表示をOFFにする.
			return;
		}
		
		if(emotionIndex == 0) {
			//設定しない表情.
			return ;
		}
		
		// 渡された感情の情報を検索.
		Emotion emotion = null;
		// Looks up the Emotion whose no matches; an index with no entry returns after the clearing
		// above.
		foreach(Emotion e in EmotionId.EMOTION_LABEL_ARRAY) {
			if(e.no == emotionIndex) {
				emotion = e;
				break;
			}
		}
		if(emotion == null) {
			return;	// あり得ないはず.
		}
		
		// 表情を移動させるＭＣを取得.
		MovieClip parentMc = _aEmotionNullMc[emotionIndex] as MovieClip;
		if(parentMc != null) {
			
			// 表情ＭＣの名称を取得.
			string emotionMcName = emotion.write;
			
			// キャラそのもののフリップがオンならば、フリップ用の表情ＭＣを使う.
			if(_scaleX == -1 || _isFilpLabel( _currentLabel ) ){
				// The mirrored variant is used only when it exists in "Event/manpu.swf"; otherwise
				// the normal name stays.
				if(emotionMcName != string.Empty && ResourceManager.getInstance().isCreatreResource( emotionMcName+_FLIP_TAG , "Event/manpu.swf" )){
					emotionMcName += _FLIP_TAG;	// フリップ用文字列の追加
				}
			}
			
			// 表情ＭＣが既に生成済みならば、ＭＣをチェック.
			MovieClip emotionMc = _aEmotionMc[emotionIndex] as MovieClip;
			if(emotionMc != null) {
				// The cached clip is dropped when its stored name differs from the name wanted
				// now, for example after switching between normal and _flip. It was already
				// detached by the loop above.
				if(_aEmotionMcName[emotionIndex] as string != emotionMcName) {
					// 表情ＭＣ名が違うため、現状のＭＣは解放する.
					_aEmotionMc[emotionIndex] = null;
					_aEmotionMcName[emotionIndex] = null;
					emotionMc = null;
				}
			}
			
			if(emotionMc == null) {
				// 表情ＭＣを生成.
				if(emotionMcName != string.Empty) {	// 表示しない場合はスルー（通常感情の場合、"无"のためなのでチェック）.
					emotionMc = ResourceManager.getInstance().createResource( emotionMcName , "Event/manpu.swf" );
					if(emotionMc != null) {
						_aEmotionMc[emotionIndex] = emotionMc;
						_aEmotionMcName[emotionIndex] = emotionMcName;
					}
				}
			}
			
			// ＭＣの登録とラベルの設定.
			if(emotionMc != null) {
				parentMc.addChild( emotionMc );
				emotionMc.visible = true;
				
				ZnUtils.playLabel(emotionMc, 1);
				
				// The _flip name is only chosen when _scaleX is -1 or the label ends in "_f", so
				// one of the two checks below always applies and a flip clip always ends with
				// scaleX -1.
				if ( emotionMcName.IndexOf( _FLIP_TAG ) != -1 ) {
					// 左右反転を考慮.
					if ( _scaleX == -1 ) {
						// キャラの移動ＭＣが反転していれば、表情ＭＣを反転させる.
						emotionMc.scaleX = -1;
					}
					
					if( _isFilpLabel( _currentLabel ) ){
						emotionMc.scaleX = -1 ;	// 移動表示の変更による左右反転が起きているので、表情ＭＣを反転させる.
					}
				}
			}
		}
	}
	
	
	//--------------------------------------------------
	// モーション再生処理.
	//--------------------------------------------------
	public void playAnimation(string label, int playmode)
	{
		if(_eventClipManager != null)
		{
			// The label is recorded before the emotion lookup, so setEmotion's flip check sees the
			// new label.
			_eventClipManager.setClipLabel( _eventClipID, label, playmode );
			_currentLabel = label;
			
			// モーションにシンクロさせて表情（感情）を表示する.
			int emotionIndex = _getEmotionIndexByLabel(label);
			setEmotion(emotionIndex);
		}
	}
	
	
	//--------------------------------------------------
	// モーション再生終了待機.
	//--------------------------------------------------
	public bool waitAnimation(string label)
	{
		if(_eventClipManager != null)
		{
			// Reports true when there is no manager, so a wait after release ends at once.
			bool ret = _eventClipManager.isEndClip(_eventClipID, string.Empty, label);
			return ret;
		}
		
		return true;
	}
	
	
	//--------------------------------------------------
	// 現在表示サイズを取得.
	//--------------------------------------------------
	public AsPoint getSize()
	{
		if(_eventClipManager != null)
		{
			AsPoint temp = _eventClipManager.getClipSize(_eventClipID);
			return temp;
		}
		
		return null;
	}
	
	
	//--------------------------------------------------
	// 表示処理.
	//--------------------------------------------------
	public void show()
	{
		_bVisible	= true;
		// _bVisible is what beginUpdate's idle branch checks; show, hide, fadeIn and fadeOut all
		// keep it in step with the clip.
		_eventClipManager.setClipDisp(_eventClipID, 1);
	}
	
	
	//--------------------------------------------------
	// 非表示処理.
	//--------------------------------------------------
	public void hide()
	{
		_bVisible	= false;
		_eventClipManager.setClipDisp(_eventClipID, 0);
	}


	//--------------------------------------------------
	// フェードイン処理.
	//--------------------------------------------------
	public void fadeIn(int frame)
	{
		_bVisible	= true;
		// Direction 0 fades in and 1 fades out, matching beginUpdate's entrance and exit fades.
		_eventClipManager.fadeClip( _eventClipID, 0, frame );
	}
	
	
	//--------------------------------------------------
	// フェードアウト処理.
	//--------------------------------------------------
	public void fadeOut(int frame)
	{
		_bVisible	= false;
		_eventClipManager.fadeClip( _eventClipID, 1, frame );
	}


	//--------------------------------------------------
	// 座標位置を取得.
	//--------------------------------------------------
	public AsPoint getPosition()
	{
		if(_eventClipManager != null)
		{
			AsPoint temp = _eventClipManager.getClipPosition(_eventClipID);
			return temp;
		}
		
		return null;
	}
	
	
	//--------------------------------------------------
	// 座標位置を設定.
	//--------------------------------------------------
	public void setPosition(int x, int y, int frame, int movemode)
	{
		if(_eventClipManager != null)
		{
			// A zero frame forces move mode 0 whatever movemode was passed, so the clip jumps at
			// once.
			if(frame == 0)
			{
				_eventClipManager.moveClip(_eventClipID, x, y ,0, 0);
			}
			else
			{
				_eventClipManager.moveClip(_eventClipID, x, y ,frame, movemode);
			}
		}
	}


	//--------------------------------------------------
	// 表示X座標スケーリングを設定.
	//--------------------------------------------------
	public void setScale(float x, float y)
	{
		if(_eventClipManager != null)
		{
			// The emotion is cleared because the shown clip may no longer match the new mirroring;
			// the next playAnimation picks the right variant.
			_eventClipManager.setClipScale(_eventClipID, x, y);
			_scaleX = x;
			setEmotion(-1);
		}
	}
}
