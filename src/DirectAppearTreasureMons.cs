/*
 * Zooms in on a wild monster as it appears in a treasure quest and overlays a caption naming it.
 * The zoom's starting size follows the background's screen scale. When the inherited zoom-in step
 * runs, the caption clip is loaded from the path getSwfPath returns and handed to the battle
 * effect manager.
 */
using System.Collections;

/// <summary>
/// 野生出現時にズームイン演出をするもの.(宝箱系クエスト用).
/// </summary>
public class DirectAppearTreasureMons : DirectFocusMonster
{
	/** 発生中演出. */
	protected const int ID_CAPTION_OUTBREAK_MESSAGE = 0;
	/** エフェクト:メッセージ表示. */
	protected EffectOneMcAndMessage _effMessage;

	// ======================================================
	// 初期化
	// ======================================================
	//--------------------------------------------------------------------
	public DirectAppearTreasureMons(
		BattleParam battleParam, CreatureManager creatureManager, BattleMonster mons) :
		base(battleParam, creatureManager, mons)
	{}

	//--------------------------------------------------------------------
	public static ArrayList getSwfPath()
	{
		// Only one entry is listed, and _changeZoomIn loads index 0 as the file holding the
		// OutbreakMessageMc clip.
		ArrayList ret = new ArrayList(new string[]{
			"Caption/CaptionEncountMessage.swf"
		});

		return ret;
	}


	// ======================================================
	// ズームインの演出
	// ======================================================
	//--------------------------------------------------------------------
	// ズーム元となるサイズを算出するのに使用する.
	protected override float m_zoomInScale {
		get { return _battleParam.m_bgManager.m_bgInfo.m_screenScale; }
	}


	//--------------------------------------------------------------------
	// ズームインの演出
	//--------------------------------------------------------------------
	protected override void _changeZoomIn()
	{
		// The base zoom-in runs first, and the caption is then layered over it.
		base._changeZoomIn();

		// モンスターを取得
		BattleMonster mons = _creatureManager.getMonster(_monsUniqId);
		// If no monster is found under the stored id, no caption is shown and _effMessage keeps
		// its earlier value.
		if( null!=mons )
		{
			// 発生中メッセージ.
			string msg = MessageManager.getInstance().getMessage(985);
			// The global flag makes every monster placeholder in the message become the species
			// name.
			msg = AScomp.replace(msg, new RegexPack("/monster/", "g"), mons.m_profMons.m_profSpecies.m_name);

			// メッセージエフェクト作成.
			pumpkin.display.Sprite spr = _battleParam.getPrioritySpr(113);	// モンスター発生断末魔エフェクト用プライオリティ
			pumpkin.display.MovieClip mvMsg =
				ResourceManager.getInstance().createResource("OutbreakMessageMc", (string)getSwfPath()[0]);
			_effMessage = new EffectOneMcAndMessage(msg, mvMsg, spr, null);

			// エフェクトマネージャに追加.
			_battleParam.m_effectManager.addEffect(_effMessage);
			_effMessage.playIn();
		}
	}
}
