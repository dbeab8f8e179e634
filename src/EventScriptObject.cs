/// <summary>
/// Stands in for the missing operand or operator that EventScriptByteCode.readObject reads for the
/// VM: an operator code, an int or string literal, or an int or string register of the VM, which
/// is the only writable kind.
/// </summary>
public class EventScriptObject
{
	private const int _TYPE_OPERATOR		= 0;
	private const int _TYPE_INTEGER			= 1;
	private const int _TYPE_STRING			= 2;
	private const int _TYPE_INTEGER_REGISTER	= 3;
	private const int _TYPE_STRING_REGISTER	= 4;

	/// <summary>
	/// _type decides which field counts. Operators use _operator, literals use _intValue or
	/// _strValue, and registers use _index into _register. Literals also store an index, but no
	/// read or write here uses it.
	/// </summary>
	private int _type;
	private int _operator;
	private int _intValue;
	private string _strValue;
	private int _index;
	private EventScriptVMResister _register;

	/// <summary>
	/// Private, so every object comes from a factory. CreateOperator passes a null register.
	/// </summary>
	private EventScriptObject(int type, EventScriptVMResister register)
	{
		_type = type;
		_register = register;
	}

	public static EventScriptObject CreateOperator(int code)
	{
		EventScriptObject obj = new EventScriptObject(_TYPE_OPERATOR, null);
		obj._operator = code;
		return obj;
	}

	public static EventScriptObject CreateIntegerLiteral(int value, int index, EventScriptVMResister register)
	{
		EventScriptObject obj = new EventScriptObject(_TYPE_INTEGER, register);
		obj._intValue = value;
		obj._index = index;
		return obj;
	}

	public static EventScriptObject CreateStringLiteral(string value, int index, EventScriptVMResister register)
	{
		EventScriptObject obj = new EventScriptObject(_TYPE_STRING, register);
		obj._strValue = value;
		obj._index = index;
		return obj;
	}

	//! VMのレジスタを指すオブジェクト
	public static EventScriptObject CreateRegister(bool bString, int index, EventScriptVMResister register)
	{
		EventScriptObject obj = new EventScriptObject(bString ? _TYPE_STRING_REGISTER : _TYPE_INTEGER_REGISTER, register);
		obj._index = index;
		return obj;
	}

	public int m_operator
	{
		get { return _operator; }
	}

	public bool isOperator()
	{
		return _type == _TYPE_OPERATOR;
	}

	/// <summary>
	/// Every kind except an operator is readable, literals and registers alike.
	/// </summary>
	public bool isReadable()
	{
		return _type != _TYPE_OPERATOR;
	}

	public bool isWritable()
	{
		return _type == _TYPE_INTEGER_REGISTER || _type == _TYPE_STRING_REGISTER;
	}

	public bool isInteger()
	{
		return _type == _TYPE_INTEGER || _type == _TYPE_INTEGER_REGISTER;
	}

	public bool isString()
	{
		return _type == _TYPE_STRING || _type == _TYPE_STRING_REGISTER;
	}

	/// <summary>
	/// For an int register this reads the VM register at _index on each call, so it sees later
	/// writes. Every other kind returns _intValue, which stays 0 for string kinds and operators
	/// because nothing sets it for them.
	/// </summary>
	public int ReadIntger()
	{
		if (_type == _TYPE_INTEGER_REGISTER) {
			return _register.ReadIntgerRegister(_index, null);
		}
		return _intValue;
	}

	/// <summary>
	/// Returns _strValue for non-register kinds, which is null unless the object is a string
	/// literal.
	/// </summary>
	public string ReadString()
	{
		if (_type == _TYPE_STRING_REGISTER) {
			return _register.ReadStringRegister(_index, null);
		}
		return _strValue;
	}

	public bool WriteIntger(int value)
	{
		// && stops before touching _register unless this is an int register, so literals and
		// operators give false. Otherwise the register write's own result is returned.
		return _type == _TYPE_INTEGER_REGISTER && _register.WriteIntgerRegister(_index, value);
	}

	public bool WriteString(string value)
	{
		return _type == _TYPE_STRING_REGISTER && _register.WriteStringRegister(_index, value);
	}
}
