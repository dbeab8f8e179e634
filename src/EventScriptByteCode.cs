using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Stands in for the missing byte code reader of EventScriptVM (event scripts and the AI scripts).
/// Layout (little endian): EventScriptCode.B_SE_TABLE holds the DWORD offset of the sound effect
/// table, commands start at EventScriptCode.B_START_PC. A command is a WORD code; CM_GOTO and the
/// GOTO after CM_COMBLK carry a DWORD address; other commands carry a WORD argument count and then
/// one expression each. An expression is a row of EventScriptOperator bytes in postfix order that
/// ends with L_END.
/// </summary>
public class EventScriptByteCode
{
	private byte[] _data;
	private int _pc;
	private bool _bLoadDone;
	private List<int> _aSeList = new List<int>();

	public EventScriptByteCode(byte[] data, string fileName, uint eventId)
	{
		if (data != null) {
			_setData(data);
		}
	}

	//! スクリプトが使うSE
	public List<int> m_aSeList
	{
		get { return _aSeList; }
	}

	//! リソースから読み込む(読み終わりは isLoadDone)
	public void loadFile(string fileName, uint eventId)
	{
		_bLoadDone = false;
		ResourceManager.getInstance().load(fileName, (ResourceManager.IResourceLoader loader) => {
			_setData(loader.m_bytes);
		}, (ResourceManager.IResourceLoader loader) => {
			_setData(new byte[0]);
		});
	}

	public bool isLoadDone()
	{
		return _bLoadDone;
	}

	private void _setData(byte[] data)
	{
		_data = data ?? new byte[0];
		_aSeList.Clear();
		int table = (_data.Length >= EventScriptCode.B_START_PC) ? _readDWORDAt(EventScriptCode.B_SE_TABLE) : 0;
		if (table > 0 && table + 2 <= _data.Length) {
			_pc = table;
			int num = readWORD();
			for (int i = 0; i < num && _pc + 2 <= _data.Length; i++) {
				_aSeList.Add(readWORD());
			}
		}
		_pc = EventScriptCode.B_START_PC;
		_bLoadDone = true;
	}

	public void setFilePointer(int pc)
	{
		_pc = pc;
	}

	public int peekBYTE()
	{
		return (_pc < _data.Length) ? _data[_pc] : -1;
	}

	private int _readBYTE()
	{
		int value = peekBYTE();
		_pc++;
		return value;
	}

	public int readWORD()
	{
		if (_pc + 2 > _data.Length) {
			_pc = _data.Length;
			return 0;
		}
		int value = _data[_pc] | (_data[_pc + 1] << 8);
		_pc += 2;
		return value;
	}

	public int readDWORD()
	{
		if (_pc + 4 > _data.Length) {
			_pc = _data.Length;
			return 0;
		}
		int value = _readDWORDAt(_pc);
		_pc += 4;
		return value;
	}

	private int _readDWORDAt(int pos)
	{
		return BitConverter.ToInt32(new byte[] { _data[pos], _data[pos + 1], _data[pos + 2], _data[pos + 3] }, 0);
	}

	//! 次のコマンド(データの終わりなら null)
	public EventScriptCommand readCommand()
	{
		if (_data == null || _pc + 2 > _data.Length) {
			return null;
		}
		return new EventScriptCommand(readWORD());
	}

	//! 式の要素を一つ読む(データの終わりなら null)
	public EventScriptObject readObject(EventScriptVMResister vm)
	{
		if (_data == null || _pc >= _data.Length) {
			return null;
		}
		int code = _readBYTE();
		switch (code) {
		case EventScriptOperator.C_INT:
			return EventScriptObject.CreateIntegerLiteral(readDWORD(), 0, vm);
		case EventScriptOperator.C_WRD:
			return EventScriptObject.CreateIntegerLiteral(readWORD(), 0, vm);
		case EventScriptOperator.C_STR:
		{
			int length = Math.Max(0, Math.Min(readWORD(), _data.Length - _pc));
			string value = Encoding.UTF8.GetString(_data, _pc, length);
			_pc += length;
			return EventScriptObject.CreateStringLiteral(value, 0, vm);
		}
		case EventScriptOperator.C_OBJ:
		{
			bool bString = (_readBYTE() == 1);
			return EventScriptObject.CreateRegister(bString, readWORD(), vm);
		}
		default:
			return EventScriptObject.CreateOperator(code);
		}
	}
}
