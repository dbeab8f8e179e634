/*
 * Builds a lobby room's emote buttons. For each emote id it finds the next numbered button clip in
 * the given container, loads that emote's stamp icon into the clip through the shared bitmap
 * manager, and wraps the clip in a result button. Each button's result is the emote's file name,
 * and a press passes that name to the emote callback. Buttons join the global button manager only
 * through enable(true), and release() takes them out again and clears them.
 */
using	System;
using	System.Collections.Generic;

using	UnityEngine;

using	pumpkin;
using	pumpkin.display;

/// <summary>
/// マルチロビールーム：エモート.
/// </summary>
public class MultiLobbyRoomEmote
{

	private ZnCallback.StringCallback			_cbEmote;
	private List<ButtonBaseResult>				_aButton;
	private MultiEmoteBitmapManager		_bmpManager;

	//--------------------------------------------------
	// 生成と破棄.
	//--------------------------------------------------

	public MultiLobbyRoomEmote(
		DisplayObject				emoteSetMc,
		List<int>					aEmoteIdList,
		MultiEmoteBitmapManager	bmpManager,
		ZnCallback.StringCallback	cbEmote
	){
		this._cbEmote	= cbEmote;

		this._bmpManager	= bmpManager;
		this._aButton	= new List<ButtonBaseResult>();

		// pos moves on only when emotes{pos}Btn exists, so an id with no matching clip does not
		// use up a slot; e.g. if emotes2Btn is missing, the third id tries emotes2Btn again.
		int	pos	= 1;
		aEmoteIdList.ForEach(
			(id) => {
				MultiEmoteParam	param	= MultiEmoteManager.getInstance().getParamById(id);

				DisplayObject	btnMc	= emoteSetMc.getChildByName(String.Format("emotes{0}Btn", pos));
				if (btnMc != null)
				{
					//スタンプアイコン読込
					{
						this._bmpManager.loadBitmap(
							"stamp/btn/" + param.m_fileName,
							(string filePath, BitmapArk bmp) => {
								(btnMc.getChildByName("stampBtnIconNull") as MovieClip).addChild(bmp);
							}
						);
					}

					//ボタン
					this._aButton.Add(new ButtonBaseResult(btnMc, param.m_fileName, _cbButton, null, null));

					pos++;
				}
			}
		);

	}

	public void release()
	{
		// Buttons are taken out of the button manager before their clips are emptied and deleted
		// below.
		this.enable(false);

		this._aButton.ForEach(
			(btn) => {
				btn.movie.removeAllChildren();
				ButtonManager.getInstance().delButton(btn, true);
			}
		);
		this._aButton.Clear();

		this._cbEmote	= null;
	}

	public void enable(bool	bEnable)
	{
		foreach(ButtonBase button in this._aButton)
		{
			if (bEnable)	{ ButtonManager.getInstance().addButton(button); }
			else			{ ButtonManager.getInstance().delButton(button, false); }
		}
	}

	//--------------------------------------------------
	// callback
	//--------------------------------------------------
	private void _cbButton(ButtonBase button, AsPoint pt)
	{
		ButtonBaseResult	result	= button as ButtonBaseResult;
		// m_result holds the param file name given at construction.
		this._cbEmote((string)result.m_result);
	}
}
