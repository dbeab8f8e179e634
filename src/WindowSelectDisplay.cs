/*
 * Builds one select window from a library symbol: sets its title, joins the text lines into its
 * text field, labels the clips "WindowMc.Btn1", "Btn2", … in entry order and registers a
 * ButtonManager button for each entry and for the close button. Clicking an entry passes that
 * entry to cbSelect; the close button passes this display to cbClose. show makes the clip visible
 * and plays "in"; release deregisters every button and detaches the clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// 選択ウィンドウの 1 枚 (見出し、文、項目ボタン "WindowMc.Btn1".., 閉じるボタン)
/// Written from the select window bases and SkillSynthesizeUIPartsInstructorSortWindow, which
/// gets the closed one in _cbClose: a button calls cbSelect with its entry, the close button
/// calls cbClose.
/// </summary>
public class WindowSelectDisplay {
	public const string SWF_FILE_NAME = "UserInterface/UI_SystemMenu.swf";

	private MovieClip _mc;
	private List<ButtonBase> _aButton = new List<ButtonBase>();
	private ButtonBase _closeBtn;

	public WindowSelectDisplay(DisplayObjectContainer parent, string symbolName, string title, ArrayList aText,
							   List<WindowSelectButtonBase> aEntry,
							   Action<WindowSelectButtonBase> cbSelect, Action<WindowSelectDisplay> cbClose) {
		_mc = ResourceManager.getInstance().createResource(symbolName, SWF_FILE_NAME);
		parent.addChild(_mc);
		TextControl.setText(_mc.getChildByTree("WindowMc.titleMc.textDt"), title, false, true);
		string text = string.Empty;
		// Lines are joined with "\n" only between them: ["a", "b"] gives "a\nb", and an empty list
		// gives an empty string.
		foreach (object line in aText) text += (text.Length > 0 ? "\n" : string.Empty) + line;
		TextControl.setText(_mc.getChildByTree("WindowMc.textMc.textDt"), text, false, true);
		for (int i = 0; i < aEntry.Count; i++) {
			// The entry is held in a per-iteration local so that each click lambda captures its
			// own entry rather than the shared loop counter.
			WindowSelectButtonBase entry = aEntry[i];
			// The symbol needs one button clip per entry, numbered from 1.
			DisplayObject btnMc = _mc.getChildByTree("WindowMc.Btn" + (i + 1));
			TextControl.setText((btnMc as DisplayObjectContainer).getChildByTree("textMc.textDt"), entry.m_label, false, true);
			_aButton.Add(ButtonManager.getInstance().createButton(btnMc, (b, p) => cbSelect(entry)));
		}
		_closeBtn = ButtonManager.getInstance().createButton(_mc.getChildByTree("WindowMc.closeBtn"), (b, p) => cbClose(this));
	}

	public void show() {
		_mc.visible = true;
		ZnUtils.playLabel(_mc, "in");
	}

	public MovieClip m_mc { get { return _mc; } }

	public void release() {
		foreach (ButtonBase btn in _aButton) ButtonManager.getInstance().delButton(btn, true);
		_aButton.Clear();
		if (_closeBtn != null) ButtonManager.getInstance().delButton(_closeBtn, true);
		_closeBtn = null;
		ZnUtils.removeParent(_mc);
	}
}
