/*
 * Wraps an avatar movie clip and drives its labeled animations. StepMotion jumps the base clip to
 * a label and, for "item" or "command", fills an item slot or one or two text lines. endMotion
 * sends the inner "avatar" clip to its "end" label. control, called repeatedly, returns the base
 * clip to the loop label once that inner clip reports "end", if auto return is on. release
 * detaches the base clip and its effect sprite.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.text;

/// <summary>
/// 馬車のアバターへのアクセスをするクラス
/// </summary>
public class CarriageAvater {
	MovieClip _pBase;
	bool _bAutoMotionReturn;
	string _endFrameGotoLabel;	//オートマーションが行われる場合にジャンプするラベル
	Sprite _sprEffect;

	public CarriageAvater() {
		// Loads the clip from the first entry of the registration list.
		_pBase = ResourceManager.getInstance().createResource("AvatarMc", getRegistFileNameArray()[0] as string);
		// By default, finished motions return to "walk", and auto return is on.
		_endFrameGotoLabel = "walk";
		_bAutoMotionReturn = true;

		_sprEffect = new Sprite();
		_pBase.addChild(_sprEffect);
		// The effect sprite is centered horizontally using the base clip's width at construction
		// time.
		_sprEffect.x = _pBase.width / 2;
	}

	// ゲッター
	public MovieClip m_pBase		{	get { return _pBase; }	}
	/// <summary>
	/// Write-only; control reads the flag to decide whether to return to the loop label.
	/// </summary>
	public bool m_bAutoMotionReturn	{	set { _bAutoMotionReturn = value; }	}
	public Sprite m_sprEffect		{	get { return _sprEffect; }	}

	// 登録リソース
	public static ArrayList getRegistFileNameArray() {
		return new ArrayList (new string[]{
			"Carriage/carriage_avatar.swf",
		});
	}

	//--------------------------------------------------
	// ■ 機能 : リソースの開放
	//--------------------------------------------------
	public void release() {
		// Both fields are null afterwards, so calling any other method after release throws a
		// NullReferenceException.
		if (_sprEffect.parent != null){
			_sprEffect.parent.removeChild(_sprEffect);
		}
		_sprEffect = null;
		if (_pBase.parent != null){
			_pBase.parent.removeChild(_pBase);
		}
		_pBase = null;
	}

	//--------------------------------------------------
	// ■ 機能 : 各種制御を行う関数
	// 現在アバターのauto返却のみ
	// auto返却を行うには、auto返却を有効・行う場合の返却ラベルをセットしておく必要あり
	//--------------------------------------------------
	public void control() {
		// When the inner clip shows "end" while auto return is on, the base clip jumps to
		// _endFrameGotoLabel, and this repeats on each call while that label still reads "end".
		if (_bAutoMotionReturn == true) {
			if((_endFrameGotoLabel != string.Empty) && (this.isAvaterMotionStop() == true)) {
				// アニメー終了後にオートでループラベルに戻る
				ZnUtils.StopLabel(_pBase, _endFrameGotoLabel);
			}
		}
	}
	//--------------------------------------------------
	// ■ 機能 : リアクションアクションを行う
	// ・内容による文字の登録なども行う
	// ●input
	// label : 再生するラベル名
	// param : item時は表示するDisplayObject、command時は表示する文字列
	//--------------------------------------------------
	public void StepMotion(string label, object param=null) {
		// Every label jumps the base clip first; only "item" and "command" do more.
		ZnUtils.StopLabel(_pBase, label);
		if (label == "item") {
			// A parameter that is not a DisplayObject leaves the item slot untouched.
			DisplayObject item = param as DisplayObject;
			if (item != null) {
				(_pBase.getChildByTree("avatar.itemNull") as DisplayObjectContainer).addChild(item);
			}
		}
		if (label == "command") {
			// 文字列データをもらってそれを書く
			string it = param as string;
			if (it == null)		{	it = string.Empty; }
			// The parameter's string form is split on newlines. "A\nB" shows frame "n2" with both
			// lines, "A" shows frame "n1" with one field, and any third line is ignored.
			var ary = AScomp.split(AScomp.toString(param), "\n");
			if (ary.Count >= 2)
			{
				ZnUtils.StopLabel(_pBase.getChildByTree("avatar.command") as MovieClip, "n2");
				TextControl.setText(_pBase.getChildByTree("avatar.command.tacticsMess.txt1Dt") as TextField, ary[0] as string);
				TextControl.setText(_pBase.getChildByTree("avatar.command.tacticsMess.txt2Dt") as TextField, ary[1] as string);
			} else
			{
				ZnUtils.StopLabel(_pBase.getChildByTree("avatar.command") as MovieClip, "n1");
				TextControl.setText(_pBase.getChildByTree("avatar.command.tacticsMess.txtDt") as TextField, AScomp.toString(param));
			}
		}
	}
	//--------------------------------------------------
	// ■ 機能 : 現在のモーションを終了状態へ移行させる。
	//        : StepMotionを呼び出して文字などをセットした後に呼ぶ
	//--------------------------------------------------
	public void endMotion() {
		// After this call isAvaterMotionStop returns true, so the next control call returns to the
		// loop label when auto return is on.
		ZnUtils.StopLabel(_pBase.getChildByName("avatar") as MovieClip, "end");
	}

	//--------------------------------------------------
	// ■ 機能 : アバターのループに戻る指定のラベルをセットする
	// ●input label : 戻るラベル
	//--------------------------------------------------
	public void setEndFrameGotoLabel(string label) {
		// The new label takes effect at the next control call after a motion ends.
		_endFrameGotoLabel = label;
	}

	/// ベース関数
	//--------------------------------------------------
	// ■ 機能 : アバターのモーションが終了しているかどうか調べる
	//--------------------------------------------------
	public bool isAvaterMotionStop() {
		// Tests the inner "avatar" clip, not the base clip that StepMotion jumps.
		return AScomp.currentFrameLabel(_pBase.getChildByName("avatar") as MovieClip) == "end";
	}

	public AsPoint getItemNullGlobalPos() {
		// Converts the child's local origin to a global position.
		return new AsPoint(_pBase.getChildByTree("avatar.itemNull").localToGlobal(new AsPoint().v));
	}
	public AsPoint getArrowGlobalPos() {
		return new AsPoint(_pBase.getChildByTree("avatar.arrowposMc").localToGlobal(new AsPoint().v));
	}

	/// 手紙のマークを変更する
	public void changeArrowAnim(string label) {
		// Jumps the "avatar.arrowMc" clip to the given label.
		ZnUtils.StopLabel(_pBase.getChildByTree("avatar.arrowMc") as MovieClip, label);
	}
}
