/*
 * Drives an on-screen percentage meter made of a three-digit counter, a coloured bar whose length
 * follows the counter, and a separate plus/minus delta readout. The setters only store a target in
 * _percent and raise _bUpdate. control() has to run every frame: it starts a counting animation
 * toward the target, then redraws the colour and the bar from the value the counter currently
 * shows. _orgPercent is the base that the delta readout is measured against, and resetPer()
 * returns the target to it.
 */
using System.Linq;

using pumpkin.display;
using pumpkin.display2;
using pumpkin.swf;
using pumpkin.geom;

using UnityEngine;

public class ScoutMeter {
	private MovieClip _baseMc;		// メーター格納Mc
	private MovieClip _meterMc;
	private int _orgPercent;	// 初期数値
	private int _percent;		// 現在値

	private MCNumeric _numPercent;

	private int _plus;			// パーセントプラス値
	private MCNumeric _plusPercent;

	private	bool	_bUpdate;
	/// <summary>
	/// Number of frames the counter takes to count from its shown value to a new target.
	/// </summary>
	public static int METER_ANIME_FRAME = 3;

	// --------------------------------
	// プロパティ呼び出し
	// --------------------------------
	public	int	m_per	{ get { return _percent; } }
	public	int	m_basePer	{
		get { return _orgPercent; }
		// Changes only the base used by later delta readouts and resetPer; nothing on screen
		// changes until one of those runs.
		set { _orgPercent = value; }
	}

	// --------------------------------
	// 終了
	// --------------------------------
	public void release() {
	}
	
	// --------------------------------
	// 初期化
	// --------------------------------
	public ScoutMeter(MovieClip baseMc, float per) {
		_baseMc = baseMc;
		_meterMc	= _baseMc.getChildByName("scoutmeterAnimMc") as MovieClip;
		_orgPercent	= _percent = AScomp.toInt( per );

		// 数値とパーセント値生成
		_numPercent	= new MCNumeric( _meterMc.getChildByName("percentNumMc"), _percent );
		_numPercent.SetShowZero(3);
		_plusPercent= new MCNumeric( _meterMc.getChildByName("percentPlusMc"), 0 );
		_plusPercent.SetShowZero(3);
		// The delta readout starts hidden; only the disp/set plus and minus methods show it.
		_meterMc.getChildByName("percentPlusMc"	).visible	= false;

		// Paints the colour and bar for the initial value, so the meter is correct before the
		// first control() call.
		_update();
	}
	// --------------------------------
	// 表示設定
	// --------------------------------
	public void visible(bool bVisible) {
		if (bVisible == true) {
			ZnUtils.playLabel(_baseMc, "in");
		} else {
			ZnUtils.playLabel(_baseMc,"out");
		}
	}

	// --------------------------------
	// メーター設定
	// --------------------------------
	public void setMeter(float per) {
		_bUpdate	= true;
		// Nothing is redrawn here; the counting animation starts on the next control().
		_percent = AScomp.toInt( per );
	}

	// -------------------------------------
	// スケール設定
	// -------------------------------------
	public void setScale(float scale) {
		_baseMc.scaleX = _baseMc.scaleY = scale;
	}

	// --------------------------------
	// 処理と描画
	// --------------------------------
	public void control() {
		if (_bUpdate == true) {
			_numPercent.ResetAnimation();
			// 表示
			int	rankTemp	= Mathf.Min(999,_percent);
			// Animates from the value on screen now, so a target change in mid-animation continues
			// from the in-between number instead of jumping.
			_numPercent.AddAnimation( AScomp.toInt( _numPercent.GetNumeric() ), rankTemp, METER_ANIME_FRAME );
			_bUpdate	= false;
		}
		// Advances the counter animation one step; _update then reads the new value for the colour
		// and bar.
		_numPercent.control();
		_update();
	}

	// --------------------------------
	// 数値を原点に戻す
	// --------------------------------
	public void resetPer() {
		_meterMc.getChildByName("percentPlusMc").visible = false;
		_percent = _orgPercent;
		_bUpdate	= true;
	}

	// --------------------------------
	// プラス値非表示
	// --------------------------------
	public void dispReset() {
		_meterMc.getChildByName("percentPlusMc").visible = false;
	}
	// --------------------------------
	// プラス値表示
	// --------------------------------
	public void dispPlus(int percent) {
		_meterMc.getChildByName("percentPlusMc").visible = true;
		ZnUtils.StopLabel( _meterMc.getChildByTree("percentPlusMc.typeMc"),"plus");
		// Shows the difference from the base without moving the meter target, e.g. base 300 and
		// percent 450 show 150.
		_plusPercent.SetNumeric( percent - _orgPercent );
	}

	// --------------------------------
	// マイナス表示
	// --------------------------------
	public void dispMinus(int percent) {
		// A value of zero or below hides the delta instead of showing a minus amount.
		if (percent > 0) {
			_meterMc.getChildByName("percentPlusMc").visible = true;
			ZnUtils.StopLabel( _meterMc.getChildByTree("percentPlusMc.typeMc"),"minus");
			_plusPercent.SetNumeric( _orgPercent - percent );
		} else {
			_meterMc.getChildByName("percentPlusMc").visible = false;
		}
	}

	// --------------------------------
	// プラス値設定
	// --------------------------------
	public void setPlus(int percent) {
		_meterMc.getChildByName("percentPlusMc").visible = true;
		ZnUtils.StopLabel( _meterMc.getChildByTree("percentPlusMc.typeMc"),"plus");
		_plusPercent.SetNumeric( percent - _orgPercent );
		// Unlike dispPlus, this also moves the target, so the counter animates to percent on the
		// next control().
		_percent = percent;
		_bUpdate	= true;
	}

	// --------------------------------
	// マイナス値設定
	// --------------------------------
	public void setMinus(int percent) {
		if (percent > 0) {
			_meterMc.getChildByName("percentPlusMc").visible = true;
			ZnUtils.StopLabel( _meterMc.getChildByTree("percentPlusMc.typeMc"),"minus");
			_plusPercent.SetNumeric( _orgPercent - percent );
			_percent = percent;
		} else {
			// A non-positive total falls back to the base value and hides the delta.
			resetPer();
		}
		_bUpdate	= true;
	}

	// --------------------------------
	// 表示描画
	// --------------------------------
	private void _update() {
		// 色
		int	value	= AScomp.toInt( _numPercent.GetNumeric() );
		// Thresholds on the shown value: below 250 is blue, 250 to 499 cyan, 500 to 749 green, 750
		// to 998 orange, and 999 or more red.
		if (value < 250) {
			ZnUtils.StopLabel( _meterMc, "color_blue" );
		} else if (value < 500) {
			ZnUtils.StopLabel( _meterMc, "color_cyan" );
		} else if (value < 750) {
			ZnUtils.StopLabel( _meterMc, "color_green" );
		} else if (value < 999) {
			ZnUtils.StopLabel( _meterMc, "color_orenge" );
		} else if (_meterMc.currentLabel != "color_red") {
			ZnUtils.playLabel( _meterMc, "color_red" );
		}

		// 線の長さ
		int totalFrame	= (((_meterMc.getChildByName("meterMc") as MovieClip).totalFrames * value)	/ 1000) + 1;
		ZnUtils.StopLabel( _meterMc.getChildByName("meterMc"), totalFrame );
	}

}
