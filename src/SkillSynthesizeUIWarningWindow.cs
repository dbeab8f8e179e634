/*
 * Shows a single dialog for a resolver answer: an error gets a close-only window and a warning
 * gets a yes/no window, with the result passed on through m_errorWindowClosed or
 * m_warningWindowClosed. setMessage must be called before open, which reads the stored answer. At
 * most one window is held; it is released once its close callback has run.
 */
using pumpkin.display;
using pumpkin.events;
using System;
using DisplayObjectUtil = pumpkin.display.DisplayObjectUtil;

/// <summary>
///	スキル継承UI 三色の警告ウィンドウ
/// </summary>
public class SkillSynthesizeUIWarningWindow : ISkillSynthesizeUI
{
	/// <summary>三色の警告ウィンドウが閉じたイベントの発行</summary>
	public event Action<bool> m_warningWindowClosed = (a) => { };
	
	/// <summary>三色のエラーウィンドウが閉じたイベントの発行</summary>
	public event Action m_errorWindowClosed = () => { };
	
	private DisplayObjectContainer			_parent;
	private WindowYesNoWindow				_window;
	private SkillSynthesizeResolverAnswer	_answer;
	
	public SkillSynthesizeUIWarningWindow(DisplayObjectContainer parent)
	{
		_parent = parent;
	}
	
	private void _onWarningWindowClosed(bool result)
	{
		m_warningWindowClosed(result);
	}
	
	private void _onErrorWindowClosed()
	{
		m_errorWindowClosed();
	}
	
	private void _warningWindowClosed(WindowYesNoWindow window)
	{
		// m_bWasYes becomes the bool passed to m_warningWindowClosed.
		if (window.m_bWasYes)
		{
			_onWarningWindowClosed(true);
		} else {
			_onWarningWindowClosed(false);
		}


		// The event fires before the window is released, while _window is still set.
		_window.release();
		_window = null;
	}
	
	private void _errorWindowClosed(WindowYesNoWindow window)
	{
		_onErrorWindowClosed();
		_window.release();
		_window = null;
	}
	
	public void release()
	{
		if (_window != null)
		{
			_window.release();
			_window = null;
		}
		
		m_warningWindowClosed = null;
		m_errorWindowClosed = null;
	}
	
	public void control()
	{
		if (_window != null) {
			_window.control();
		}
	}
	
	public void open()
	{
		// Any open dialog is closed first, so a new answer replaces it.
		close();
		
		// An error takes priority when both flags are set; with neither flag no window opens and
		// no event fires.
		if (_answer.m_bError)
		{
			_window = new WindowYesNoWindow(new WindowYesNoWindowConfig()
				.addParent(_parent)
				.addCloseButton(WindowYesNoWindowConfig.CLOSE_BUTTON_REF.CLOSE)
				.addClosedCallback(_errorWindowClosed)
				.addTexts(new int[] { SkillSynthesizeMessageDefineHelper.getMessageId(_answer.m_error) })
			);
		}
		else if (_answer.m_bWarning)
		{
			_window = new WindowYesNoWindow(new WindowYesNoWindowConfig()
				.addParent(_parent)
				.addYesNoButton(WindowYesNoWindowConfig.YES_BUTTON_REF.NO, WindowYesNoWindowConfig.NO_BUTTON_REF.YES)
				.addClosedCallback(_warningWindowClosed)
				.addTexts(new int[] { SkillSynthesizeMessageDefineHelper.getMessageId(_answer.m_warning) })
			);
		}
	}
	
	public void enable(bool bEnable)
	{
		if (_window != null) {
			_window.changeButtonEnable(bEnable);
		}
	}
	
	public void close()
	{
		if (_window != null)
		{
			_window.close();
			_window.release();
			_window = null;
		}
	}
	
	public void setMessage(SkillSynthesizeResolverAnswer answer)
	{
		_answer = answer;
	}
}
