/*
 * The phase is entered through _step and run once a frame by Control. Start enters STEP_CARRIAGE.
 * When the carriage's Control returns false, STEP_DEAD_AFT runs _stepDeadAft, which in the base
 * goes straight on to STEP_END_WAIT. After the wait, STEP_END makes Control return false. Phase
 * ids that neither switch names go to _stepAdd and _controlAdd.
 */
using System.Collections;
using pumpkin.display;

/// <summary>
/// The result screen after a quest battle. Start shows the defeated monsters and runs the
/// carriage's experience and level-up (BattleResultCarriageLvup); then the "after" step, which
/// subclasses may extend with their own steps (_stepAdd, _controlAdd, id 100 and up); then it
/// waits a moment, turns news display back on, and Control returns false when the screen is done.
/// </summary>
public class BattleResultBase : Sprite
{
	public const string SWF_PATH = "UserInterface/UI_result.swf";

	protected const int STEP_NONE = 0;
	protected const int STEP_CARRIAGE = 1;
	protected const int STEP_DEAD_AFT = 2;
	protected const int STEP_END_WAIT = 3;
	protected const int STEP_END = 4;

	/// <summary>
	/// The wait length is 15 frames counted at a 15 fps rate and converted by Calc15FrameRateTo.
	/// </summary>
	protected static readonly int _END_WAIT_FRAME = ASutil.Calc15FrameRateTo(15);

	protected BattleParam _battleParam;
	protected ArrayList _aFriendMonster;
	protected Sprite _backSp;
	protected MovieClip _resultBaseMc;
	protected BattleResultCarriageLvup _carriageLvup;
	protected int _phase = STEP_NONE;
	protected int _frame;
	/// <summary>
	/// Turned on when STEP_END_WAIT is entered; the owner reads it through m_bDisplayNews.
	/// </summary>
	protected bool _bDisplayNews;
	protected int _numKill;

	public BattleResultBase(BattleParam battleParam, ArrayList aFriendMonster, Sprite backSp)
	{
		_battleParam = battleParam;
		_aFriendMonster = aFriendMonster;
		_backSp = backSp;
		_resultBaseMc = ResourceManager.getInstance().createResource("ResultMc", SWF_PATH);
		addChild(_resultBaseMc);
		MovieClip lvupMc = _resultBaseMc.getChildByName("caravanLvMc") as MovieClip;
		_carriageLvup = new BattleResultCarriageLvup(lvupMc);
	}

	public static ArrayList getRegistFileNameArray()
	{
		return new ArrayList(new string[] { SWF_PATH, "UserInterface/UI_MonsGrowList.swf" });
	}

	public virtual void release()
	{
		if (_carriageLvup != null) {
			_carriageLvup.release();
			_carriageLvup = null;
		}
		if (parent != null) parent.removeChild(this);
		_resultBaseMc = null;
		_battleParam = null;
	}

	public bool m_bDisplayNews { get { return _bDisplayNews; } }
	public int m_numKill { get { return _numKill; } }
	public int m_phase { get { return _phase; } }

	public void Start()
	{
		_playResultBgm();
		_initKillMc();
		_step(STEP_CARRIAGE);
	}

	// 終わったら false
	public bool Control()
	{
		switch (_phase) {
		case STEP_CARRIAGE:
			if (!_carriageLvup.Control()) {
				_step(STEP_DEAD_AFT);
			}
			break;
		case STEP_END_WAIT:
			// Adds the frames that have elapsed; _step resets the counter on every phase change.
			_frame += ASutil.GetProgressFrame();
			if (_frame >= _END_WAIT_FRAME) {
				_step(STEP_END);
			}
			break;
		case STEP_END:
			// Every later call returns false as well.
			return false;
		default:
			// Also receives STEP_NONE and STEP_DEAD_AFT, so while a subclass holds STEP_DEAD_AFT,
			// _controlAdd(2) runs each frame.
			_controlAdd(_phase);
			break;
		}
		return true;
	}

	// 倒したモンスターの数を出す
	protected virtual void _initKillMc()
	{
		_numKill = _battleParam.m_resultParam.getKillMonsterArray().Count;
		DisplayObject killMc = _resultBaseMc.getChildByNameNullable("killNumMc");
		if (killMc != null) TextControl.setText(killMc, _numKill.ToString());
	}

	protected void _step(int phase)
	{
		_phase = phase;
		_frame = 0;
		switch (phase) {
		case STEP_CARRIAGE:
			_carriageLvup.start();
			break;
		case STEP_DEAD_AFT:
			_stepDeadAft();
			break;
		case STEP_END_WAIT:
			_bDisplayNews = true;
			break;
		case STEP_NONE:
		case STEP_END:
			break;
		default:
			_stepAdd(phase);
			break;
		}
	}

	// 結果画面の曲 (サブクラスが差し替える)
	protected virtual void _playResultBgm() { }
	protected virtual void _stepAdd(int phase) { }
	protected virtual void _controlAdd(int phase) { }

	protected virtual void _stepDeadAft()
	{
		// The base goes straight on to the wait; an override can delay this by calling
		// _nextStepDeadAft later.
		_nextStepDeadAft();
	}

	protected void _nextStepDeadAft()
	{
		_step(STEP_END_WAIT);
	}

	// 結果画面の index 番目のアイテム欄の位置
	public AsPoint getItemPosition(int index)
	{
		// Looks up clips named "itemNull0", "itemNull1" and so on, and returns null when that clip
		// does not exist.
		DisplayObject itemMc = _resultBaseMc.getChildByNameNullable("itemNull" + index);
		if (itemMc == null) return null;
		// Converts the item clip's local origin to global coordinates.
		return new AsPoint(itemMc.localToGlobal(new AsPoint().v));
	}
}
