using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/// <summary>
/// プレイヤーイメージ
/// </summary>
public class StatusImage
{
	/// <summary>
	/// ボタン
	/// </summary>
	private	ButtonBase		_btn;							// ボタン
	
	/// <summary>
	/// 表示設定
	/// </summary>
	private	MovieClip		_mc;							// 表示設定
	
	/// <summary>
	/// Replaced on every _setImage, and the previous loader is released first.
	/// </summary>
	private PngImageLoader _img;							// 画像
	
	/// <summary>
	/// プロフィール表示状態
	/// </summary>
	private	bool			_bOpen;							// プロフィール表示状態
	
	/// <summary>
	/// プロフィール表示要求中か
	/// </summary>
	private	bool			_bOpening;						// プロフィール表示要求中か

	// <summary>
	/// Constructor
	/// </summary>
	public StatusImage(MovieClip mc)
	{
		_mc		= mc;
		// The mask filter mode is set before the mask is attached to the icon holder.
		_mc.getChildByName("maskMc").setMaskTextureFilterMode(UnityEngine.FilterMode.Bilinear);
		_mc.getChildByName("iconNull").setMask(_mc.getChildByName("maskMc"));
		
		_btn	= ButtonManager.getInstance().createButton(mc, _cbClick);

		_setImage(ProfileSystem.m_profileUser.m_characterIconId);
		_setFrameColor(ProfileSystem.m_profileUser.m_vipRank);
	}
	
	/// <summary>
	/// プロフィールを開いているか
	/// </summary>
	/// <returns></returns>
	public	bool	isProfileOpen()
	{
		return _bOpen;
	}

	/// <summary>
	/// プロフィールを開く
	/// </summary>
	public	void	openProfile()
	{
		// _bOpening stays true until control sees m_isProfileEnd.
		PlayerProfileManager.getInstance().Open(ProfileSystem.m_profileUser.m_userId);
		
		_bOpening	= true;
	}
	
	/// <summary>
	/// プロフィールを閉じたか
	/// </summary>
	/// <returns></returns>
	public	bool	isProfileClose()
	{
		return !_bOpening;
	}

	/// <summary>
	/// 有効無効
	/// </summary>
	/// <param name="sw"></param>
	public	void	enable(bool sw)
	{
		_btn.enable(sw);
	}
	
	/// <summary>
	/// ボタンの有効無効切り替え
	/// </summary>
	/// <param name="bPause"></param>
	public	void	pauseButton(bool bPause)
	{
		if (bPause)
		{
			ButtonManager.getInstance().delButton(_btn, false);
		}
		else
		{
			ButtonManager.getInstance().addButton(_btn);
		}
	}

	/// <summary>
	/// 解放
	/// </summary>
	public	void	release()
	{
		// Releasing this part also releases the profile held by PlayerProfileManager.
		PlayerProfileManager.getInstance().releaseProfile();
		
		if (_btn != null) { ButtonManager.getInstance().delButton(_btn); }		_btn	= null;
		if (_img != null) { _img.release(); }		_img	= null;
		_mc		= null;
	}
	
	/// <summary>
	/// 制御
	/// </summary>
	public	void	control()
	{
		if (_bOpening == true)
		{
			// プロフィール表示終了
			if (PlayerProfileManager.getInstance().m_isProfileEnd == true)
			{
				// The icon is reloaded after the profile closes, so an icon changed there shows
				// up.
				_setImage(ProfileSystem.m_profileUser.m_characterIconId);
				
				_bOpen		= false;
				_bOpening	= false;
			}
		}

		// 枠色設定
		_setFrameColor(ProfileSystem.m_profileUser.m_vipRank);
	}
	
    /// <summary>
    /// コールバック：クリック
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="pt"></param>
	private	void	_cbClick(ButtonBase btn, AsPoint pt)
	{
		// A click only sets the flag; nothing here opens the profile.
		_bOpen		= true;
	}

	/// <summary>
	/// 画像の設定
	/// </summary>
	/// <param name="charaIconId">アイコンID</param>
	private void _setImage(int charaIconId)
	{
		CharacterIconBase charaIcon = CharacterIconTable.GetCharacterIcon(charaIconId);
		
		// An id not in the table leaves the current image in place.
		if (charaIcon != null)
		{
			if (_img != null) { _img.release(); }
			_img		= null;
			
			_img		= new PngImageLoader(CharacterIconTable.m_characterBigIconPath + charaIcon.m_fileName);
			var dispObjContainer = _mc.getChildByName("iconNull") as DisplayObjectContainer;
			dispObjContainer.addChild(_img);
		}
	}
	
	/// <summary>
	/// 枠の色設定：VIPランク
	/// </summary>
	/// <param name="vipRank">VIPランク</param>
	private void _setFrameColor(int vipRank)
	{
		_setFrameColor(VipRank.VipRankToColor(vipRank));
	}
	
	/// <summary>
	/// 枠の色設定
	/// </summary>
	/// <param name="color">ランク色</param>
	private void _setFrameColor(VipRank.Color color)
	{
		string colorStr = color.ToString();
		// The label name is the enum member name, so the clip needs a frame label matching each
		// colour.
		ZnUtils.StopLabel(_mc.getChildByTree("iconFrame"), colorStr);
	}
}
