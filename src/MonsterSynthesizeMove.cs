/*
 * Animates a monster icon from a start point to an end point over a fixed number of frames,
 * advancing one step per control call. When the animation finishes it drops the icon so that
 * _isEnd reports completion.
 */
using UnityEngine;
using pumpkin.text;

public class MonsterSynthesizeMove {

	protected MonsterIconProf _monster = null;
	
	private AsPoint _posStart;
	private AsPoint _posMove;
	private int _count;
	private int _frame;
	
	public MonsterSynthesizeMove(MonsterIconProf monster, AsPoint start,AsPoint end, int frame)
	{
		_monster = monster;
		_posStart = start;
		_posMove = end;
		_frame = frame;
		_monster.m_pos = _posStart;
	}
	
	public MonsterIconProf m_monster
	{
		get{return _monster;}
	}

	public void release()
	{
	}

	public void resetPosition() {
		this._monster.m_pos = this._monster.globalToLayer(_posStart);
		this._monster.control();
	}

	
	public bool _isEnd()
	{
		return _monster == null;
	}

	public void control()
	{
		if(_monster != null )
		{
			// The counter increments before interpolating, so the first call already uses step 1.
			_count++;
			
			AsPoint pos = new AsPoint();
			pos.x = Interpolate.GetF(0, _frame, _posStart.x, _posMove.x, 0f, _count);
			pos.y = Interpolate.GetF(0, _frame, _posStart.y, _posMove.y, 0f, _count);
			
			_monster.m_pos =  _monster.globalToLayer(pos);
			
			// With frame 10 the icon is released on the 11th call, after which control does
			// nothing.
			if(_count == _frame+1)
			{
				_monster = null;
			}
		}
	}
}
