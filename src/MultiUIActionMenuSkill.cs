/*
 * Builds a skill list menu. _resetSkill turns a SkillBase array into SkillInfo entries and makes
 * one button per entry, placed in the clip's numbered commandBtn slots, so that _skillList and
 * _buttonList stay index-aligned. open() fills each button's texts and icons through _update and
 * plays the in-animation. Picking a skill either fires target-select events at once or swaps that
 * button for a decide button. UpdateCanUseSkillEvent rebuilds the buttons when the skill ids
 * change and refreshes the per-skill flags. _updateButton gates the manager on m_bEnabled, the
 * palette event and the opened flag, and the cancel wall also needs _bEnableCancel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class MultiUIActionMenuSkill : MultiUIContainer
{
	private ButtonManager _buttonManager = null;
	private InStayOutClip _isoClip = null;
	
	/// <summary>
	/// Entry i matches _buttonList[i]. The button handler and _update both rely on this to map a
	/// button to its skill.
	/// </summary>
	private List<SkillInfo> _skillList = new List<SkillInfo>();
	private SkillInfo _selectedSkillInfo = null;
	
	private bool _bEnableButton = false;
	private bool _bOpened = false;
	
	private bool _bCanDecide = false;
	
	private bool _bEnableCancel = false;
	private ButtonWall _cancelButton = null;
	
	private List<ButtonBase> _buttonList = new List<ButtonBase>();
	private ButtonBase _decideButton = null;
	private InStayOutClip _decideISOClip = null;
	private List<IconImage> _iconImageList = new List<IconImage>();
	
	/// <summary>
	/// Pairs a file name with its loader, so _update can keep a loader when the same file lands in
	/// the same icon slot again.
	/// </summary>
	private class IconImage
	{
		public string fileName;
		public PngImageLoader loader;
		
		public IconImage( string n )
		{
			fileName = n;
			loader = new PngImageLoader( n, delegate( PngImageLoader l ){}, null );
		}
		
		public void release()
		{
			if( loader != null ) loader.release();
			loader = null;
		}
	}
	
	/// <summary>
	/// Holds per-button display data. m_bCanUse, m_bCanDecide and m_sealText are writable because
	/// _updateCanUseSkill overwrites them in place; the other values are fixed when _resetSkill
	/// builds the entry.
	/// </summary>
	private class SkillInfo
	{
		public SkillInfo( int id, string name, string needMp, bool bCanUse, bool bCanDecide, string sealText, List<string> aIconFileName, bool bNeedTarget, string boundText )
		{
			m_id = id;
			m_name = name;
			m_needMp = needMp;
			m_bCanUse = bCanUse;
			m_bCanDecide = bCanDecide;
			m_sealText = sealText;
			m_aIconFileName = aIconFileName;
			m_bNeedTarget = bNeedTarget;
			m_boundText = boundText;
		}
		
		public int m_id {
			get;
			private set;
		}
		
		public string m_name {
			get;
			private set;
		}
		
		public string m_needMp {
			get;
			private set;
		}
		
		public List<string> m_aIconFileName {
			get;
			private set;
		}
		
		public bool m_bNeedTarget {
			get;
			private set;
		}
		
		public bool m_bCanUse {
			get;
			set;
		}
		
		public bool m_bCanDecide {
			get;
			set;
		}
		
		public string m_sealText {
			get;
			set;
		}
		
		public string m_boundText {
			get;
			private set;
		}
	}
	
	public MultiUIActionMenuSkill( MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent, SkillBase[] aSkillBase ) : base( trigger )
	{
		_buttonManager = new ButtonManager();
		_buttonManager.initialize( MultiUIConfig.INPUT_LEVEL );
		_buttonManager.enable( false );
		
		// cancel
		_cancelButton = new ButtonWall( delegate( ButtonBase b, AsPoint p ){
			_forceClose();
			fireEvent( new MultiUIEvent.OpenActionSkillMenuCommandEvent( true ) );
		}, MultiUIConfig.INPUT_LEVEL );
		_buttonManager.addButton( _cancelButton, MultiUIConfig.INPUT_LEVEL, false );
		
		_isoClip = new InStayOutClip( ResourceManager.getInstance().createResource( "SelectSkillMc", MultiUIConfig.UI_MultiParade ), false );
		parent.addChild( _isoClip.m_mc );
		
		_resetSkill( aSkillBase );
	}
	
	private void _releaseSkillButton()
	{
		// Each skill button is detached from its slot, unregistered and released, and the list is
		// cleared afterwards so _resetSkill can refill it.
		_buttonList.ForEach( delegate( ButtonBase a ){
			if( a.movie.parent != null ) a.movie.parent.removeChild( a.movie );
			if( _buttonManager != null ) _buttonManager.delButton( a );
			a.release();
		});
		
		_buttonList.Clear();
	}
	
	private void _resetSkill( SkillBase[] aSkillBase )
	{
		// The decide button sits inside a skill slot, so it is removed before the skill buttons
		// are torn down.
		_releaseDecideButton();
		_releaseSkillButton();
		
		_skillList.Clear();
		
		foreach( SkillBase b in aSkillBase ){
			List<string> aIconFileName = new List<string>();
			if( !string.IsNullOrEmpty( b.m_skillParam.m_hierarchyIconFileName ) ) aIconFileName.Add( b.m_skillParam.m_hierarchyIconFileName );
			if( !string.IsNullOrEmpty( b.m_skillParam.m_regist1IconFileName ) ) aIconFileName.Add( b.m_skillParam.m_regist1IconFileName );
			if( !string.IsNullOrEmpty( b.m_skillParam.m_regist2IconFileName ) ) aIconFileName.Add( b.m_skillParam.m_regist2IconFileName );
			
			int needMp = b.calcExpendMp();
			int needRecastMp = b.calcNeedMp();
			// When the expend cost and the needed cost differ, message 2562 is shown in place of a
			// number. For example, costs 10 and 10 give "10", while 10 and 15 give the message
			// text.
			string needMpText = ( needMp == needRecastMp ? needMp.ToString() : MessageManager.getInstance().getMessage( 2562 ) );
			
			// A SkillBase with id 70 shows message 2563 instead, overriding the text chosen above.
			if( b.m_id == 70 ) needMpText = MessageManager.getInstance().getMessage( 2563 );
			
			// Every entry starts usable and decidable with no seal text; _updateCanUseSkill later
			// sets the real values.
			_skillList.Add( new SkillInfo( b.m_skillParam.m_id, b.m_skillParam.m_name, needMpText, true, true, string.Empty, aIconFileName, b.m_skillParam.m_bNeedTarget, b.m_skillParam.m_boundText ) );
		}

		// buttonの生成
		if( 0 < _skillList.Count ){
			// btnMc is stopped at the label given by the skill count before the commandBtnN slots
			// are looked up in it.
			ZnUtils.StopLabel( (_isoClip.m_mc as DisplayObjectContainer).getChildByTree( "btnMc" ), _skillList.Count );

			for( int i = 0 ; i < _skillList.Count ; i++ ){
				DisplayObjectContainer dummyMc = ( (_isoClip.m_mc as DisplayObjectContainer).getChildByTreeNullable( string.Format( "btnMc.commandBtn{0}", i + 1 ) ) as DisplayObjectContainer );
				// A missing slot drops the skill and retries the same index, so every later skill
				// also finds no slot. For example, five skills with only commandBtn1 to
				// commandBtn3 present leave three skills and three buttons, still aligned.
				if( dummyMc == null ){
					_skillList.RemoveAt( i );
					i--;
					continue;
				}
	
				_buttonList.Add( new ButtonBase( ResourceManager.getInstance().createResource( "SelectSkillBtn", MultiUIConfig.UI_MultiParade ), _skillButtonHandler, null, null, null ) );
				// _buttonList[i] is the button just added, because each loop pass adds at most one
				// button.
				_buttonManager.addButton( _buttonList[i], MultiUIConfig.INPUT_LEVEL, false );

				// dummyからボタンを置き換え
				dummyMc.addChild( _buttonList[i].movie );
			}
		}
	}
	
	public override void release()
	{
		// _forceClose goes first because it uses _isoClip and the decide button while both are
		// still live.
		_forceClose();
		_releaseDecideButton();
		_releaseSkillButton();
		_releaseIcon();
		
		_skillList.Clear();
		
		if( _buttonManager != null ) _buttonManager.finalize();
		_buttonManager = null;
		
		 
		base.release();
	}
	
	public override bool onEvent( MultiUIEvent.IMultiUIEvent e )
	{
		if( e is MultiUIEvent.OpenActionSkillMenuCommandEvent ){
			_forceClose();
		}
		else if( e is MultiUIEvent.UpdateCanUseSkillEvent ){
			// This is read before the update, so a decide button that existed beforehand still
			// triggers TargetSelectCancelEvent, even if _resetSkill removes it.
			bool bDecidePending = ( _decideISOClip != null );
			_updateCanUseSkill( ( e as MultiUIEvent.UpdateCanUseSkillEvent ).m_skillInfoList );
			if( bDecidePending ) fireEvent( new MultiUIEvent.TargetSelectCancelEvent() );
		}
		else if( e is MultiUIEvent.EnableCommandPaletteEvent ){
			_bEnableButton = ( e as MultiUIEvent.EnableCommandPaletteEvent ).m_bEnable;
			_updateButton();
		}
		
		return base.onEvent( e );
	}
	
	
	public bool m_bHasSkill {
		get { return 0 < _skillList.Count; }
	}
	
	public void open()
	{
		// Texts and icons are refreshed before the in-animation. Buttons and cancel become active
		// only in the completion callback, while CloseEmoteMenu is fired right away.
		_update();
		
		_isoClip.startIn( delegate( InStayOutClip isoc ){
			_bOpened = true;
			_bEnableCancel = true;
			
			_updateButton();
		}, false );
		
		fireEvent( new MultiUIEvent.CloseEmoteMenu() );
	}
	
	private void _forceClose()
	{
		// Clearing the selection and the decide button means the next open() starts from the plain
		// skill list.
		_selectedSkillInfo = null;
		_bOpened = false;
		_bEnableCancel = false;
		_releaseDecideButton();
		_updateButton();
		
		if( _isoClip.m_bCanOutAnim ){
			_isoClip.startOut( null, true );
		}
	}
	
	private void _update()
	{
		// Each button has up to three icon holders, so icon files beyond the third are not shown.
		List<string> aIconSetName = new List<string>(){ "iconSetMc", "iconSet2Mc", "iconSet3Mc" };
		
		// iconIndex runs across all buttons, so _iconImageList slots are shared. For example,
		// skill A with icons x and y and skill B with icon z use slots 0, 1 and 2. A slot keeps
		// its loader when the file name matches; otherwise the old loader is released and
		// replaced.
		int iconIndex = 0;
		for( int i = 0 ; i < _skillList.Count ; i++ ){
			MovieClip mc = _buttonList[i].movie as MovieClip;
			SkillInfo info = _skillList[i];
			
			TextControl.setText( mc.getChildByTree( "textMc.textDt" ), info.m_name );
			TextControl.setText( mc.getChildByTree( "effectAreaTitleMc.textDt" ), info.m_boundText );
			TextControl.setIdText( mc.getChildByTree( "mpCostTitleMc.textDt" ), 2547 );
			TextControl.setText( mc.getChildByTree( "mpCostNumMc.textDt" ), info.m_needMp );

			( mc.getChildByTree( "SealSkillMc" ) ).visible = !string.IsNullOrEmpty( info.m_sealText );
			if( !string.IsNullOrEmpty( info.m_sealText ) ) TextControl.setText( mc.getChildByTree( "SealSkillMc.textMc.textDt" ), info.m_sealText );

			// This also re-enables and shows a button that _skillButtonHandler hid for a decide
			// button.
			_buttonList[i].enable( info.m_bCanUse );
			_buttonList[i].visible( true );
			( mc.getChildByTree( "selectMc" ) ).visible = false;

			int index = 0;
			aIconSetName.ForEach( delegate( string nullName ){
				DisplayObjectContainer iconSet = ( mc.getChildByTree( nullName ) as DisplayObjectContainer );
				
				// Holders are emptied each pass, so a button whose skill now has fewer icons keeps
				// no leftover ones.
				ZnUtils.removeMcAllChild( iconSet );
				
				string fileName = ( index < info.m_aIconFileName.Count ? info.m_aIconFileName[index] : null );
				if( !string.IsNullOrEmpty( fileName ) ){
					if( _iconImageList.Count <= iconIndex ){
						_iconImageList.Add( new IconImage( fileName ) );
					}
					else{
						if( _iconImageList[iconIndex].fileName != fileName ){
							_iconImageList[iconIndex].release();
							_iconImageList[iconIndex] = new IconImage( fileName );
						}
					}
					
					// ここで追加
					iconSet.addChild( _iconImageList[iconIndex].loader );
					iconIndex++;
				}
				
				index++;
			});
		}
	}
	
	private void _releaseIcon()
	{
		_iconImageList.ForEach( delegate( IconImage a ){
			a.loader.release();
		} );
		
		_iconImageList.Clear();
	}
	
	public override bool m_bEnabled {
		get { return base.m_bEnabled; }
		set
		{
			base.m_bEnabled = value;
			_updateButton();
		}
	}
	
	
	private void _skillButtonHandler( ButtonBase button, AsPoint pos )
	{
		// Cancel is switched off as soon as a skill is picked and stays off until _forceClose and
		// open() run again.
		_bEnableCancel = false;
		_updateButton();
		
		// _update restores any button hidden for an earlier decide button, and
		// _releaseDecideButton then removes that decide button.
		_update();
		_releaseDecideButton();

		// The selected skill is found by the button's index, relying on _buttonList and _skillList
		// sharing indexes.
		_selectedSkillInfo = _skillList[ _buttonList.IndexOf( button ) ];
		bool bNeedTarget = _selectedSkillInfo.m_bNeedTarget;
		// Skill id 130 is handled as not needing a target, so it takes the else branch, which also
		// fires TargetResetEvent for it.
		if( _selectedSkillInfo.m_id == 130 ) bNeedTarget = false;

		// ターゲット選択が必要な場合は、決定ボタン表示が必要なため
		if( bNeedTarget ){
			// The decide clip goes into the chosen skill's slot while that skill's button is
			// hidden and disabled, so it appears in the button's place.
			_decideISOClip = new InStayOutClip( ResourceManager.getInstance().createResource( "commandDecisionBtnMc", MultiUIConfig.UI_MultiParade ), true );
			
			int index = _buttonList.IndexOf( button );
			_buttonList[ index ].enable( false );
			_buttonList[ index ].visible( false );

			DisplayObjectContainer dummyMc = ( (_isoClip.m_mc as DisplayObjectContainer).getChildByTree( string.Format( "btnMc.commandBtn{0}", _buttonList.IndexOf(button) + 1 ) ) as DisplayObjectContainer );
			dummyMc.addChild( _decideISOClip.m_mc );
			
			_decideButton = new ButtonBase( ( _decideISOClip.m_mc as DisplayObjectContainer ).getChildByTree( "btn" ), _skillDecideHandler, null, null, null );
			TextControl.setText( ( _decideISOClip.m_mc as DisplayObjectContainer ).getChildByTree( "SkillNameMc.textMc.textDt" ), _selectedSkillInfo.m_name );
			TextControl.setIdText( ( _decideButton.movie as DisplayObjectContainer ).getChildByTree( "textMc.textDt" ), 9 );
			_decideButton.enable( _selectedSkillInfo.m_bCanDecide );
			_buttonManager.addButton( _decideButton, MultiUIConfig.INPUT_LEVEL, false );
			// Input stays off during the decide clip's in-animation. The completion callback
			// reapplies _updateButton and only then fires TargetSelectWaitEvent.
			_buttonManager.enable( false );

			_decideISOClip.startIn( delegate( InStayOutClip clip ){
				_updateButton();
				fireEvent( new MultiUIEvent.TargetSelectWaitEvent( _selectedSkillInfo.m_id ) );
			}, false );
		}
		else{
			if( _selectedSkillInfo.m_id == 130 ) fireEvent( new MultiUIEvent.TargetResetEvent( _selectedSkillInfo.m_id, false, true, -1 ) );
			
			fireEvent( new MultiUIEvent.TargetSelectWaitEvent( _selectedSkillInfo.m_id ) );
		}
	}
	
	private void _skillDecideHandler( ButtonBase button, AsPoint pos )
	{
		fireEvent( new MultiUIEvent.DecideActionEvent() );
	}
	
	private void _releaseDecideButton()
	{
		// Both fields are null afterwards, which onEvent reads as no decide button pending.
		if( _decideISOClip != null ) _decideISOClip.release();
		_decideISOClip = null;
		
		if( _buttonManager != null ) _buttonManager.delButton( _decideButton );
		if( _decideButton != null ) _decideButton.release();
		_decideButton = null;
	}
	
	private void _updateCanUseSkill( List<MultiUIEvent.UpdateCanUseSkillEvent.SkillInfo> nextSkillInfo )
	{
		// A rebuild is needed when the count differs or any position holds a different id, so the
		// same ids in another order also rebuild. For example, current [3,5] and next [5,3]
		// rebuild, while [3,5] and [3,5] only refresh flags.
		bool bRe = false;
		if( nextSkillInfo.Count == _skillList.Count ){
			for( int i = 0 ; i < nextSkillInfo.Count ; i++ ){
				if( nextSkillInfo[i].m_skillBase.m_id == _skillList[i].m_id ) continue;
				bRe = true;
				break;
			}
		}
		else{
			bRe = true;
		}
		
		// 更新
		if( bRe ){
			List<SkillBase> skillBaseList = new List<SkillBase>();
			nextSkillInfo.ForEach( a => skillBaseList.Add( a.m_skillBase ) );
			_resetSkill( skillBaseList.ToArray() );
		}
		
		// 状態更新
		for( int i = 0 ; i < _skillList.Count ; i++ ){
			MultiUIEvent.UpdateCanUseSkillEvent.SkillInfo find = nextSkillInfo.FirstOrDefault( a => a.m_skillBase.m_id == _skillList[i].m_id );
			if( find == null ) continue;
			_skillList[i].m_bCanUse = find.m_bCanUseSkill;
			_skillList[i].m_bCanDecide = find.m_bCanDecideSkill;
			_skillList[i].m_sealText = find.m_sealText;
		}

		_update();
	}
	
	private void _updateButton()
	{
		// Example: with the menu opened and the palette enabled but _bEnableCancel false after a
		// skill is picked, skill input stays on and the cancel wall stays off.
		bool bEnable = ( m_bEnabled && _bEnableButton && _bOpened );
		if( _buttonManager != null) _buttonManager.enable( bEnable );
		if( _cancelButton != null) _cancelButton.enable( bEnable && _bEnableCancel );
	}
}
