/*
 * Base for list entries: wraps a content MovieClip in a Sprite that the list positions and
 * attaches or detaches. Touches test registered buttons first, then the item area, and the
 * abstract hooks decide whether to call the callbacks set by setTouchCallback. setParent runs
 * _afterLoad once and _inRange on each entry into view; control runs _outOfRange once a detached
 * item has moved far off. Hover state is kept per button and refreshed each frame.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

using MovieClipHolder = pumpkin.swf.MovieClipPlayer;

public abstract class ScrollViewItemBase : EventDispatcherEx
{
	// 有効/無効
	protected bool _bEnable;
	// 表示に使うサブスプライト
	protected Sprite _baseSpr;
	/// <summary>
	/// Content clip; hit tests use its "selectBase" child and sizes its "sizeBase" child when
	/// present.
	/// </summary>
	protected MovieClip _mc;

	// タッチコールバック
	protected ScrollViewBase.CallbackFunc _cbTouchStart;
	protected ScrollViewBase.CallbackFunc _cbLongTouch;
	protected ScrollViewBase.CallbackFunc _cbTouchDown;
	protected ScrollViewBase.CallbackFunc _cbTouchEnd;

	/// <summary>
	/// Buttons are hit-tested in insertion order.
	/// </summary>
	protected ArrayList _aButton = null;
	
	// タッチ中のボタン
	protected ButtonBase _onButton;

	// タッチ反応させるか
	protected bool _bCallback;

	/// <summary>
	/// Makes sure _afterLoad runs once per item; _bDesplayed is true between _inRange and
	/// _outOfRange.
	/// </summary>
	private bool _bAfterLoad;
	protected bool _bDesplayed;

	/// <summary>
	/// Set while the pointer hovers a button, so control re-checks that hit every frame.
	/// </summary>
	protected bool _bOnBUtton;

	/// <summary>
	/// construct must be called before use.
	/// </summary>
	public ScrollViewItemBase() {}
	public ScrollViewItemBase(MovieClip mc)
	{
		construct(mc);
	}
	public Sprite m_sprite
	{
		get { return _baseSpr; }
	}
	/// <summary>
	/// Recomputed on every read, after the list has set the sprite's y.
	/// </summary>
	public Rectangle m_rect
	{
		get { return _getRect(); }
	}
	public float m_size
	{
		get { return _getScrollSize(); }
	}
	public bool m_bCallback
	{
		get { return _bCallback; }
	}
	public void construct(MovieClip mc)
	{
		_mc = mc;
		_baseSpr = new Sprite();
		_baseSpr.addChild(_mc);

		_aButton = new ArrayList();
		_bEnable = true;
		_bCallback = true;
		_bAfterLoad = false;
		_onButton = null;
	}
	
	/// <summary>
	/// m_sprite is null afterwards; control checks for that.
	/// </summary>
	public override void release()
	{
		_cbTouchStart = null;
		_cbLongTouch = null;
		_cbTouchDown = null;
		_cbTouchEnd = null;
		if(_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
		if(_baseSpr != null && _baseSpr.parent != null) _baseSpr.parent.removeChild(_baseSpr);
		_baseSpr = null;
	}

	// 指定の親MCに表示する
	public void setParent(MovieClip parentMc)
	{
		// The list calls this every frame for each visible item, so the one-time and on-entry
		// hooks rely on the flags below.
		parentMc.addChild(m_sprite);
		// 初回可視化した時に呼ぶ
		if(!_bAfterLoad)
		{
			_afterLoad();
			_bAfterLoad = true;
		}
		if(!_bDesplayed)
		{
			_inRange();
			_bDesplayed = true;
		}
	}
	// 表示から外す
	public void removeParent()
	{
		if(m_sprite.parent != null) m_sprite.parent.removeChild(m_sprite);
	}

	protected virtual void _afterLoad()
	{
		
	}

	// タッチの設定
	public virtual void setTouchCallback(ScrollViewBase.CallbackFunc cbStart, ScrollViewBase.CallbackFunc cbLongTouch, ScrollViewBase.CallbackFunc cbTouchDown, ScrollViewBase.CallbackFunc cbEnd)
	{
		_cbTouchStart = cbStart;
		_cbLongTouch = cbLongTouch;
		_cbTouchDown = cbTouchDown;
		_cbTouchEnd = cbEnd;
	}


	public virtual void control()
	{
		// 動いている可能性があるのでスクロール時にコントロール毎回処理を呼ぶ
		if(_bOnBUtton)
		{
			if(_getHitButton(InputManager.getInstance().getPoint()) == null)
			{
				_offMouseItem();
			}
		}
		
		// The -288 to 864 band is wider than the 0 to 576 band the list uses for detaching, so an
		// item just out of view keeps _bDesplayed until it moves further away.
		if(m_sprite != null && m_sprite.parent == null && _bDesplayed == true)
		{
			Rectangle itemRect = AScomp.getRect(this.m_sprite, ProcessMain.getInstance().getPriority(1));
			if(itemRect.bottom < -288 || itemRect.top > 864)
			{
				_outOfRange();
				_bDesplayed = false;
			}
		}
	}
	protected virtual void _outOfRange()
	{}
	protected virtual void _inRange()
	{}

	public virtual void enable(bool bEnable)
	{
		if(_bEnable != bEnable)
		{
			_bEnable = bEnable;
			_buttonEnable(bEnable);
		}
	}
	
	// アイテムタッチ
	public virtual bool touch(AsPoint pos)
	{
		// A button hit takes precedence and fires _touchStart itself. Otherwise the area is tested
		// and _touch() decides whether touchStart runs. The return value reports any hit.
		bool rtn = _checkHitButton(pos);
		if(rtn == false)
		{
			rtn = _checkTouch(pos);
			if(rtn == true && _touch())
			{
				touchStart();
			}
		}
		return rtn;
	}
	
	/// <summary>
	/// Plays sound 17, then notifies the owner.
	/// </summary>
	public virtual void touchStart()
	{
		// SEを鳴らす
		AsSoundManager.getInstance().playSe(17);
		_touchStart(this);
	}
	
	// アイテム長押し
	public virtual bool longTouch(AsPoint pos)
	{
		bool rtn = _checkTouch(pos);
		if(rtn == true && _longTouch())
		{
			_longTouchStart(this);
		}
		return rtn;
	}
	
	// アイテム押し
	public virtual bool touchDown(AsPoint pos)
	{
		bool rtn = _checkTouch(pos);
		if(rtn == true && _touchDown())
		{
			_touchDownStart(this);
		}
		return rtn;
	}
	
	// アイテムマウスオン
	public virtual void onMouse(AsPoint pos)
	{
		// Outside the item area, any hover on the item or its buttons is cleared.
		if(_checkTouch(pos)) _onMouseItem(pos);
		else _offMouseItem();
	}
	// アイテムマウスオフ
	public virtual void offMouse()
	{
		_offMouseItem();
	}
	
	/// <summary>
	/// Hovering a button highlights that button; elsewhere the clip shows its "onMouse" label.
	/// </summary>
	protected virtual void _onMouseItem(AsPoint pos)
	{
		ButtonBase button = _getHitButton(pos);
		if(button != null)
		{
			button.onButton(pos);
			_onButton = button;
			_bOnBUtton = true;
		}
		else
		{
			ZnUtils.StopLabel(_mc as DisplayObject, "onMouse");
		}
	}
	protected virtual void _offMouseItem()
	{
		ZnUtils.StopLabel(_mc as DisplayObject, "offMouse");
		
		if(_onButton != null)
		{
			_onButton.offButton(null);
		}
		_onButton = null;
		_bOnBUtton = false;
	}

	// 指定した座標がItem部分かどうか
	public virtual bool isTouch(AsPoint pos)
	{
		return _checkTouch(pos);
	}

	///////////////////////////////////////////////////////////////////////

	protected virtual bool _checkTouch(AsPoint pos)
	{
		// Uses "selectBase" as the hit area when the clip has one, otherwise the whole clip.
		DisplayObject touchMc = _mc.getChildByNameNullable("selectBase") as MovieClip;
		if(touchMc == null) touchMc = _mc;
		return AScomp.hitTestPoint(touchMc, pos.x, pos.y);
	}
	protected abstract bool _touch();
	protected virtual void _touchStart(ScrollViewItemBase item)
	{
		if(_cbTouchStart != null) _cbTouchStart(item);
	}
	protected abstract bool _longTouch();
	protected virtual void _longTouchStart(ScrollViewItemBase item)
	{
		if(_cbLongTouch != null) _cbLongTouch(item);
	}
	protected abstract bool _touchDown();
	protected virtual void _touchDownStart(ScrollViewItemBase item)
	{
		if(_cbTouchDown != null) _cbTouchDown(item);
	}
	protected virtual void _touchEnd(ScrollViewItemBase item)
	{
		if(_cbTouchEnd != null) _cbTouchEnd(item);
	}
	
	protected virtual Rectangle _getRect()
	{
		MovieClip sizeBaseMc = _mc.getChildByNameNullable("sizeBase") as MovieClip;
		if(sizeBaseMc != null)
		{
			return AScomp.getRect(sizeBaseMc, ProcessMain.getInstance().getPriority(1));
		}
		return AScomp.getRect(this._baseSpr, ProcessMain.getInstance().getPriority(1));
	}
	
	/// <summary>
	/// Height used for stacking in the list: "sizeBase" if present, else the clip's height.
	/// </summary>
	protected virtual float _getScrollSize()
	{
		MovieClip sizeBaseMc = _mc.getChildByNameNullable("sizeBase") as MovieClip;
		if(sizeBaseMc != null)
		{
			return sizeBaseMc.height;
		}
		return this._mc.height;
	}
	
	protected virtual void _addButton(ButtonBase button)
	{
		_aButton.Add(button);
	}
	
	/// <summary>
	/// Rebuilds the list without every entry equal to button, so duplicates go too.
	/// </summary>
	protected virtual void _delButton(ButtonBase button)
	{
		ArrayList tmp = new ArrayList();
		int buttonNum = _aButton.Count; 
		for(int i = 0; i < buttonNum; i++)
		{
			if(_aButton[i] != button) tmp.Add(_aButton[i]);
		}
		_aButton = tmp;
	}
	
	protected virtual ButtonBase _getHitButton(AsPoint pos)
	{
		int buttonNum = _aButton.Count;
		for(int i = 0; i < buttonNum; i++)
		{
			ButtonBase button = _aButton[i] as ButtonBase;
			MovieClip buttonMc = button.getMc();
			if(AScomp.hitTestPoint(buttonMc, pos.x, pos.y))
			{
				return button;
			}
		}
		return null;
	}
	
	/// <summary>
	/// A hit clicks the button and notifies the owner as a touch start.
	/// </summary>
	protected virtual bool _checkHitButton(AsPoint pos)
	{
		ButtonBase button = _getHitButton(pos);
		if(button != null)
		{
			button.clickButton(pos);
			_touchStart(this);
			return true;
		}
		return false;
	}
	
	protected virtual void _buttonEnable(bool bEnable)
	{
		int buttonNum = _aButton.Count;
		for(int i = 0; i < buttonNum; i++)
		{
			ButtonBase button = _aButton[i] as ButtonBase;
			button.enable(bEnable);
		}
	}
}
