/*
 * Scrolls the background offset from its value at construction to a target over a number of
 * control calls, keeping the current scale, then invokes the callback.
 */
using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

public class DirectOffsetBgScroll : DirectBase
{
	private BGManager _bgManager;
	private Action _cbEnd;
	
	private float _prevPos;
	private float _nextPos;
	private int _frame;
	private int _count;
	
	public DirectOffsetBgScroll( BGManager bgManager, float pos, int frame, Action cbEnd )
	{
		_bgManager = bgManager;
		// The start offset is read here in the constructor, not in start, so any scroll in between
		// is overridden.
		_prevPos = _bgManager.m_offset;
		_nextPos = pos;
		_frame = frame;
		_cbEnd = cbEnd;
	}
	
	public override void start()
	{
		base.start();
		
		_count = 0;
	}
	
	protected override void _control()
	{
		_count++;
		
		_bgManager.setScaleAndOffset( _bgManager.m_scale, Interpolate.GetF( 0, _frame, _prevPos, _nextPos, 0.0f, _count ) );
		
		// _count rises by exactly one per call, so this test is met on the _frame-th call.
		if( _count == _frame )
		{
			_cbEnd();
			
			_bEnd = true;
		}
	}
}
