/// <summary>
/// Keeps a count of one item kind and shows it as icons on two display clips, with a button on the
/// placement clip that takes one away per click. addItem raises the count on the inventory profile
/// and places an icon. The click callback lowers the count, drops the newest slotted icon and
/// passes the profile to the delete callback. control must run each frame to animate the icons and
/// discard finished overflow icons.
/// </summary>
public class ScoutItemStock {
	//-------------------------------------------------------------
	//	パブリックメソッド
	//-------------------------------------------------------------
	public delegate void DeleteCallback(ProfileItemInventory profile);
	public ScoutItemStock(pumpkin.display.MovieClip stockMc, pumpkin.display.MovieClip placeMc,ItemSpec itemSpec,DeleteCallback cbDelete) {
		_profile = new ProfileItemInventory(itemSpec.m_category,itemSpec.m_id,0,-1,0);

		_stockMc = stockMc;
		_placeMc = placeMc;

		_cbDelete = cbDelete;

		pumpkin.display.MovieClip tes = new pumpkin.display.MovieClip(); tes.name = "balloonNullMc";
		_stockMc.addChild(tes);
        pumpkin.display.MovieClip nullMc = new pumpkin.display.MovieClip();
        (_placeMc.getChildByName("meatNull1") as pumpkin.display.DisplayObjectContainer).addChild(nullMc);
        nullMc.y = 72;

        // The button must exist before visible(false) below, because that call shows, hides and
        // disables it.
        _button = new ButtonBase(placeMc, _cbClick);

		TextControl.setIdText(_placeMc.getChildByTree("foodBackIconMc.textMc.textDt"),763,false,true);
		TextControl.setIdText(_stockMc.getChildByTree("meatNameMc.textDt"),761,false,true);
		TextControl.setText(_stockMc.getChildByTree("numMc.textDt"),"0",false,true);

		_bEnable = true;
		// enable stores its argument in _bEnable, so this call leaves _bEnable false and later
		// visible(true) calls keep the button disabled until enable(true) is called.
		visible(false);

		_aItem = new System.Collections.ArrayList();
		_aAddItem = new System.Collections.ArrayList();
	}
	public ProfileItem m_profile {
		get { return _profile; }
	}
	public int m_num {
		get { return _profile.m_num; }
	}
	// 開放
	public void release() {
		ButtonManager.getInstance().delButton(_button,true);
	}
	// 肉追加
	public void addItem() {
		_profile.m_num++;

		// The first ten items each get their own slot, meatNull1 to meatNull10, and stay in
		// _aItem. From the eleventh on, icons share meatNull11 and go to _aAddItem, which control
		// prunes once they end.
		if (_profile.m_num <= 10) {
			pumpkin.display.MovieClip mc = _placeMc.getChildByName(Printf.printf("meatNull%d",_profile.m_num)) as pumpkin.display.MovieClip;
			_aItem.Add(new ScoutItemIcon2(_profile,mc));
		}
		else {
			pumpkin.display.MovieClip mc = _placeMc.getChildByName("meatNull11") as pumpkin.display.MovieClip;
			_aAddItem.Add(new ScoutItemIcon2(_profile,mc));
		}

		visible(true);

		TextControl.setText(
							_stockMc.getChildByTree("numMc.textDt"),
							ZnUtils.int2zen(_profile.m_num) + MessageManager.getInstance().getMessage(109),
							false,
							true
							);

		// Registers the button on every add, including repeated ones.
		ButtonManager.getInstance().addButton(_button,0,false);
	}
	// コントロール
	public void control() {
		foreach (ScoutItemIcon2 item in _aItem) {
			item.control();
		}
		// 肉追加アイテム用
		if (_aAddItem.Count > 0) {
			System.Collections.ArrayList aNew = new System.Collections.ArrayList();
			foreach (ScoutItemIcon2 item in _aAddItem) {
				item.control();

				if (item.m_bEnd) {
					item.release();
				}
				else {
					aNew.Add(item);
				}
			}
			_aAddItem = aNew;
		}
	}
	// リセット
	public void reset() {
		foreach (ScoutItemIcon2 item in _aItem) {
			item.release();
		}
		_aItem = new System.Collections.ArrayList();

		foreach (ScoutItemIcon2 item in _aAddItem) {
			item.release();
		}
		_aAddItem = new System.Collections.ArrayList();

		_profile.m_num = 0;
		visible(false);
	}
	// 所持アイテムMCの配列を取得する
	public System.Collections.ArrayList getItemIconArray() {
		// Shallow copy: callers can change the list without touching _aItem, but they share the
		// icon objects.
		return _aItem.Clone() as System.Collections.ArrayList;
	}
	// アニメ中かどうか
	public bool m_bAnime {
		get {
			foreach (ScoutItemIcon2 item in _aItem) {
				if (item.m_bAnimeEnd == false) {
					return true;
				}
			}
			foreach (ScoutItemIcon2 item in _aAddItem) {
				if (item.m_bAnimeEnd == false) {
					return true;
				}
			}
			return false;
		}
	}
	// ON/OFF
	public void enable(bool bEnable) {
		_button.enable(bEnable);
		_bEnable = bEnable;
		if (m_num == 0) {
			bEnable = false;
		}
	}
	// 表示・非表示
	public void visible(bool bVisible) {
		// The background icon needs both visibility and a count above zero.
		_placeMc.getChildByName("foodBackIconMc").visible = (bVisible && _profile.m_num > 0);
		_stockMc.visible = bVisible;
		_button.visible(bVisible);
		enable(_bEnable && bVisible);
	}
	// マウスが当たっているかどうか
	public bool isHit() {
		// Unlike m_bMouseOn, a disabled button never counts as a hit.
		if (_button.isEnable()) {
			return _button.isOnMouse();
		}
		return false;
	}
	// マウスがのっているかどうか
	public bool m_bMouseOn {
		get { return _button.isOnMouse(); }
	}

	//-------------------------------------------------------------
	//	ボタンコールバック
	//-------------------------------------------------------------
	private void _cbClick(ButtonBase button,AsPoint pt) {
		// 持っていれば削除する
		if (_profile.m_num > 0) {

			// 肉はその場に残さない
			if (_profile.m_num <= 10) {
				// Only reached with ten or fewer items. With a count of 11, the newest icon is an
				// overflow one in _aAddItem, so nothing is removed here and the count just drops
				// to 10.
				ScoutItemIcon2 item = _aItem[_aItem.Count-1] as ScoutItemIcon2;
				_aItem.RemoveAt(_aItem.Count-1);
				item.release();
			}

			_profile.m_num--;

			// At zero the stock hides and its button leaves the manager. The next addItem
			// registers it again.
			if (_profile.m_num == 0) {
				visible(false);
				ButtonManager.getInstance().delButton(_button,true);
			}
			TextControl.setText(
								_stockMc.getChildByTree("numMc.textDt"),
								_profile.m_num.ToString() + MessageManager.getInstance().getMessage(109),
								false,
								true
								);

			if (_cbDelete != null) {
				_cbDelete(_profile);
			}
		}
	}

	//-------------------------------------------------------------
	//	インスタンス変数定義
	//-------------------------------------------------------------
	// プロフィール
	private ProfileItemInventory _profile;
	// MC
	private pumpkin.display.MovieClip _stockMc;
	private pumpkin.display.MovieClip _placeMc;

	// ボタン
	private ButtonBase _button;


	// アイコン
	private System.Collections.ArrayList _aItem;

	// 追加肉
	private System.Collections.ArrayList _aAddItem;

	// 削除された時のコールバック
	private DeleteCallback _cbDelete;

	/// <summary>
	/// Last requested enable state; visible combines it with the visibility flag.
	/// </summary>
	private bool _bEnable;
}
