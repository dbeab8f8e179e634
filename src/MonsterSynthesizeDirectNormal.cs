/*
 * Uses the seikouMc result telop with sound 48 and a stored jingle wait of 90. It also exposes the
 * message-wait and exit phases to the owner.
 */
using pumpkin.display;

public class MonsterSynthesizeDirectNormal : MonsterSynthesizeDirectBase
{
	public MonsterSynthesizeDirectNormal(Sprite spr, MovieClip baseMc, MonsterSynthesizeParam baseParam, MonsterSynthesizeParamAdd add, ButtonBase skipButton, ProfileMonsterLevelup levelUpData) : base(spr, baseMc, baseParam, add, skipButton, levelUpData)
	{
	}
	
	public override bool m_bMessageWait
	{
		get
		{
			return _phase == PHASE_MESSAGE_WAIT;
		}
	}
	
	public override bool m_bEnd
	{
		get
		{
			return _phase == PHASE_EXIT;
		}
	}
	
	public override void release()
	{
		base.release();
	}
	
	protected override void _step(int phase)
	{
		base._step(phase);
	}
		
	protected override void _control()
	{
		base._control();
	}

	protected override void _stepEndTelop()
	{
		_endTelopStart(48, 90, "seikouMc");
		base._stepEndTelop();
	}
	
	/// <summary>
	/// Runs the base skip, then shows the result telop already on stay. It also creates the
	/// experience label when the base skip left none.
	/// </summary>
	public override void skip()
	{
		base.skip();

		_createTelop("seikouMc");
		if (_expPlusMc == null) {
			_createExpPlus();
		}
	}
	
	protected override void _onSkip()
	{
		AsSoundManager.getInstance().playSe(48);
	}
}
