/*
 * Provides a lazily created single instance that looks up message strings by numeric id or by name
 * and writes them into display text fields. Lookups go through the private MessageTable, which
 * reads the XML message file for the language fixed as "ja" in the constructor. initialize forces
 * that file to be reloaded through ResourceManager, and Isloaded reports when the load callback
 * has fired, whether it succeeded or failed. The clip helpers pick a per-language child clip,
 * falling back to "defMC" or the clip itself, detach the other children, and then fill the chosen
 * clip's "textMC" field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;


public sealed class MessageManager
{
	private MessageManager(){
		// The table parses its file once here, so lookups can work before initialize runs;
		// initialize later forces a fresh reload.
		_messageTable = new MessageTable("ja");
	}
	
	static private MessageManager _inscance = null;
	/// <summary>
	/// The instance is created on the first call and returned on every later call, so all callers
	/// share one message table.
	/// </summary>
	public static MessageManager getInstance() {
		if (_inscance == null) {
			_inscance = new MessageManager();
		}
		return _inscance;
	}
	
	/* public パブリック */
	//! 種の効果のメッセージID (本当の番号はここに無いので、ほかと重ならない番号をふる)
	public const int MGID_SEED_0 = 3900, MGID_SEED_1 = 3901, MGID_SEED_2 = 3902, MGID_SEED_3 = 3903, MGID_SEED_4 = 3904, MGID_SEED_5 = 3905;
	public UnityEngine.Font m_font;
	
	private MessageTable _messageTable;
	
	/**
	 * 初期化（タイトル画面起動時に実行されます）
	 */
	public void initialize(){
		// Until the resource callback fires, Isloaded returns false.
		_messageTable.load();
	}
	
	public void reinitialize(){
		initialize();
	}
	
	public void finalize(){
	}
	
	public bool Isloaded(){
		return _messageTable.m_bLoaded;
	}
	
	/**
	* メッセージ取得
	*/
	public string getMessage(int id){
		return _messageTable.select(id) ?? string.Empty;	// 文言表に無い id は空
	}

	//! 名前 (数でない id) で引くメッセージ
	public string getMessage(string id){
		// Names are the XML ids that did not parse as integers.
		return _messageTable.select(id) ?? string.Empty;
	}
	
	/// <summary>
	/// Every child is hidden first and then only the one named for the language is shown; with
	/// language fixed at "ja", only the "jpnMc" branch runs.
	/// </summary>
	public static void visibleMessageMc(MovieClip mc)
	{
		for(int i=0; i<mc.numChildren; i++) {
			MovieClip mcChild = mc.getChildAt(i) as MovieClip;
			mcChild.visible = false;
		}
		string language = "ja";
		switch (language)
		{
			case "ja" :
				mc.getChildByName( "jpnMc" ).visible = true;
				break;
			case "en" :
				mc.getChildByName( "engMc" ).visible = true;
				break;
			case "fr" :
				mc.getChildByName( "fraMc" ).visible = true;
				break;
			case "de" :
				mc.getChildByName( "gerMc" ).visible = true;
				break;
			case "it" :
				mc.getChildByName( "itaMc" ).visible = true;
				break;
			case "es" :
				mc.getChildByName( "spaMc" ).visible = true;
				break;
			case "ko" :
				mc.getChildByName( "korMc" ).visible = true;
				break;
		}
	}
	
	/// <summary>
	/// An unknown id sets the field to an empty string; ASutil.SetTextFieldSize is called after the
	/// text is set, so it sees the new text.
	/// </summary>
	public void setMessageId( TextField textField, int id, bool bBold=true)
	{
		string text = this.getMessage(id);
		textField.text = text;
		ASutil.SetTextFieldSize( textField);
	}
	
	public void setMessageText( TextField textField, string text, bool bBold=true)
	{
		textField.text = text;
		ASutil.SetTextFieldSize( textField);
	}
	
	public void setMessageIdInMc(MovieClip mc, int id, bool bBold=true)
	{
		// getLanguageMc detaches the clip's other children as a side effect, so this call changes
		// mc's display tree.
		TextField textField = getLanguageMc(mc).getChildByName( "textMC" ) as TextField;
		setMessageId( textField, id, bBold);
	}
	
	public void setMessageTextInMc(MovieClip mc, string text, bool bBold=true)
	{
		TextField textField = getLanguageMc(mc).getChildByName( "textMC" ) as TextField;
		setMessageText( textField, text, bBold);
	}
	
	/// <summary>
	/// The clip's size is recorded before the text changes, so it can be kept within that original
	/// box afterwards.
	/// </summary>
	public void setIDTextAdjust(MovieClip mc, int id, bool bBold)
	{
		TextField	textField =	mc.getChildByName( "textMC" ) as TextField;	
		
		float comp_width = mc.width;
		float comp_height = mc.height;
		
		string str = getInstance().getMessage(id);	
		
		float befX = textField.x;
		
		textField.text = str;
		if(comp_width > textField.width){ //テキストサイズが枠より小さければx座標は元の位置に。
			textField.width = comp_width;
			textField.x = befX;
		}
		
		
		// If the new text made the clip larger, it is scaled back to its recorded size; for
		// example, a recorded width of 200 that grows to 250 gives scaleX = 200 / 250 = 0.8.
		if(mc.width > comp_width){
			mc.scaleX = comp_width /mc.width;
		}
		if(mc.height > comp_height){
			mc.scaleY = comp_height /mc.height;
		}
	}
	
	/// <summary>
	/// The chosen clip is, in order of preference, the child named for the language, then "defMC",
	/// then mc itself. Every other child of mc is then removed.
	/// </summary>
	public MovieClip getLanguageMc(MovieClip mc)
	{
		MovieClip mcLocale = null;
		string language = "ja";
		switch (language)
		{
			case "ja" :
				mcLocale = mc.getChildByNameNullable( "jpnMC" ) as MovieClip;
				break;
			case "en" :
				mcLocale = mc.getChildByNameNullable( "engMC" ) as MovieClip;
				break;
			case "fr" :
				mcLocale = mc.getChildByNameNullable( "fraMC" ) as MovieClip;
				break;
			case "de" :
				mcLocale = mc.getChildByNameNullable( "gerMC" ) as MovieClip;
				break;
			case "it" :
				mcLocale = mc.getChildByNameNullable( "itaMC" ) as MovieClip;
				break;
			case "es" :
				mcLocale = mc.getChildByNameNullable( "spaMC" ) as MovieClip;
				break;
			case "ko" :
				mcLocale = mc.getChildByNameNullable( "korMC" ) as MovieClip;
				break;
		}
		if(mcLocale == null) {
			mcLocale = mc.getChildByNameNullable( "defMC" ) as MovieClip;
			if(mcLocale == null) {
				mcLocale = mc;
			}
		}
		// 存在しないクリップを消してゆく
		ArrayList mcs = new ArrayList();
		for(int i=0; i<mc.numChildren; i++) {
			DisplayObject mv = mc.getChildAt(i);
			mcs.Add( mv);
			// This only applies when neither a language child nor "defMC" exists and mc itself is
			// returned. In that case textMC is passed to AScomp.pop right after it is added.
			if( mcLocale == mc && (mv.name == "textMC")) {
				AScomp.pop( mcs);
			}
		}
		// Children are gathered into a list first, so removing them does not shift the indices
		// that the collecting loop walks.
		foreach( DisplayObject mv2 in mcs) {
			if(mv2 != mcLocale) {
				if(mv2.parent == mc) {
					mc.removeChild(mv2);
				}
			}
		}
		return mcLocale;
	}

	/// <summary>
	/// This has the same side effect as getLanguageMc, and textMC is looked up on the chosen clip,
	/// not on mc.
	/// </summary>
	public TextField getTextMc(MovieClip mc)
	{
		MovieClip mcLocale = getLanguageMc(mc);
		return mcLocale.getChildByName( "textMC" ) as TextField;
	}
	
	
	/**
	 * テキストに静的文言のフォントを設定する
	 */
	public void setFont(TextField textField){
		
	}
	
	/**
	 * 静的テキストに静的文言のフォントを設定する
	 */
	public void setStaticFont(TextField textField){

	}
	
	/**
	 * MovieClip配下のMVCおよびテキストにフォントを設定する。
	 */
	public void setStaticFontAll(MovieClip mc){
		
		DisplayObject child;
		
		int numChildren = mc.numChildren;	
		
		for (int i = 0;i < numChildren; i ++){
			
			child = mc.getChildAt(i);
			
			// Children are matched on their exact runtime type name. A subclass with a different
			// name matches neither case and is skipped.
			switch (child.GetType().Name) {
				case "MovieClip":
					setStaticFontAll(child as MovieClip);
				break;
					
				case "TextField":
					setFont(child as TextField);
				break;
			}
			
		}
		
	}

	
	/* private プライベート */
	private class MessageTable
	{
		/// <summary>
		/// Holds the entries whose XML id parses as an int; the dictionary below holds every other
		/// id as a name.
		/// </summary>
		private Dictionary<int,string> _messageDic = new Dictionary<int,string>();
		private Dictionary<string,string> _namedMessageDic = new Dictionary<string,string>();
		private string _filePath;
		private bool _bLoaded;
		
		/**
		* コンストラクタ
		* ファイル読み込み
		*/
		public MessageTable(string language){
			
			// An unsupported language triggers the assert and leaves _filePath null, so the path
			// becomes just "message/".
			switch (language)
			{
				case "ja" :
					_filePath ="message_jpn.xml";
					break;
				case "en" :
					_filePath ="message_eng.xml";
					break;
				case "fr" :
					_filePath ="message_fra.xml";
					break;
				case "de" :
					_filePath ="message_gen.xml";
					break;
				case "it" :
					_filePath ="message_ita.xml";
					break;
				case "es" :
					_filePath ="message_spa.xml";
					break;
				case "ko" :
					_filePath = "message_kor.xml";
					break;
				default :
					DebugUtil.assert(false, "未対応な言語指定");
					break;
			}
			_filePath = "message/" + _filePath;
			
			
			_update();
		}
		
		/// <summary>
		/// forceUnload runs first so that load fetches the file again rather than reusing a cached
		/// copy. On error the flag is still set, but the table keeps its previous entries.
		/// </summary>
		public void load(){
			_bLoaded = false;
			ResourceManager.getInstance().forceUnload(_filePath);
			ResourceManager.getInstance().load(_filePath, loader => {
				_update();
				_bLoaded=true;
			}, loader => {
				_bLoaded=true;//エラーでも抜ける
			}, false);
		}

	    public bool m_bLoaded {
	        get {
	            return _bLoaded;
	        }
	    }
		
		/**
		* 取得
		*/
		public string select(int messageId){
			
			// A missing id returns null here; getMessage turns that into an empty string.
			if( _messageDic.ContainsKey(messageId)){
				return _messageDic[messageId];
			} else {
				return null;
			}
		}
		
		public string select(string name){
			string text;
			return _namedMessageDic.TryGetValue(name, out text) ? text : null;
		}

		/// <summary>
		/// Entries are only overwritten and never cleared, so an id that is removed from the file
		/// survives a reload, and a later duplicate id wins.
		/// </summary>
		private void _update(){
			XMLNode xml = ResourceManager.getInstance().createXml(_filePath);
			
			XMLNodeList messageNodes = xml.elements("message");
			for (int i = 0, max = messageNodes.length(); i < max; i++) {
				string	idText      = (messageNodes[i] as XMLNode).attribute("id");
				int		messageId;
				// "/n/" becomes a newline and square brackets become angle brackets; for example,
				// "[b]Hi/n/there" is stored as "<b>Hi" followed by a newline and "there</b>" once
				// closed in the same way.
				string	messageText = (messageNodes[i] as XMLNode).attribute("text").Replace("/n/", "\n").Replace("[", "<").Replace("]", ">");
				if (!int.TryParse(idText, out messageId)) {
					_namedMessageDic[idText] = messageText;
					continue;
				}
				if (_messageDic.ContainsKey(messageId)) {
					_messageDic[messageId] = messageText;
				} else {
					_messageDic.Add(messageId, messageText);
				}
			}
		}
		
	}
	
	
}
