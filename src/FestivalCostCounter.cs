/*
 * Shows the ticket count and its cap, and the time to the next ticket. Each control call first
 * updates stamina on the profile user. It redraws the numbers only when the count or cap changed
 * since the last draw, and the -1 starting values make the constructor's first call always draw.
 * The timer and its background show only while the count is below the cap.
 */
using pumpkin.display;

/// <summary>
/// 協力対戦のチケット (スタミナ) の残りと上限、次の1枚までの時間を出す。100以上は3桁用の数字を使う
/// </summary>
public class FestivalCostCounter
{
	private DisplayObject	_nowMc;
	private DisplayObject	_maxMc;
	private DisplayObject	_now3dMc;
	private DisplayObject	_max3dMc;
	private DisplayObject	_timeText;
	private DisplayObject	_timeMc;
	private DisplayObject	_timeBgMc;
	private int				_dispNow = -1;
	private int				_dispMax = -1;
	private int				_dispSec = -1;

	public FestivalCostCounter( DisplayObject nowMc, DisplayObject maxMc, DisplayObject now3dMc, DisplayObject max3dMc, DisplayObject timeText, DisplayObject timeMc, DisplayObject timeBgMc )
	{
		_nowMc = nowMc;
		_maxMc = maxMc;
		_now3dMc = now3dMc;
		_max3dMc = max3dMc;
		_timeText = timeText;
		_timeMc = timeMc;
		_timeBgMc = timeBgMc;
		control();
	}

	public void release()
	{
		_nowMc = _maxMc = _now3dMc = _max3dMc = _timeText = _timeMc = _timeBgMc = null;
	}

	public void control()
	{
		ProfileUser user = ProfileSystem.m_profileUser;
		user.controlStamina();
		if( user.m_move != _dispNow || user.m_limitMove != _dispMax )
		{
			_dispNow = user.m_move;
			_dispMax = user.m_limitMove;
			_setNum( _nowMc, _now3dMc, _dispNow );
			_setNum( _maxMc, _max3dMc, _dispMax );
		}
		// 回復中だけ次の1枚までの時間を出す
		bool bRecover = user.m_move < user.m_limitMove;
		// Visibility is set on every call, so the timer hides as soon as the count reaches the
		// cap.
		_timeMc.visible = bRecover;
		_timeBgMc.visible = bRecover;
		int sec = bRecover ? user.getStaminaRestTime() : 0;
		if( bRecover && sec != _dispSec )
		{
			_dispSec = sec;
			// Example: 125 seconds gives "2:05".
			TextControl.setText( _timeText, string.Format( "{0}:{1:D2}", sec / 60, sec % 60 ) );
		}
	}

	private void _setNum( DisplayObject mc, DisplayObject mc3d, int num )
	{
		// 99 stays on the two-digit clip; 100 switches to the three-digit clip. The number is
		// drawn only on the clip that is visible.
		mc.visible = num <= 99;
		mc3d.visible = num > 99;
		new MCNumeric( num <= 99 ? mc : mc3d, num, true );
	}
}
