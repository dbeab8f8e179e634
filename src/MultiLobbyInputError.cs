/*
 * Shows lobby error messages one dialog at a time and reports the phase to go to once they are
 * done. A message that leads to phase OUT takes a single slot and is shown before any queued
 * message. After that dialog closes, the rest of the queue is skipped. The end callback receives
 * the phase chosen by addError; once that phase is OUT, it stays OUT.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;

public class MultiLobbyInputError
{
	// メンバー変数
	WindowYesNoWindow				_window;
	bool							_bOpeningDialog;
	Queue<int>						_aErrorMessage		= new Queue<int>();
	int?							_errorMessageToOut;
	System.Action<MultiLobbyProcessMain.PHASE>		_cbEnded;
	MultiLobbyProcessMain.PHASE		_nextPhase;
	bool							_bIsCurrentToOut;


	public MultiLobbyInputError( System.Action<MultiLobbyProcessMain.PHASE> cbEnded )
	{
		_cbEnded		= cbEnded;
	}

	public bool		m_bClosed						{ get { return !_bOpeningDialog; } }
	public bool		m_bHasError						{ get { return _errorMessageToOut != null || 0 < _aErrorMessage.Count; } }

	// コールバック
	void _windowClosed(WindowYesNoWindow window)
	{
		if ( _bIsCurrentToOut )
		{
			_closeDialog();
		}
		else
		{
			_openNext();
		}
	}

	// リリース
	public void release()
	{
		if (_window != null)
		{
			_window.release();
			_window	= null;
		}
		_aErrorMessage.Clear();
		_errorMessageToOut	= null;
		_cbEnded		= null;
	}

	// エラー情報の登録
	public void addError( int messageId, MultiLobbyProcessMain.PHASE errorNextPhase )
	{
		// 退室しないといけないエラーの場合は格納しておく
		if (errorNextPhase == MultiLobbyProcessMain.PHASE.OUT)
		{
			// A later OUT error replaces an earlier one, so only one is kept.
			_errorMessageToOut = messageId;
		}
		// それ以外は普通に登録
		else
		{
			_aErrorMessage.Enqueue( messageId );
		}

		// 次のフェーズは適宜書き換え
		if (_nextPhase != MultiLobbyProcessMain.PHASE.OUT)
		{
			_nextPhase	= errorNextPhase;
		}
	}

	// 開始
	public void open()
	{
		// Calling open while a dialog is up does nothing; errors added in the meantime are still
		// shown as the current chain moves on.
		if (_bOpeningDialog)
		{
			return;
		}

		_openNext();
	}

	private void _openNext()
	{
		if ( _errorMessageToOut != null )
		{
			_openDialog( (int)_errorMessageToOut );
			_bIsCurrentToOut	= true;
		}
		else if (0 < _aErrorMessage.Count)
		{
			_openDialog( _aErrorMessage.Dequeue() );
		}
		else
		{
			_closeDialog();
		}
	}

	private void _openDialog( int messageId )
	{
		_bOpeningDialog	= true;


		var windowCreateInfo		= new WindowYesNoWindowConfig()
											.addTexts(new int[] { messageId })
											.addCloseButton(10)
											.addClosedCallback(_windowClosed)
											;
		if (_window != null)
		{
			// The previous window is released before the next one replaces it.
			_window.release();
		}
		_window = new WindowYesNoWindow(windowCreateInfo);
	}
	private void _closeDialog()
	{
		_bOpeningDialog		= false;

		if (_window != null)
		{
			_window.release();
			_window = null;
		}

		// 無事終わったので、次のフェーズに移行
		if (_cbEnded != null)
		{
			_cbEnded(_nextPhase);
		}
	}
}
