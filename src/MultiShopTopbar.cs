/*
 * Shows the multi-shop title bar with a point counter and a back button. It is built on the first
 * open and animated in on every open.
 */
using System;
using pumpkin.display;
using pumpkin.tween;
using pumpkin.events;
using UnityEngine;

public class MultiShopTopbar : IMultiShop
{
	public event Action m_backButtonClicked = () => {};

	private pumpkin.display.DisplayObjectContainer _parent = null;
	private pumpkin.display.MovieClip _mc = null;
	private InStayOutClip _iso = null;
	private StatusMultiPointCounter _counter = null;
	private ButtonBase _backBtn = null;

	public MultiShopTopbar(pumpkin.display.DisplayObjectContainer parent)
	{
		_parent = parent;
	}

	/// <summary>
	/// True before the first open, since no animator exists yet; afterwards it follows the
	/// animator's end state.
	/// </summary>
	public bool m_bEnd
	{
		get
		{
			return (_iso != null)? _iso.m_bEnd : true;
		}
	}

	public void release()
	{
		if (_counter != null)
		{
			_counter.release();
		}
		_counter = null;
		if (_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn, true);
		}
		_backBtn = null;
		if (_iso != null)
		{
			_iso.release();
		}
		_iso = null;
		_mc = ZnUtils.removeParent(_mc);
		_mc = null;
		_parent = null;
		m_backButtonClicked = null;
	}

	/// <summary>
	/// Updates the point counter on each call once open has created it.
	/// </summary>
	public void control()
	{
		if (_counter != null)
		{
			_counter.update();
		}
	}

	public void open()
	{
		if (_mc == null)
		{
			_mc = ResourceManager.getInstance().createResource("topBarMc", MultiShopControl.m_resourcePath);
			_parent.addChild(_mc);
			_iso = new InStayOutClip(_mc);
			
			_counter = new StatusMultiPointCounter(_mc.getChildByTree("titleBarMc.multiPointNull"));
			TextControl.setIdText(_mc.getChildByTree("titleBarMc.titleMc.textDt"), 2636);
			_backBtn = ButtonManager.getInstance().createButton(_mc.getChildByTree("titleBarMc.backBtn"),
				_cbBackButtonClicked);
			TextControl.setIdText(_backBtn.movie.getChildByTree("textMc.textDt"), 3);
			// The back button starts disabled; the owner turns it on through backButtonEnable.
			backButtonEnable(false);
		}
		_iso.startIn(null);
	}

	public void backButtonEnable(bool bEnable)
	{
		if (_backBtn != null)
		{
			_backBtn.enable(bEnable);
		}
	}

	public void close()
	{
		if (_iso != null)
		{
			_iso.startOut(null);
		}
	}
	
	/// <summary>
	/// The button disables itself before raising the event, so further taps are ignored until it is
	/// enabled again.
	/// </summary>
	private void _cbBackButtonClicked(ButtonBase btn, AsPoint pos)
	{
		backButtonEnable(false);
		m_backButtonClicked();
	}
}
