using System.Collections;
using pumpkin.display;

/// <summary>
/// pd
/// </summary>
public class StatusParadePower
{
	/// <summary>
	/// 何フレームでアニメーションするか
	/// </summary>
	private	const	int		_ANIM_FRAME		= 3;			// 何フレームでアニメーションするか

	/// <summary>
	/// 設定クリップ
	/// </summary>
	private	MovieClip		_mc;							// 設定クリップ

	/// <summary>
	/// 数値設定
	/// </summary>
	private	MCNumeric		_counter;						// 数値設定

	/// <summary>
	/// pow
	/// </summary>
	protected	int			_pow;							// pow

	/// <summary>
	/// フォーメーション中
	/// </summary>
	private	bool			_bFormation;					// フォーメーション中
	
	// <summary>
	/// Constructor
	/// </summary>
	public StatusParadePower(DisplayObjectContainer parent, AsPoint pos)
	{
		_mc		= (MovieClip)ResourceManager.getInstance().createResource("paradePowerMc", StatusBar.m_swfPath);
		_mc.x	= pos.x;		_mc.y	= pos.y;
		parent.addChild(_mc);
		
		// The counter starts at the current total, so nothing animates at construction.
		_pow	= _getParadePower();
		_counter	= new MCNumeric(_mc, _pow, false, 0, null);
	}

	/// <summary>
	/// bf
	/// </summary>
	public	bool	m_bFormation	{ get { return _bFormation; } set { _bFormation = value; } }
	/// <summary>
	/// ba
	/// </summary>
	public	bool	m_bAnime	{ get { return _counter != null ? _counter.m_bAnime : false; } }
	/// <summary>
	/// release
	/// </summary>
	public	void	release()
	{
		// The counter is dropped without a Release call, and a second call throws because _mc is
		// null.
		_mc.removeParent();		_mc		= null;			_counter	= null;
	}
	
	/// <summary>
	/// control
	/// </summary>
	public	void	control()
	{
		// While a formation is being edited, the profile total is not read; updateFormation sets
		// the value instead.
		if (_bFormation == false)
		{
			int	pow		= _getParadePower();
			if (pow != _pow)
			{
				_updateFrameAnim(_pow, pow);
	
				_pow	= pow;
			}
		}

		if (_counter != null)
		{
			_counter.control();
		}
	}

	/// <summary>
	/// pd取得
	/// </summary>
	/// <returns></returns>
	private	int	_getParadePower()
	{
		int sum = 0;
		foreach (ProfileMonster monster in ProfileSystem.m_profileUser.m_aMonsterList)
		{
			if (monster.m_bCarriageParty == true)
			{
				// Only monsters flagged m_bCarriageParty count. Each adds its total HP plus total
				// attack.
				sum += _getPower(monster);
			}
		}

		return sum;
	}

	protected int _getPower(ProfileMonster prof)
	{
		return prof.m_totalHp + prof.m_totalAtk;
	}
	
	/// <summary>
	/// フォーメーション時のpd更新
	/// </summary>
	/// <param name="aMonsFormation"></param>
	public	void	updateFormation(ArrayList aMonsFormation)
	{
		var	sum		= 0;
		foreach (MonsterFormation formMon in aMonsFormation)
		{
			sum += _getPower(formMon.m_profMons);
		}

		// The formation sum becomes the new _pow, so the profile total then differs from it and
		// animates back once formation mode ends.
		_updateFrameAnim(_pow, sum);

		_pow	= sum;
	}
	
	/// <summary>
	/// 数値アニメーション
	/// </summary>
	/// <param name="startPow"></param>
	/// <param name="endPow"></param>
	protected void	_updateFrameAnim(int startPow, int endPow)
	{
		// When the value is unchanged, the running animation is left alone.
		if (startPow == endPow) { return; }

		_counter.ResetAnimation();
		_counter.AddAnimation(startPow, endPow, _ANIM_FRAME);
	}
}
