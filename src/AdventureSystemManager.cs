/*
 * Characters are stored under ids handed out by a counter that only grows. Each command looks up
 * its id and does nothing for an unknown id, while each "done" query answers true for one, so a
 * wait on a deleted character ends at once. beginUpdate, update and endUpdate each walk every
 * character once per call, and isUpdateDone is true only when every character has finished.
 */
using System.Collections.Generic;

/// <summary>
/// Stands in for the missing manager of adventure scenes: it makes the story characters
/// (AdventureCharacter) on the event clip manager, hands each script command to the character it
/// names, and holds the scene's settings (spotlight time and colour, shift time).
/// </summary>
public class AdventureSystemManager
{
	/// <summary>
	/// The emotion marks are loaded through the event clip manager by loadResourceFiles. Nothing
	/// else here loads files.
	/// </summary>
	private const string _EMOTION_FILE = "Event/manpu.swf";	// 感情表示のマーク

	private EventClipManager _eventClipManager;
	private Dictionary<int, AdventureCharacter> _aCharacter = new Dictionary<int, AdventureCharacter>();
	/// <summary>
	/// Ids start at 0 and are never reused after deleteCharacter, because this counter only
	/// increments.
	/// </summary>
	private int _nextId = 0;

	public AdventureSystemManager(EventClipManager eventClipManager)
	{
		_eventClipManager = eventClipManager;
		m_spotLightFrame = 0;
		// The spotlight-off colour starts at full 255 until setParamater index 1 changes it.
		m_spotLightOffColor = 255;
		m_shiftMoveFrame = 0;
	}

	public int m_spotLightFrame { get; private set; }		// スポットライト変化のフレーム数
	public int m_spotLightOffColor { get; private set; }	// スポットライトOFFの色(0-255)
	public int m_shiftMoveFrame { get; private set; }		// 移動指定がない時の移動フレーム数

	//! パラメータ設定 (0:スポットライトのフレーム数 1:スポットライトOFFの色 2:移動フレーム数)
	public void setParamater(int index, int value)
	{
		// Indexes other than 0, 1 and 2 are silently ignored.
		switch (index) {
		case 0: m_spotLightFrame = value; break;
		case 1: m_spotLightOffColor = value; break;
		case 2: m_shiftMoveFrame = value; break;
		}
	}

	//! 感情マークのファイルを読み込む
	public void loadResourceFiles()
	{
		_eventClipManager.loadResource(_EMOTION_FILE);
	}

	private AdventureCharacter _get(int id)
	{
		AdventureCharacter chr;
		// An unknown id gives null, and every method below treats null as "nothing to do" or
		// "already done".
		return _aCharacter.TryGetValue(id, out chr) ? chr : null;
	}

	//! キャラクタを作る(画面の左半分ならスロット0、右半分なら1)。IDを返す
	public int makeCharacter(string fileName, int chrId, int x, int y, int layer, int flipx)
	{
		int id = _nextId++;
		// The slot depends on x alone: x = 300 goes to slot 0, while x = 512 or more goes to slot
		// 1. The start position is also kept as the base for position adjustment.
		AdventureCharacter chr = new AdventureCharacter(this, chrId, (x < 512) ? 0 : 1, _eventClipManager, fileName, x, y, layer, flipx);
		chr.m_adjustPosition = new AsPoint(x, y);
		_aCharacter[id] = chr;
		return id;
	}

	public void deleteCharacter(int id)
	{
		AdventureCharacter chr = _get(id);
		if (chr == null) return;
		// The character's clips are released before it leaves the table. Deleting an id that does
		// not exist does nothing.
		chr.release();
		_aCharacter.Remove(id);
	}

	public void setSpotLightCharacter(int id, int sw)
	{
		AdventureCharacter chr = _get(id);
		// Any non-zero sw turns the spotlight on. The second argument is always 0 from here.
		if (chr != null) chr.setSpotLight(sw != 0, 0);
	}

	public bool isSetSpotLightDoneCharacter(int id)
	{
		AdventureCharacter chr = _get(id);
		return chr == null || chr.isSetSpotLightDone();
	}

	public void screenInCharacter(int id, int mode, int frame)
	{
		AdventureCharacter chr = _get(id);
		if (chr != null) chr.screenIn(mode, frame);
	}

	public void screenOutCharacter(int id, int mode, int frame)
	{
		AdventureCharacter chr = _get(id);
		if (chr != null) chr.screenOut(mode, frame);
	}

	public void offsetMoveCharacter(int id, int x, int y, int mode, int frame)
	{
		AdventureCharacter chr = _get(id);
		if (chr != null) chr.offsetMove(x, y, mode, frame);
	}

	public void palyAnimationCharacter(int id, string label, int playmode)
	{
		AdventureCharacter chr = _get(id);
		if (chr != null) chr.playAnimation(label, playmode);
	}

	public bool waitAnimationCharacter(int id, string label)
	{
		AdventureCharacter chr = _get(id);
		return chr == null || chr.waitAnimation(label);
	}

	public void setScaleCharacter(int id, float x, float y)
	{
		AdventureCharacter chr = _get(id);
		if (chr != null) chr.setScale(x, y);
	}

	public void setVisibleCharacter(int id, bool bVisible)
	{
		AdventureCharacter chr = _get(id);
		if (chr == null) return;
		if (bVisible) {
			chr.show();
		} else {
			chr.hide();
		}
	}

	public void setFadeInCharacter(int id, int frame)
	{
		AdventureCharacter chr = _get(id);
		if (chr != null) chr.fadeIn(frame);
	}

	public void setFadeOutCharacter(int id, int frame)
	{
		AdventureCharacter chr = _get(id);
		if (chr != null) chr.fadeOut(frame);
	}

	public bool isFadeDoneCharacter(int id)
	{
		AdventureCharacter chr = _get(id);
		return chr == null || chr.isFadeDone();
	}

	//! 位置設定 (basePos 0:X座標 1:Y座標 を value にする)
	public void setPositionCharacter(int id, int basePos, int value, int frame, int moveMode)
	{
		AdventureCharacter chr = _get(id);
		if (chr == null) return;
		AsPoint pos = chr.getPosition();
		// The current position is read and truncated to ints so that only one axis changes. With
		// the character at (120, 300), basePos 0 and value 400, it moves to (400, 300). Any
		// basePos other than 0 sets Y.
		int x = AScomp.toInt(pos.x);
		int y = AScomp.toInt(pos.y);
		if (basePos == 0) {
			x = value;
		} else {
			y = value;
		}
		chr.setPosition(x, y, frame, moveMode);
	}

	public bool isMoveDoneCharacter(int id)
	{
		AdventureCharacter chr = _get(id);
		return chr == null || chr.isMoveDone();
	}

	public void setEmotionCharacter(int id, int emotionIndex)
	{
		AdventureCharacter chr = _get(id);
		if (chr != null) chr.setEmotion(emotionIndex);
	}

	//! 座標調整をするか
	public void setAutomaticAdjustment(bool bAdjust)
	{
		foreach (AdventureCharacter chr in _aCharacter.Values) {
			// This only reaches characters that exist now. makeCharacter does not copy the
			// setting, so later characters keep AdventureCharacter's own default.
			chr.m_bAdjustPosition = bAdjust;
		}
	}

	//==============================================================================
	// シーンの反映
	//------------------------------------------------------------------------------
	public void beginUpdate()
	{
		foreach (AdventureCharacter chr in _aCharacter.Values) chr.beginUpdate();
	}

	public void endUpdate()
	{
		foreach (AdventureCharacter chr in _aCharacter.Values) chr.endUpdate();
	}

	public void update()
	{
		foreach (AdventureCharacter chr in _aCharacter.Values) chr.update();
	}

	public bool isUpdateDone()
	{
		foreach (AdventureCharacter chr in _aCharacter.Values) {
			// Stops at the first character still busy. With no characters at all, the result is
			// true.
			if (!chr.isUpdateDone()) return false;
		}
		return true;
	}
}
