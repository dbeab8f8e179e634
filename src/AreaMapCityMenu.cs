/*
 * The town's background and menu clips are made when the object is built, but start puts them on
 * the menu layer. start also makes the exit button, and the shop button only when the town has
 * facility 1, and then runs the entry script or shows the greeting. control runs the open shop
 * once a frame, and after the exit button it sets m_bEnd. release closes the shop, deletes both
 * buttons and takes both clips off the screen.
 */
using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing town screen of the area map: the town's background and menu, the
/// greeting of the character a script set (g_townInCharId, g_townInMessage), the town's entry
/// script, its item shop (facility 1, with the goods of AreaCampFacilitiesProfile), and the exit
/// button that leaves the town (m_bOut, then m_bEnd).
/// </summary>
public class AreaMapCityMenu
{
	public delegate bool CityScriptCallback(int id);

	//! 街に入ったときに話しかけるキャラクターとその言葉 (スクリプトが決める)
	public static int g_townInCharId = -1;
	public static string g_townInMessage = null;

	private const int _FACILITY_ITEM_SHOP = 1;

	private AreaCamp _camp;
	private AreaCharWnd _charWnd;
	private CityScriptCallback _cbCityScript;
	private PriorityAreaMap _priority;
	private MovieClip _menuMc;
	private MovieClip _bgMc;
	private ButtonBase _exitButton;
	private ButtonBase _shopButton;
	private ItemMenuPrice _itemMenuPrice;
	private bool _bToolSell = true;

	public AreaMapCityMenu(AreaProfile areaProfile, AreaCamp camp, AreaCharWnd charWnd, CityScriptCallback cbCityScript, PriorityAreaMap priority, string menuFile, string maskFile, bool bDefaultBGM, ArrayList aEQuestFinish)
	{
		_camp = camp;
		_charWnd = charWnd;
		_cbCityScript = cbCityScript;
		_priority = priority;
		_bgMc = ResourceManager.getInstance().createResource("cityBgMc", menuFile);
		_menuMc = ResourceManager.getInstance().createResource("cityMenuMc", menuFile);
		// With bDefaultBGM false, the town's own bgm is played in place of the current one.
		if (!bDefaultBGM) AsSoundManager.getInstance().playBgm(camp.m_profile.m_bgm);
	}

	public bool m_bOut { get; private set; }			//!< 街を出る
	public bool m_bEnd { get; private set; }			//!< 出終わった
	public bool m_bExitGame { get; private set; }		//!< 開始画面に戻る
	public bool m_bMapOut { get; private set; }			//!< 船でエリアを出る
	public AreaMoveProfile m_areaMoveProfile { get; private set; }

	public void start()
	{
		// Both flags are cleared, so a click on exit before this start does not count.
		m_bOut = m_bEnd = false;
		Sprite menuLayer = _priority.getPriorityMc(PriorityAreaMap.PRIO_MENU);
		menuLayer.addChild(_bgMc);
		menuLayer.addChild(_menuMc);
		TextControl.setText(_menuMc.getChildByTree("nameMc.textDt"), _camp.m_profile.m_name);
		_exitButton = new ButtonBase(_menuMc.getChildByName("exitBtn"), delegate(ButtonBase b, AsPoint p) { _exit(); });
		ButtonManager.getInstance().addButton(_exitButton);
		if (_camp.m_profile.findFacilitiesProfile(_FACILITY_ITEM_SHOP) != null) {
			_shopButton = new ButtonBase(_menuMc.getChildByName("shopBtn"), delegate(ButtonBase b, AsPoint p) { _openShop(); });
			ButtonManager.getInstance().addButton(_shopButton);
		}
		// 街に入ったときのスクリプト
		uint inScript = _camp.m_profile.m_inScript;
		// A nonzero entry script takes the place of the greeting: the profile's clearInScript is
		// called before the script boots, and then the callback gets id 0.
		if (inScript != 0) {
			_camp.m_profile.clearInScript();
			EventScriptManager.getInstance().bootByEventId(inScript);
			_cbCityScript(0);
		} else if (g_townInCharId != -1) {
			_charWnd.open(g_townInMessage, g_townInCharId, 0, 0);
		}
	}

	private void _openShop()
	{
		// After enableToolSell(false), a click on the shop button does nothing.
		if (!_bToolSell) return;
		// The shop that is open is closed first, so there is never more than one ItemMenuPrice.
		exitFacilities();
		AreaCampFacilitiesProfile fac = _camp.m_profile.findFacilitiesProfile(_FACILITY_ITEM_SHOP);
		// The shop lists the facility's goods on the process layers of priority 4 and 5.
		_itemMenuPrice = new ItemMenuPrice(ProcessMain.getInstance().getPriority(4), ProcessMain.getInstance().getPriority(5), fac.m_aItem, null, null);
		_itemMenuPrice.dispItemList(1);
	}

	private void _exit()
	{
		exitFacilities();
		m_bOut = true;
	}

	//! 開いている施設を閉じる
	public void exitFacilities()
	{
		if (_itemMenuPrice != null) {
			_itemMenuPrice.removeItemList();
			_itemMenuPrice.release();
		}
		_itemMenuPrice = null;
	}

	public void enableBG(bool bEnable)
	{
		_bgMc.visible = bEnable;
	}

	//! 道具屋で売れるか
	public void enableToolSell(bool bEnable)
	{
		_bToolSell = bEnable;
	}

	public bool isBgAnimeEnd()
	{
		// True once the background clip has stopped playing.
		return !_bgMc.isPlaying;
	}

	public void control()
	{
		if (_itemMenuPrice != null) _itemMenuPrice.control();
		// The exit button sets m_bOut between frames, so m_bEnd becomes true on the next call to
		// control.
		if (m_bOut) m_bEnd = true;
	}

	public void release()
	{
		exitFacilities();
		if (_exitButton != null) ButtonManager.getInstance().delButton(_exitButton, true);
		if (_shopButton != null) ButtonManager.getInstance().delButton(_shopButton, true);
		_exitButton = _shopButton = null;
		ZnUtils.removeParent(_menuMc);
		ZnUtils.removeParent(_bgMc);
	}
}
