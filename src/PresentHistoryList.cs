/*
 * Shows a paged list of past presents taken from PresentManager, three per page, inside a
 * WindowMenu with a return button. The caller calls open and then control every frame. open moves
 * from IDLE or DONE to LOAD, which at once enters OPEN: OPEN builds page 0 and opens the menu
 * centred on x 512. control moves to SELECT once the menu is open. A decision or the return button
 * enters SELECTED, which at once switches to CLOSE, and DONE follows when the menu reports its
 * end. m_bSelectedReturn tells whether the return button ended it.
 */
using System;
using System.Collections;
using pumpkin.events;
using pumpkin.display;

public class PresentHistoryList
{
	/// <summary>
	/// Values must stay distinct, because _changePhase ignores a switch to the phase already set.
	/// </summary>
	private const int _PHASE_IDLE	 = 0;
	private const int _PHASE_LOAD	 = 1;
	private const int _PHASE_OPEN	 = 2;
	private const int _PHASE_SELECT	 = 3;
	private const int _PHASE_SELECTED= 4;
	private const int _PHASE_CLOSE	 = 5;
	private const int _PHASE_DONE	 = 6;
	
	// 文字デザイン用のパラメータ
	private static float _TEXT_SCALE_CODE			= 0.8f;		// 文字のサイズ
	private static float _TEXT_SCALE_DATE			= 0.8f;		// 文字のサイズ
	private static float _TEXT_SCALE_ITEM			= 0.8f;		// 文字のサイズ
	private static float _TEXT_SCALE_SEPARATOR		= 0.5f;		// とりあえずあわせているだけの、境界線_
	/// <summary>
	/// Only y is used; x is computed from the menu width when opening.
	/// </summary>
	private static AsPoint _LIST_MENU_POS = new AsPoint(0,20);


	private DisplayObjectContainer _parent;
	private PresentManager _presentManager;
	private ArrayList _aPresentInfo;
	private WindowMenu _listMenu;
	private WindowPageList _itemPageList;
	private WindowOuterButton _returnButton;

	private int _numPageItems;
	private int _numPage;
	private int _currentPage;
	
	private int _phase;
	
	private bool _bSelectedReturn;
	


	public PresentHistoryList(DisplayObjectContainer parent,PresentManager presentManager)
	{
		_parent = parent;
		_presentManager = presentManager;
		_aPresentInfo = _presentManager.getHistoryArray();
		_numPageItems = 3;
		// Rounds the page count up: 7 entries give (7 + 2) / 3 = 3 pages, and 0 entries give 0.
		_numPage = (_aPresentInfo.Count + (_numPageItems - 1)) / _numPageItems;
		_currentPage = 0;
		
		_phase = _PHASE_IDLE;
		
		_bSelectedReturn = false;

		// Page changes from this list arrive in _updatePageCallback with the new page index.
		_itemPageList = new WindowPageList(1,new ZnCallback.IntCallback(_updatePageCallback),_numPageItems,true);
		_returnButton = new WindowOuterButton(MessageManager.getInstance().getMessage(3),new ZnCallback.DefaultCallback(_returnButtonBacllBack),0);
		
		_listMenu = new WindowMenu(new WindowBase.DecideCallback(_listMenuDecideCallback),0,null);
		_listMenu.addWindowItem(_itemPageList,false);
		_listMenu.addWindowItem(_returnButton,false);
		
		_parent.addChild(_listMenu);
	}

	public bool m_bSelectedReturn { get { return _bSelectedReturn; } }
	
	public void release()
	{
		if (_listMenu != null ){
			_listMenu.release();
		}
		_listMenu = null;
		_itemPageList = null;
		_returnButton = null;
		_presentManager = null;
	}

	public bool open()
	{
		// Refused with false while a run is in progress, so an open call in mid-use has no effect.
		if( _phase == _PHASE_IDLE || _phase == _PHASE_DONE ){
			_bSelectedReturn = false;
			_changePhase(_PHASE_LOAD);
			return true;
		}
		return false;
	}
	
	public bool isOpen()
	{
		if( _phase == _PHASE_SELECTED )
			return true;
		return false;
	}
	
	public void retry()
	{
		if( _phase == _PHASE_SELECTED ){
			_bSelectedReturn = false;
			_listMenu.update();
			_listMenu.restart(true,false);
			_changePhase(_PHASE_SELECT);
		}
	}

	public bool isSelected()
	{
		if( _phase == _PHASE_SELECTED )
			return true;
		return false;
	}
	
	public void close()
	{
		if( _phase == _PHASE_SELECTED ){
			_changePhase(_PHASE_CLOSE);
		}
	}

	public bool isDone()
	{
		if( _phase == _PHASE_DONE ){
			return true;
		}
		return false;
	}
	
	private void _changePhase( int phase )
	{
		// Entry hooks may call this again (LOAD goes straight on to OPEN), so the nested switch
		// runs before the outer call returns.
		if (_phase != phase) {
			_phase = phase;
			switch( _phase ) {
			case _PHASE_IDLE:
				_changePhase_IDLE();
				break;
			case _PHASE_LOAD:
				_changePhase_LOAD();
				break;
			case _PHASE_OPEN:
				_changePhase_OPEN();
				break;
			case _PHASE_SELECT:
				_changePhase_SELECT();
				break;
			case _PHASE_SELECTED:
				_changePhase_SELECTED();
				break;
			case _PHASE_CLOSE:
				_changePhase_CLOSE();
				break;
			case _PHASE_DONE:
				_changePhase_DONE();
				break;
			}
		}
	}

	public void control()
	{
		switch( _phase ) {
		case _PHASE_IDLE:
			_control_IDLE();
			break;
		case _PHASE_LOAD:
			_control_LOAD();
			break;
		case _PHASE_OPEN:
			_control_OPEN();
			break;
		case _PHASE_SELECT:
			_control_SELECT();
			break;
		case _PHASE_SELECTED:
			_control_SELECTED();
			break;
		case _PHASE_CLOSE:
			_control_CLOSE();
			break;
		case _PHASE_DONE:
			_control_DONE();
			break;
		}
		
		// The menu is driven after the phase handler on every call, as long as release has not
		// nulled it.
		if (_listMenu != null ){
			_listMenu.control();
		}
	}

	private void _changePhase_IDLE()
	{
	}

	private void _control_IDLE()
	{
	}
	
	private void _changePhase_LOAD()
	{
		_changePhase(_PHASE_OPEN);
	}

	private void _control_LOAD()
	{
	}

	private void _changePhase_OPEN()
	{
		_currentPage = 0;
		_itemPageList.changeCurrentPageAndPageNumberOfPage(_currentPage,_numPage);
		_setupListByPage(0);
		
		_parent.addChild(_listMenu);
		
		// Centres the menu on 512; for example, a width of 600 gives x = 212.
		int x = AScomp.toInt(512f - _listMenu.width/2f);
		_listMenu.open(x,_LIST_MENU_POS.y,1);
	}

	private void _control_OPEN()
	{
		if( _listMenu.isOpen() ){
			_changePhase(_PHASE_SELECT);
		}
	}

	private void _changePhase_SELECT()
	{
		_bSelectedReturn = false;
	}

	private void _control_SELECT()
	{
	}

	private void _changePhase_SELECTED()
	{
		_changePhase(_PHASE_CLOSE); // add for del scene and close list
	}

	private void _control_SELECTED()
	{
	}

	private void _changePhase_CLOSE()
	{
		_listMenu.close();
	}

	private void _control_CLOSE()
	{
		// Reaching DONE lets open start the list again.
		if( _listMenu.isEnd() ){
			_changePhase(_PHASE_DONE);
		}
	}

	private void _changePhase_DONE()
	{
	}

	private void _control_DONE()
	{
	}

	private string _createSpaceString(int count,bool bUnicode)
	{
		string str = string.Empty;
		for (int i = 0 ; i < count ; ++i){
			// Builds count half-width spaces; with bUnicode they are turned into full-width ones
			// through str2zenkaku.
			str += " ";
		}
		if (bUnicode){
			str = ZnUtils.str2zenkaku(str);
		}
		return str;
	}

	private void _setupListByPage(int page)
	{
		// Each entry slot adds exactly five text rows (code line, date, three item rows) plus a
		// separator. Every page therefore has 18 rows, and empty slots get blank rows so the
		// layout does not shift.
		_itemPageList.clearItem();
		
		ArrayList list = _aPresentInfo;
		// Index of the first entry on the page, for example 6 on page 2; it advances once per
		// slot.
		int n = page*_numPageItems;
		for( int i = 0 ; i < _numPageItems ; i++ ){
			PresentInfo item = n < list.Count ? list[n] as PresentInfo : null;
			if( item == null ){
				_itemPageList.addWindowItem(new WindowText(string.Empty,_TEXT_SCALE_CODE,false,true),false);
				_itemPageList.addWindowItem(new WindowText(string.Empty,_TEXT_SCALE_DATE,false,true),false);
				_itemPageList.addWindowItem(new WindowText(string.Empty,_TEXT_SCALE_ITEM,false,true),false);
				_itemPageList.addWindowItem(new WindowText(string.Empty,_TEXT_SCALE_ITEM,false,true),false);
				_itemPageList.addWindowItem(new WindowText(string.Empty,_TEXT_SCALE_ITEM,false,true),false);
			}else{
				var str = string.Empty;
				string code = item.m_requestCode;
				float firstCode = (float)AScomp.charCodeAt( code, 0 );
				// A first character below 127 (plain ASCII) selects message 1385; any other
				// selects message 1386.
				if ( firstCode < 127f ) {
					str  = MessageManager.getInstance().getMessage( 1385 );
				} else {
					str  = MessageManager.getInstance().getMessage( 1386 );
				}
				// Labels shorter than 12 characters are padded to 12 before the present name, then
				// the whole line is made full-width.
				if( str.Length < 12 ){
					str += this._createSpaceString(12-str.Length,false);
				}
				var buf = Printf.printf("%s",item.m_name);
				string text  = str + " " + buf;
				text = ZnUtils.str2zenkaku(text);
				
				_itemPageList.addWindowItem(new WindowText(text,_TEXT_SCALE_CODE,false,true),false);
				
				int t = item.m_date;
				var d = new AsDate();
				// m_date is in seconds while AsDate takes milliseconds, hence the factor of 1000.
				// The month is zero-based, so 1 is added, and %02d pads only values below 10, so
				// the year prints whole.
				d.setTime(AScomp.toDouble(t)*1000.0);
				text = Printf.printf("%02d/%02d/%02d %02d:%02d",d.fullYear,d.month+1,d.date,d.hours,d.minutes);
				// The 13 spaces indent the date under the label column; item rows use the same
				// indent.
				text = this._createSpaceString(13,false) + text;
				text = ZnUtils.str2zenkaku(text);
				_itemPageList.addWindowItem(new WindowText(text,_TEXT_SCALE_DATE,false,true),false);
				
				ArrayList items = item.m_itemInfo;
				for( int j = 0 ; j < 3 ; j++){
					// Shows at most three items; missing ones leave blank rows.
					PresentItemInfo sItem = (items != null && j < items.Count) ? items[j] as PresentItemInfo : null;
					if( sItem == null ){
						_itemPageList.addWindowItem(new WindowText(string.Empty,_TEXT_SCALE_ITEM,false,true),false);
					}else{
						String itemName;
						String itemNum;
						int num;
						// Monster entries always show a count of 1, while items show their stored
						// num, for example 5 as " × 05".
						if( sItem.m_monsterId != 0)
						{
							// monster
							int speciesId = sItem.m_monsterId;
							var monster = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId);
							itemName = Printf.printf("[%s]",monster.m_name);
							num = 1;
							itemNum = Printf.printf(" × %02d",num);
						}
						else
						{
							// item
							var itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(sItem.m_item.item);
							itemName = Printf.printf("[%s]",itemData.m_name);
							num = sItem.m_item.num;
							itemNum = Printf.printf(" × %02d",num);
						}
						// Names shorter than 10 characters are padded to 10, so "[Potion]" (8)
						// gets 2 spaces; for 10 or 11 characters the loop runs zero times.
						if( itemName.Length < 12 ){
							itemName += this._createSpaceString(10-itemName.Length,false);
						}
						itemName = this._createSpaceString(13,false) + itemName;
						string itemText = ZnUtils.str2zenkaku(itemName + itemNum);
						_itemPageList.addWindowItem(new WindowText(itemText,_TEXT_SCALE_ITEM,false,true),false);
					}
				}
			}
			
			string sepa;
			// The last slot gets a row of spaces instead of a visible line, so every slot keeps
			// the same height.
			if( i < _numPageItems - 1 ){
				sepa = "______________________________________________________________________________________________________________";
			}else{
				sepa = "                                                                                                              ";
			}
			_itemPageList.addWindowItem(new WindowText(sepa,_TEXT_SCALE_SEPARATOR,false,true),false);
			n++;
		}
		// Runs once, after all rows are added, so the layout is computed from the full page.
		_itemPageList.updateItemsRearrangement();
	}
	
	private void _updatePageCallback(int pageNo	)
	{
		// Rebuilds the rows for the new page, then updates and restarts the menu so it shows them.
		_currentPage = pageNo;
		_setupListByPage(_currentPage);
		_listMenu.update();
		_listMenu.restart(true,false);
	}

	private void _listMenuDecideCallback(int resultFlag,int resultId)
	{
		// A decision inside the list never counts as the return button.
		_bSelectedReturn = false;
		_changePhase(_PHASE_SELECTED);
	}

	private void _returnButtonBacllBack()
	{
		_bSelectedReturn = true;
		_changePhase(_PHASE_SELECTED);
	}

	private void _itemOnMouseCallBack(WindowButtonBase item)
	{
	}

	private void _itemOffMouseCallBack(WindowButtonBase item)
	{
	}
}
