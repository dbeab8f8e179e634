/**
 * BG制御.
 * 
	カメラの移動やスケールを呼び出し側でstartEffect()してcontrol()するだけで行うクラス。
 */
public class BossEncountEffect
{
	/// <summary>
	/// control() acts only in MOVE_SCALE_OFFSET and MOVE_RETURN. isMove() is false only at
	/// MOVE_NONE, which each motion sets once its 30 frames have elapsed.
	/// </summary>
	public const int	MOVE_NONE			= 0;
	public const int	MOVE_SCALE			= 1;
	public const int	MOVE_OFFSET			= 2;
	public const int	MOVE_SCALE_OFFSET	= 3;
	public const int	MOVE_RETURN			= 4;

	public const float  ACCELE_OFFSET	= 300.0f;
	public const float  SCALE			= 0.30f;

	/*	他から参照保持	*/
	protected		BGManager			_bgManager;
	/*	他から入力	*/
	protected int				_actionMode;
	protected float				_originScale;
	protected float				_originOffset;
	protected float				_targetScale;
	protected float				_targetOffset;
	/*	    */
	protected float					_scale;
	protected float					_offsetAccel;
	protected bool					_returnFlag;
	protected bool					_endFlag;

	/*	フレームカウント	*/
	protected int		_count;
	protected int		_frame;

	/// <summary>
	/// The origin scale and offset are read from the background manager here, so the effect must be
	/// built before the background is changed.
	/// </summary>
	public BossEncountEffect(BGManager bgManager, int actionMode, float targetScale, float targetOffset)
	{
		_actionMode	= actionMode;
		_bgManager	= bgManager;

		_originScale	= bgManager.m_scale;
		_originOffset	= bgManager.m_offset;
		_targetScale	= targetScale;
		_targetOffset	= targetOffset;
		_scale			= _originOffset;
		_offsetAccel	= 0;
		if (_targetOffset != 0) {
			_offsetAccel	= ACCELE_OFFSET;
		}
	}

   	public void ScaleAndOffset(float offset)
	{
		_offsetAccel	= offset;
	}
	public bool m_ActionMode
	{
		// True when no motion is running.
		get{	return(_actionMode == MOVE_NONE);	}
	}
	public int changeAction
	{
		set{	_actionMode = value;	}
	}

	public void control()
	{
		switch (_actionMode) {
		case MOVE_SCALE_OFFSET:	_controlScaleAndOffset();	break;
		case MOVE_RETURN:		_controlReturn();			break;
		}
	}
	public bool m_returnFlag
	{
		get{	return(_returnFlag);	}
		set{	_returnFlag	= value;	}
	}
	public bool m_endFlag
	{
		get{	return(_endFlag);		}
	}
	public bool isMove()
	{
		return(_actionMode != MOVE_NONE);
	}


	//	Scale,Offset移動開始	
	public void startEffect()
	{
		_count		= 0;
		_frame		= 30;
		_actionMode	= MOVE_SCALE_OFFSET;
	}
	//	Scale,Offset移動Update	
	protected void _controlScaleAndOffset()
	{
		_count	+= ASutil.GetProgressFrame();
		//	地平線の挙動修正
		_scale	= Interpolate.GetF(0, _frame, _originScale, _targetScale, (_targetScale - _originScale) / 4, _count);
		float loc_offset = Interpolate.GetF(0, _frame, _originOffset, _targetOffset, ((_targetOffset - _originOffset) / 4), _count);
		_bgManager.setScaleAndOffset(_scale, loc_offset);

		//	終端チェック	
		if (_count >= _frame) {
			_actionMode	= MOVE_NONE;
		}
	}

	//	元の配置に戻る
	public void returnEffect(float offset)
	{
		// Only the offset origin is replaced; the scale keeps the origin captured in the
		// constructor.
		_originOffset	= offset;
		_count		= 0;
		_frame		= 30;
		_actionMode	= MOVE_RETURN;
	}
	//	Offset,Scale元のに戻る	
	protected void _controlReturn()
	{
		_count	+= ASutil.GetProgressFrame();
		//	地平線の挙動修正
		_scale	= Interpolate.GetF(_frame, 0, _originScale, _targetScale, 0, _count);
		float loc_offset	= Interpolate.GetF(_frame, 0, _originOffset, _targetOffset, 0, _count);
		_bgManager.setScaleAndOffset(_scale, loc_offset);

		//	終端チェック	
		if (_count >= _frame) {
			_actionMode	= MOVE_NONE;
		}
	}
}
