/*
 * Draws one row of up to six emotes. When the row is built, it marks emotes that are new or
 * already selected; each emote's image loads only once the row's _afterLoad runs. Entries in the
 * info list map in order to stamp1Mc, stamp2Mc and so on, which matches how the scroll fills a
 * row. The row keeps the buttons the scroll passes in and releases them along with its images.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

public class MultiEmoteSelectScrollItem : ScrollViewItemBase
{
#region local variable
	private List<MultiEmoteInfo>	_aEmoteInfo;
	private uint					_lastOpenTime;
	private List<PngImageLoader>	_aPngList;
	private bool					_bAfterLoad;
	private float					_height;
#endregion
#region creat&release
	public MultiEmoteSelectScrollItem( MovieClip baseMc, List<MultiEmoteInfo> aEmoteInfo, List<int> aSelectIdList, uint lastOpenTime ) : base (baseMc)
	{
		_aEmoteInfo		= aEmoteInfo;
		_lastOpenTime	= lastOpenTime;
		_aPngList		= new List<PngImageLoader>();
		_bAfterLoad		= false;
		_updateDispItem(aSelectIdList);
	}
#endregion
#region accessor
	/// <summary>
	/// Write-only; the scroll sets it to the row clip's height, which _getScrollSize returns as the
	/// row's size.
	/// </summary>
	public float m_height
	{
		set { _height = value; }
	}
#endregion
#region overrider
	protected override float _getScrollSize()
	{
		return _height;
	}

	public override void release()
	{
		_aPngList.ForEach(png => png.release());
		_aPngList.Clear();
		foreach (ButtonBase button in _aButton)
		{
			button.release();
		}
		_aButton = null;
		base.release();
	}
#endregion
#region protected override
	protected override void _afterLoad()
	{
		if (_bAfterLoad == false)
		{
			// The flag means repeat _afterLoad calls add no second image under stampNull.
			_bAfterLoad = true;
			for (int ii=0; ii<_aEmoteInfo.Count; ii++)
			{
				MovieClip itemSubMc = _mc.getChildByName( string.Format("stamp{0}Mc", ii+1) ) as MovieClip;
				MultiEmoteInfo info = _aEmoteInfo[ii];

				var png		= new PngImageLoader( "stamp/balloon/" + info.m_fileName, null);

				(itemSubMc.getChildByName("stampNull") as DisplayObjectContainer).addChild(png);
				_aPngList.Add( png );
			}
		}
	}
#endregion
#region private
	private void _updateDispItem( List<int> aSelectIdList )
	{
		for (int ii=0; ii<_aEmoteInfo.Count; ii++)
		{
			MovieClip itemSubMc = _mc.getChildByName( string.Format("stamp{0}Mc", ii+1) ) as MovieClip;
			MultiEmoteInfo info = _aEmoteInfo[ii];

			// An emote is marked new when its m_getDate is later than lastOpenTime.
			itemSubMc.getChildByName("newMc").visible = (info.m_getDate > _lastOpenTime);
			itemSubMc.getChildByName("choiceMc").visible = false;
			itemSubMc.getChildByName("choiceNumberMc").visible = false;
			// The position in the selection list gives the shown number: index 0 displays 1.
			int selectNo = aSelectIdList.IndexOf(info.m_id);
			if (selectNo >= 0)
			{
				itemSubMc.getChildByName("choiceMc").visible = true;
				itemSubMc.getChildByName("choiceNumberMc").visible = true;
				TextControl.setText( itemSubMc.getChildByTree("choiceNumberMc.NumberMc.textDt"), ZnUtils.int2zen(selectNo + 1) );
			}
		}
	}
#endregion
#region public
	public void closeItem()
	{
		_touchEnd( this );
	}
#endregion
#region protected
	/// <summary>
	/// Plain touches are handled; long touches and touch-down are not.
	/// </summary>
	protected override bool _touch()		{ return true; }
	protected override bool _longTouch()	{ return false; }
	protected override bool _touchDown()	{ return false; }
#endregion
#region override
	public void addItemButton( ButtonBase btn )
	{
		_addButton( btn );
	}
#endregion
}
