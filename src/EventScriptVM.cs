/*
 * Runs compiled event-script bytecode as a stack machine that advances through a step state
 * machine each time control is called. A caller constructs the VM with a style, registers command
 * callbacks by integer code, boots it with bytecode, and then calls control repeatedly. Control
 * dispatches on the current step, and a step handler that increments _controlLoop lets the next
 * step run in the same call. Execution reads commands from the bytecode and evaluates postfix
 * expressions on the shared object stack. Arguments go to internal or external callbacks, whose
 * results are pushed back onto that stack. A callback may put the VM to sleep; wakeup then
 * supplies a return object, and the interrupted command is finished from it.
 */
using pumpkin.display;
using System;
using System.Collections;

public class EventScriptVM : EventScriptVMResister {
	/// <summary>
	/// Both register banks have 256 slots, so valid indexes are 0 to 255; every read and write
	/// method below rejects anything outside that range.
	/// </summary>
	private static int _INTEGER_REGISTER_LENGTH = 256;
	private static int _STRING_REGISTER_LENGTH = 256;

	/// <summary>
	/// Step codes for the state machine. isBoot, _changeStep and control switch on the literal
	/// values 0 to 8 rather than these names, so the numbers must stay in line with those case
	/// labels.
	/// </summary>
	private static int _STEP_IDLE    = 0;
	private static int _STEP_INIT    = 1;
	private static int _STEP_EXECUTE = 2;
	private static int _STEP_COMMAND = 3;
	private static int _STEP_SLEEP   = 4;
	private static int _STEP_WAKEUP  = 5;
	private static int _STEP_EXIT    = 6;
	private static int _STEP_DONE    = 7;
	private static int _STEP_ERROR   = 8;

    /// <summary>
    /// Allocated and filled by InitRegister; they survive reset and release, so values written by
    /// one script remain visible to the next boot.
    /// </summary>
    private int[] _aIntegerRegister;
    private string[] _aStringRegister;

    private EventScriptVMStyle _style;
    private Sprite _parent;
    /// <summary>
    /// _root is this VM's own sprite, created once and attached under whichever parent is current;
    /// setParent moves it between parents.
    /// </summary>
    private Sprite _root;

    private int _step;
    /// <summary>
    /// Number of step handlers still to run in the current control call; a handler that changes
    /// step increments it so the new step also runs before control returns.
    /// </summary>
    private int _controlLoop;

    private EventScriptByteCode _currentByteCode;
    /// <summary>
    /// Clone of a command whose expression was interrupted by sleep, kept so _controlWakeup knows
    /// how to finish it; entering the execute step clears it.
    /// </summary>
    private EventScriptCommand _currentCommand;
    /// <summary>
    /// Shared by expression evaluation, message building, argument collection and callback results;
    /// a completed top-level command is expected to leave it empty.
    /// </summary>
    private EventScriptObjectStack _objectStack;
    /// <summary>
    /// Set by wakeup and consumed, then cleared, by _controlWakeup as the value of the call that
    /// slept.
    /// </summary>
    private EventScriptReturnObject _returnObject;

    /// <summary>
    /// Set from the expression of CM_RETURN; it is 0 after construction and 1 after reset, so a
    /// script ending with CM_STOP leaves one of those values.
    /// </summary>
    private int _returnValue;

    /// <summary>
    /// Both tables map an int command code to an EventScriptCallback; dispatch consults the
    /// internal table first, so an internal entry hides an external one with the same code.
    /// </summary>
    private Hashtable _aInternalCommandCallBackFunc;
    private Hashtable _aExternalCommandCallBackFunc;
    /// <summary>
    /// When set, it is updated after every control call and released by reset.
    /// </summary>
    private CharaWnd _characterWindow;
	// 構築
    public EventScriptVM(EventScriptVMStyle style) {
        // Registers are zeroed first. The style is cloned, so a later change to the caller's style
        // object does not change this VM's parent.
        InitRegister();
        _style = style.clone();
        _parent = _style.m_parent;
        // The root sprite is created even when no parent is given; setParent can attach it later.
        _root = new Sprite();
        if (_parent != null) {
			_parent.addChild(_root);
        }
        // The VM starts idle, which is the only step in which boot is accepted.
        _step = _STEP_IDLE;
        _controlLoop = 0;
        _currentByteCode = null;
        _objectStack = new EventScriptObjectStack();
        _returnObject = null;
        _returnValue = 0;
        _aInternalCommandCallBackFunc = new Hashtable();
        _aExternalCommandCallBackFunc = new Hashtable();
	}

    /// <summary>
    /// Replaces both banks with fresh arrays: every integer slot becomes 0 and every string slot
    /// string.Empty, so an unwritten string slot reads as empty text rather than null.
    /// </summary>
    public void InitRegister() {
        _aIntegerRegister = null;
        _aStringRegister = null;
        _aIntegerRegister = new int[_INTEGER_REGISTER_LENGTH];
        for (int i = 0; i < _INTEGER_REGISTER_LENGTH; i++) {
            _aIntegerRegister[i] = 0;
        }
        _aStringRegister = new string[_STRING_REGISTER_LENGTH];
        for (int i = 0; i < _STRING_REGISTER_LENGTH; i++) {
            _aStringRegister[i] = string.Empty;
        }
    }

    /// <summary>
    /// Returns the stored integer, or 0 when index is outside 0..255; for example index 256 returns
    /// 0, the same value as an unwritten slot.
    /// </summary>
    public int ReadIntgerRegister(int index, object objParam) {
        if ((index < 0) || (_INTEGER_REGISTER_LENGTH <= index)) {
            objParam = false;
            return 0;
        } else {
            objParam = true;
            return Convert.ToInt32(_aIntegerRegister[index]);
        }
    }

    /// <summary>
    /// Returns false and stores nothing when index is out of range, so index -1 leaves every slot
    /// unchanged.
    /// </summary>
    public bool WriteIntgerRegister(int index, int value) {
        if ((index < 0) || (_INTEGER_REGISTER_LENGTH <= index)) {
            return false;
        } else {
            _aIntegerRegister[index] = value;
            return true;
        }
    }

    /// <summary>
    /// Returns string.Empty for an index outside 0..255, otherwise whatever was last written to
    /// that slot.
    /// </summary>
    public string ReadStringRegister(int index, object objParam) {
        if ((index < 0) || (_STRING_REGISTER_LENGTH <= index)) {
            objParam = null;
            return string.Empty;
        } else {
            return _aStringRegister[index];
        }
    }

    /// <summary>
    /// The value is stored as given and replaces whatever the slot held; the return value reports
    /// only whether the index was in range.
    /// </summary>
    public bool WriteStringRegister(int index, string value) {
        if ((index < 0) || (_STRING_REGISTER_LENGTH <= index)) {
            return false;
        } else {
            _aStringRegister[index] = value;
            return true;
        }
    }

    /// <summary>
    /// Value taken from the last CM_RETURN; read it after isShutdown turns true, since reset
    /// overwrites it with 1.
    /// </summary>
    public int m_returnValue {
		get {
			return _returnValue;
		}
	}

    /// <summary>
    /// Drops the bytecode, releases and discards the object stack, and drops both callback tables;
    /// the registers, root sprite and parent link are left as they are.
    /// </summary>
    public void release() {
        _currentByteCode = null;
        if (_objectStack != null) {
			_objectStack.release();
            _objectStack = null;
        }
        _aInternalCommandCallBackFunc = null;
        _aExternalCommandCallBackFunc = null;
    }

	/// <summary>
	/// Detaches _root from the old parent before attaching it to the new one, so the sprite is
	/// under at most one parent; passing null only detaches it.
	/// </summary>
	public void setParent(Sprite parent) {
        if (_parent != null) {
			_parent.removeChild(_root);
            _parent = null;
        }
        _parent = parent;
        if (_parent != null) {
			_parent.addChild(_root);
        }
	}

    /// <summary>
    /// Receives the argument list built by _resolveCommnadArgList: boxed ints and strings in script
    /// order. A null return pushes nothing; an integer or string return is pushed as the command's
    /// value.
    /// </summary>
    public delegate EventScriptReturnObject EventScriptCallback(ArrayList a);

	/// <summary>
	/// A later registration for the same code replaces the earlier one.
	/// </summary>
	public void registerInternalCommandCallBack(int code, EventScriptCallback callback) {
        _aInternalCommandCallBackFunc[code] = callback;
    }

    public void registerExternalCommandCallBack(int code, EventScriptCallback callback) {
        _aExternalCommandCallBackFunc[code] = callback;
    }

    /// <summary>
    /// Stores null instead of removing the key; dispatch treats a null entry as absent, so the code
    /// stays handled only if an internal callback exists for it.
    /// </summary>
    public void unregisterExternalCommandCallBack(int code) {
        _aExternalCommandCallBackFunc[code] = null;
    }

	/// <summary>
	/// Returns the VM to idle so boot is accepted again. It clears the stack, the pending command
	/// and the return object, sets the return value to 1 and releases any character window, but
	/// keeps the registers and callbacks.
	/// </summary>
	public void reset()
	{
		_step = _STEP_IDLE;
		_currentByteCode = null;
		_currentCommand = null;
		_objectStack.clear();
		_returnObject = null;
		_returnValue = 1;
		if (_characterWindow != null)
		{
			_characterWindow.release();
			_characterWindow = null;
		}
	}

	/// <summary>
	/// Only stores the bytecode and enters the init step; loading checks and execution happen in
	/// later control calls. It returns false for null bytecode or when not idle, for example after
	/// a script reached done and before reset.
	/// </summary>
	public bool boot(EventScriptByteCode byteCode)
	{
        if ((byteCode != null) && (_step == _STEP_IDLE))
        {
			_currentByteCode = byteCode;
            _changeStep(_STEP_INIT);
			return true;
		}
		return false;
	}

	/// <summary>
	/// True for the steps init through exit and false for idle and done; the error step and any
	/// unknown value fall through to the assertion and also return false.
	/// </summary>
	public bool isBoot()
	{
		switch (_step)
		{
		case 0:
			return false;
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
			return true;
		case 7:
			return false;
		case 8:
			break;
		}
        DebugUtil.assert(false, "EventScriptVM.as:303");
        return false;
	}

	/// <summary>
	/// Leaves the VM idle rather than done, so isShutdown reports false straight after this call.
	/// </summary>
	public void shutdown()
	{
		reset();
    }

	/// <summary>
	/// The done step is reached only through exit, which CM_RETURN and CM_STOP enter.
	/// </summary>
	public bool isShutdown()
	{
		if (_step == _STEP_DONE)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Accepted only during execute, which is when command callbacks run. After a callback returns,
	/// the executing code sees the sleep step and stops reading bytecode until wakeup.
	/// </summary>
	public bool sleep()
	{
		if (_step == _STEP_EXECUTE)
		{
			_changeStep(_STEP_SLEEP);
			return true;
		}
		return false;
	}

	public bool isSleep()
	{
		if (_step == _STEP_SLEEP)
		{
			return true;
		}
		return false;
    }

    /// <summary>
    /// Accepted only while sleeping. The return object is cloned, so the caller may reuse its own;
    /// it becomes the value of the call that slept. Because _controlWakeup does not bump
    /// _controlLoop, execution itself resumes on the control call after the wakeup step runs.
    /// </summary>
    public bool wakeup(EventScriptReturnObject returnObject = null) {
        if (_step == _STEP_SLEEP) {
            if (returnObject != null) {
				_returnObject = returnObject.clone();
            } else {
                _returnObject = null;
            }
            _changeStep(_STEP_WAKEUP);
			return true;
		}
		return false;
    }

	/// <summary>
	/// Evaluates one postfix expression from the bytecode up to L_END. Readable objects are pushed
	/// as they are, and operators pop their operands and push one result; the final value is left
	/// on top of the stack. Example: 3, 4, C_ADD, L_END pushes 3 and 4, pops both and pushes 7.
	/// With bAllowSleep, a call that sleeps returns true early and leaves the rest of the
	/// expression unread for _controlWakeup.
	/// </summary>
	private bool _resolveComputationExpression(bool bAllowSleep = false)
	{
        // Expected result for the type assertions below.
        bool js = true;
        while (true)
		{
			EventScriptObject obj = _currentByteCode.readObject(this);
			if (obj.isReadable())
			{
				_objectStack.push(obj);
			}
			else if (obj.isOperator())
			{
				if (obj.m_operator == EventScriptOperator.L_END)
				{
					break;
				}
				else if (obj.m_operator == EventScriptOperator.C_EXCALL)
				{
                    // The command record follows the operator in the stream, and its argument
                    // expressions are read during dispatch. A value-returning callback must add
                    // exactly one object, which is checked against the depth taken before the
                    // call.
                    EventScriptCommand command = _currentByteCode.readCommand();
					int count = _objectStack.m_size;
					bool b = _resolveInternalAndExternalGeneralCommnad(command);
					if (!b)
					{
                        DebugUtil.assert(false, "EventScriptVM.as:394");
                        return false;
					}
					// Sleep inside an expression is only allowed where the caller can resume it;
					// CM_ENDFILE passes true, and every other caller treats it as an error.
					if (_step == _STEP_SLEEP)
					{
						if(!bAllowSleep)
						{
                            DebugUtil.assert(false, "EventScriptVM.as:399");
                            return false;
						}
						return true;
					}
					else
					{
						// A callback that returns null pushes nothing, so an expression that uses
						// its value fails here.
						if (_objectStack.m_size != count + 1)
						{
                            DebugUtil.assert(false, "EventScriptVM.as:405");
                            return false;
						}
					}
				}
				else if (obj.m_operator == EventScriptOperator.C_LNOT)
				{
					// Unary logical not pops a single operand: 0 becomes 1 and any nonzero value
					// becomes 0, so 5 gives 0.
					EventScriptObject operand0_object = _objectStack.pop();
                    DebugUtil.assert(operand0_object != null, "EventScriptVM.as:411");
                    DebugUtil.assert(operand0_object.isReadable() == js, "EventScriptVM.as:412");
                    DebugUtil.assert(operand0_object.isInteger() == js, "EventScriptVM.as:413");
					int operand0_value = operand0_object.ReadIntger();
					int value;
					if (operand0_value == 0)
					{
						value = 1;
					}
					else
					{
						value = 0;
					}
					_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
				}
				else
				{
					// Binary operators pop the right operand first because it was pushed last; 10,
					// 3, C_SUB pops 3, then 10, and pushes 10 - 3 = 7.
					EventScriptObject operand1_object = _objectStack.pop();
                    DebugUtil.assert(operand1_object != null, "EventScriptVM.as:421");
					EventScriptObject operand0_object = _objectStack.pop();
                    DebugUtil.assert(operand0_object != null, "EventScriptVM.as:423");
					switch (obj.m_operator)
					{
					case EventScriptOperator.C_ASSIGN:
					{
                        // The left operand must be writable and of the same type as the right. The
                        // value is written through the left object, and 1, not the assigned value,
                        // is pushed as the expression's result.
                        DebugUtil.assert(operand0_object.isWritable() && operand1_object.isReadable() == js, "EventScriptVM.as:429");
						if (operand0_object.isInteger() && operand1_object.isInteger())
						{
							int operand1_value = operand1_object.ReadIntger();
							operand0_object.WriteIntger(operand1_value);
							_objectStack.push(EventScriptObject.CreateIntegerLiteral(1, 0, this));
						}
						else if (operand0_object.isString() && operand1_object.isString())
						{
							string operand1_value = operand1_object.ReadString();
                            operand0_object.WriteString(operand1_value);
							_objectStack.push(EventScriptObject.CreateIntegerLiteral(1, 0, this));
						}
						else
						{
                            DebugUtil.assert(false, "EventScriptVM.as:441");
                            return false;
						}
						break;
					}
					case EventScriptOperator.C_ADD:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:448");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:449");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						// In the default unchecked context the addition wraps, so int.MaxValue + 1
						// gives int.MinValue.
						int value = operand0_value + operand1_value;
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_SUB:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:458");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:459");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						int value = operand0_value - operand1_value;
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_MUL:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:468");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:469");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						int value = operand0_value * operand1_value;
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_DIV:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:478");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:479");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						// Integer division truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives
						// -3; a zero divisor throws DivideByZeroException.
						int value = operand0_value / operand1_value;
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_MOD:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:488");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:489");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						// The remainder takes the sign of the dividend: -7 % 3 gives -1 and 7 % -3
						// gives 1.
						int value = operand0_value % operand1_value;
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_AND:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:498");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:499");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						// Bitwise, unlike C_LAND: 6 AND 3 gives 2.
						int value = operand0_value & operand1_value;
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_OR:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:509");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:510");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						// Bitwise: 4 OR 1 gives 5.
						int value = operand0_value | operand1_value;
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_XOR:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:519");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:520");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						// Bitwise: 6 XOR 3 gives 5.
						int value = operand0_value ^ operand1_value;
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_LNOT:
					{
                        DebugUtil.assert(false, "EventScriptVM.as:529");
                        return false;
					}
					case EventScriptOperator.C_LAND:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:534");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:535");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						int value;
						// Tests the truth of each value, so 1 LAND 2 gives 1 because both are
						// nonzero. Both sides are always evaluated.
						if ((operand0_value != 0) && (operand1_value != 0))
						{
							value = 1;
						}
						else
						{
							value = 0;
						}
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_LOR:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:545");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:546");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						int value;
						// ORs the bits and then tests for nonzero, so 0 LOR 2 gives 1 and 0 LOR 0
						// gives 0; both operands are already evaluated.
						if ((operand0_value | operand1_value) != 0)
						{
							value = 1;
						}
						else
						{
							value = 0;
						}
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_EQUAL:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:556");
						// Integers compare by value and strings by content, pushing 1 for equal
						// and 0 otherwise; mixing an integer with a string aborts evaluation.
						if (operand0_object.isInteger() && operand1_object.isInteger())
						{
							int operand1_value = operand1_object.ReadIntger();
							int operand0_value = operand0_object.ReadIntger();
							int value;
							if (operand0_value == operand1_value)
							{
								value = 1;
							}
							else
							{
								value = 0;
							}
							_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						}
						else if (operand0_object.isString() && operand1_object.isString())
						{
							string operand1_value = operand1_object.ReadString();
							string operand0_value = operand0_object.ReadString();
							int value;
							if (operand0_value == operand1_value)
							{
								value = 1;
							}
							else
							{
								value = 0;
							}
							_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						}
						else
						{
                            DebugUtil.assert(false, "EventScriptVM.as:572");
                            return false;
						}
						break;
					}
					case EventScriptOperator.C_UNEQUAL:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:579");
						// Same type rules as C_EQUAL with the result inverted: "a" against "b"
						// pushes 1.
						if (operand0_object.isInteger() && operand1_object.isInteger())
						{
							int operand1_value = operand1_object.ReadIntger();
							int operand0_value = operand0_object.ReadIntger();
							int value;
							if (operand0_value != operand1_value)
							{
								value = 1;
							}
							else
							{
								value = 0;
							}
							_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						}
						else if (operand0_object.isString() && operand1_object.isString())
						{
							string operand1_value = operand1_object.ReadString();
							string operand0_value = operand0_object.ReadString();
							int value;
							if (operand0_value != operand1_value)
							{
								value = 1;
							}
							else
							{
								value = 0;
							}
							_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						}
						else
						{
                            DebugUtil.assert(false, "EventScriptVM.as:595");
                            return false;
						}
						break;
					}
					case EventScriptOperator.C_SMALLER:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:602");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:603");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						int value;
						// Signed comparison pushing 1 or 0; -1 against 0 gives 1.
						if (operand0_value < operand1_value)
						{
							value = 1;
						}
						else
						{
							value = 0;
						}
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_BIGGER:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:613");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:614");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						int value;
						if (operand0_value > operand1_value)
						{
							value = 1;
						}
						else
						{
							value = 0;
						}
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_SMALLEREQ:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:624");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:625");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						int value;
						if (operand0_value <= operand1_value)
						{
							value = 1;
						}
						else
						{
							value = 0;
						}
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					case EventScriptOperator.C_BIGGEREQ:
					{
                        DebugUtil.assert(operand0_object.isReadable() && operand1_object.isReadable() == js, "EventScriptVM.as:635");
                        DebugUtil.assert(operand0_object.isInteger() && operand1_object.isInteger() == js, "EventScriptVM.as:636");
						int operand1_value = operand1_object.ReadIntger();
						int operand0_value = operand0_object.ReadIntger();
						int value;
						if (operand0_value >= operand1_value)
						{
							value = 1;
						}
						else
						{
							value = 0;
						}
						_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
						break;
					}
					// The operators from here down are not valid inside a computation expression
					// and abort evaluation with false.
					case EventScriptOperator.C_COMMA:
					{
                        DebugUtil.assert(false, "EventScriptVM.as:646");
                        return false;
					}
					case EventScriptOperator.C_INT:
					case EventScriptOperator.C_STR:
					case EventScriptOperator.C_OBJ:
					case EventScriptOperator.C_WRD:
					{
                        DebugUtil.assert(false, "EventScriptVM.as:654");
                        return false;
					}
					case EventScriptOperator.C_EXCALL:
					{
                        DebugUtil.assert(false, "EventScriptVM.as:659");
                        return false;
					}
					case EventScriptOperator.C_MESSAGE:
					{
                        DebugUtil.assert(false, "EventScriptVM.as:664");
                        return false;
					}
					case EventScriptOperator.L_END:
					{
                        DebugUtil.assert(false, "EventScriptVM.as:669");
                        return false;
					}
					default:
					{
                        DebugUtil.assert(false, "EventScriptVM.as:674");
                        return false;
					}
					}
				}
			}
			else
			{
                // An object that is neither readable nor an operator cannot be evaluated.
                DebugUtil.assert(false, "EventScriptVM.as:680");
                return false;
			}
		}
		// A null top means the expression left no value on the stack.
		if (_objectStack.top() == null)
		{
            DebugUtil.assert(false, "EventScriptVM.as:687");
            return false;
		}
		return true;
	}

	/// <summary>
	/// Leaves the result on the stack for the caller and additionally requires it to be an integer.
	/// </summary>
	private bool _resolveComputationIntegerExpression()
	{
		bool b = _resolveComputationExpression();
		if (!b)
		{
			return false;
		}
		EventScriptObject obj = _objectStack.top();
		if (obj == null || !obj.isInteger())
		{
            DebugUtil.assert(false, "EventScriptVM.as:704");
            return false;
		}
		return true;
	}

	/// <summary>
	/// Same as the integer variant, but the result must be a string.
	/// </summary>
	private bool _resolveComputationStringExpression()
	{
		bool b = _resolveComputationExpression();
		if (!b)
		{
			return false;
		}
		EventScriptObject obj = _objectStack.top();
		if (obj == null || !obj.isString())
		{
            DebugUtil.assert(false, "EventScriptVM.as:721");
            return false;
		}
		return true;
	}

	/// <summary>
	/// Builds one string from a C_MESSAGE sequence up to L_END, appending integers as decimal text
	/// and strings as they are, then pushes it as a string literal. Example: C_MESSAGE, "HP ", 12,
	/// L_END yields "HP 12". With bCheckFirstObject the leading C_MESSAGE is read and verified
	/// here.
	/// </summary>
	private bool _resolveMessageOperator(bool bCheckFirstObject)
	{
        string message = string.Empty;
        string messageAdd = string.Empty;
		if (bCheckFirstObject)
		{
			EventScriptObject obj = _currentByteCode.readObject(this);
			if (obj == null || !obj.isOperator() || obj.m_operator != EventScriptOperator.C_MESSAGE)
			{
                DebugUtil.assert(false, "EventScriptVM.as:744");
                return false;
			}
		}
		while (true)
        {
            EventScriptObject obj = _currentByteCode.readObject(this);
			if (obj.isInteger())
			{
				messageAdd = obj.ReadIntger().ToString();
                message += messageAdd;
			}
			else if (obj.isString())
			{
				messageAdd = obj.ReadString();
                message += messageAdd;
			}
			else if (obj.isOperator())
			{
				if (obj.m_operator == EventScriptOperator.C_MESSAGE)
				{
					// A nested message consumes its own L_END and pushes its text, which is popped
					// and appended here, so nesting flattens into one string.
					bool b = _resolveMessageOperator(false);
					if (!b)
					{
						return false;
					}
					obj = _objectStack.pop();
					messageAdd = obj.ReadString();
                    message += messageAdd;
				}
				else if (obj.m_operator == EventScriptOperator.L_END)
				{
					break;
				}
				else
				{
                    DebugUtil.assert(false, "EventScriptVM.as:770");
                    return false;
				}
			}
			else
			{
                DebugUtil.assert(false, "EventScriptVM.as:774");
                return false;
			}
		}
        _objectStack.push(EventScriptObject.CreateStringLiteral(message, 0, this));
		return true;
	}

	/// <summary>
	/// Reads a WORD argument count, then that many argument expressions, so a count of 0 gives an
	/// empty list. Each value is popped and added as a boxed int or string in order; any failure
	/// returns null.
	/// </summary>
	private ArrayList _resolveCommnadArgList(EventScriptCommand command)
    {
		int argNum = _currentByteCode.readWORD();
		bool b;
        ArrayList argList = new ArrayList();
		for (int i = 0 ; i < argNum ; i++)
		{
			// Peeks without consuming: _resolveMessageOperator(true) reads and checks the
			// C_MESSAGE byte itself, while any other start belongs to an ordinary expression.
			int operatorCode = _currentByteCode.peekBYTE();
			if (operatorCode == EventScriptOperator.C_MESSAGE)
			{
				b = _resolveMessageOperator(true);
				if (!b)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:819");
                    return null;
				}
			}
			else
			{
				b = _resolveComputationExpression();
				if (!b)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:826");
                    return null;
				}
			}
			EventScriptObject obj = _objectStack.pop();
			if (obj == null)
			{
                DebugUtil.assert(false, "EventScriptVM.as:834");
                return null;
			}
			if (obj.isInteger())
			{
				int value = obj.ReadIntger();
				argList.Add(value);
			}
			else if (obj.isString())
			{
				string value = obj.ReadString();
				argList.Add(value);
			}
			else
			{
                DebugUtil.assert(false, "EventScriptVM.as:843");
                return null;
			}
		}
        return argList;
	}

	/// <summary>
	/// The arguments are read from the bytecode before any lookup, so they are consumed even when
	/// no callback exists for the code and false is returned.
	/// </summary>
	private bool _resolveInternalAndExternalGeneralCommnad(EventScriptCommand command)
    {
		ArrayList argList = _resolveCommnadArgList(command);
        if (argList == null) {
            DebugUtil.assert(false, "EventScriptVM.as:920");
            return false;
        }
        EventScriptCallback callback = null;
		EventScriptReturnObject returnObject = null;
		int code = command.m_code;
		
		if (_aInternalCommandCallBackFunc[code] != null)
		{
			callback = (_aInternalCommandCallBackFunc[code] as EventScriptCallback);
			returnObject = callback(argList);
		}
		else
		{
			if (_aExternalCommandCallBackFunc[code] != null)
			{
				callback = (_aExternalCommandCallBackFunc[code] as EventScriptCallback);
				returnObject = callback(argList);
			}
			else
			{
				return false;
			}
		}
		// A non-null result pushes exactly one literal, which C_EXCALL's depth check relies on; a
		// null result pushes nothing.
		if (returnObject != null)
		{
			if (returnObject.isInteger()) {
				int value = returnObject.readInteger();
				_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
            } else if (returnObject.isString()) {
				string value = returnObject.readString();
				_objectStack.push(EventScriptObject.CreateStringLiteral(value, 0, this));
			} else {
                DebugUtil.assert(false, "EventScriptVM.as:947");
                return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Setting the step already in effect does nothing, so an entry hook runs only on an actual
	/// change; only the execute hook does any work.
	/// </summary>
	private void _changeStep(int step)
	{
		if (_step != step)
		{
			_step = step;
			switch (_step)
			{
            case 0:
				_changeStepIdle();
				break;
			case 1:
				_changeStepInit();
				break;
			case 2:
				_changeStepExecute();
				break;
			case 3:
				_changeStepCommand();
				break;
			case 4:
				_changeStepSleep();
				break;
			case 5:
				_changeStepWakeup();
				break;
			case 6:
				_changeStepExit();
				break;
			case 7:
				_changeStepDone();
				break;
			case 8:
				_changeStepError();
				break;
			}
		}
	}

	private void _changeStepIdle()
	{
	}

	private void _changeStepInit()
	{
	}

	/// <summary>
	/// Clears the interrupted command on every entry to execute, so a finished wakeup cannot replay
	/// it.
	/// </summary>
	private void _changeStepExecute()
	{
		_currentCommand = null;
	}

	private void _changeStepCommand()
	{
	}

	private void _changeStepSleep()
	{
	}

	private void _changeStepWakeup()
	{
	}

	private void _changeStepExit()
	{
	}

	private void _changeStepDone()
	{
	}

	private void _changeStepError()
	{
	}

	/// <summary>
	/// Meant to be called repeatedly, for example once per frame. It runs at least one step handler
	/// and more when handlers bump _controlLoop. After boot, the first call runs init; if loading
	/// is done, init sets the counter to 2, which drops back to 1, so execute also runs in the same
	/// call.
	/// </summary>
	public void control()
	{
		_controlLoop = 1;
		while (_controlLoop > 0)
		{
			switch (_step)
			{
            case 0:
				_controlIdle();
				break;
			case 1:
				_controlInit();
				break;
			case 2:
				_controlExecute();
				break;
			case 3:
				_controlCommand();
				break;
			case 4:
				_controlSleep();
				break;
			case 5:
				_controlWakeup();
				break;
			case 6:
				_controlExit();
				break;
			case 7:
				_controlDone();
				break;
			case 8:
				_controlError();
				break;
			}
			_controlLoop--;
		}
        // The character window is updated after the step loop on every call, whatever the step.
        if (_characterWindow != null)
        {
			_characterWindow.control();
		}
	}

	private void _controlIdle()
	{
	}

	/// <summary>
	/// Returns without advancing until the bytecode reports its load is done, so each control call
	/// retries.
	/// </summary>
	private void _controlInit()
	{
		if (_currentByteCode != null && !_currentByteCode.isLoadDone())
		{
			return;
		}
        foreach (int seID in _currentByteCode.m_aSeList)
        {
            // Asks the sound manager to load each resource ID listed in the bytecode before any
            // command runs.
            AsSoundManager.getInstance().loadSeResource(seID, false);
        }
        // Execution starts at the bytecode's fixed start address rather than at position 0.
        _currentByteCode.setFilePointer(EventScriptCode.B_START_PC);
		_changeStep(_STEP_EXECUTE);
		_controlLoop++;
	}

	/// <summary>
	/// Runs commands one after another within a single call until the script exits, a callback
	/// sleeps or an error occurs. After CM_RETURN or CM_STOP, exit and done also run before control
	/// returns, because each bumps _controlLoop.
	/// </summary>
	private void _controlExecute()
	{
		if (_currentByteCode == null)
		{
            DebugUtil.assert(false, "EventScriptVM.as:1067");
            return;
		}
		while (true)
		{
			EventScriptCommand command = _currentByteCode.readCommand();
			if (command == null)
			{
                DebugUtil.assert(false, "EventScriptVM.as:1077");
                _changeStep(_STEP_ERROR);
                return;
			}
			// Stack depth before the command, used by the default case to drop a value the
			// callback pushed.
			int count = _objectStack.m_size;
			switch (command.m_code)
			{
			case EventScriptCommandTable.CM_ENDFILE:
			{
				// The only command whose expression may sleep. In that case the command is cloned
				// so _controlWakeup can finish the expression; otherwise its single result is
				// discarded.
				bool b = _resolveComputationExpression(true);
				if (!b)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1090");
                    return;
				}
				if (_step == _STEP_SLEEP)
				{
					_currentCommand = command.clone();
					return;
				}
				else
				{
					if (_objectStack.m_size != 1)
					{
                        DebugUtil.assert(false, "EventScriptVM.as:1098");
                        return;
					}
					_objectStack.pop();
				}
				break;
			}
			// Conditional block: the condition must be followed by a CM_GOTO whose DWORD target is
			// taken only when the condition is 0. Example: condition 0 with target T moves the
			// file pointer to T, while condition 2 continues past the GOTO into the block.
			case EventScriptCommandTable.CM_COMBLK:
			{
				bool b = _resolveComputationExpression();
				if (!b)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1109");
                    return;
				}
				if (_objectStack.m_size != 1)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1117");
                    return;
				}
				EventScriptObject obj = _objectStack.pop();
				if (!obj.isInteger())
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1122");
                    return;
				}
				int value = obj.ReadIntger();
				command = _currentByteCode.readCommand();
				if (command == null || command.m_code != EventScriptCommandTable.CM_GOTO)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1130");
                    return;
				}
				int jumpAddress = _currentByteCode.readDWORD();
				if (value == 0)
				{
					_currentByteCode.setFilePointer(jumpAddress);
				}
				break;
			}
			case EventScriptCommandTable.CM_GOTO:
			{
				// Absolute jump: the DWORD is used directly as the new file position.
				int jumpAddress = _currentByteCode.readDWORD();
				_currentByteCode.setFilePointer(jumpAddress);
				break;
			}
			case EventScriptCommandTable.CM_RETURN:
			{
				bool b = _resolveComputationExpression();
				if (!b)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1153");
                    return;
				}
				if (_objectStack.m_size != 1)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1157");
                    return;
				}
				EventScriptObject obj = _objectStack.pop();
				// A readable non-integer is rejected, so a string cannot become the return value.
				if (obj.isReadable() && !obj.isInteger())
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1162");
                    return;
				}
				_returnValue = obj.ReadIntger();
				_changeStep(_STEP_EXIT);
				// Lets exit, and then done, run in this same control call, so isShutdown turns
				// true before control returns.
				_controlLoop++;
				return;
			}
			case EventScriptCommandTable.CM_STOP:
			{
				// Ends the script without touching the return value.
				_changeStep(_STEP_EXIT);
				_controlLoop++;
				return;
			}
			default:
			{
				// Any other code is a callback command. A value it pushes is dropped here, because
				// a statement-level command leaves nothing on the stack.
				bool b = _resolveInternalAndExternalGeneralCommnad(command);
				if (_objectStack.m_size > count)
				{
					_objectStack.pop();
				}
				break;
			}
			}
			// On sleep the file pointer already sits after the command that slept; _controlSleep
			// then does nothing until wakeup.
			if (_step == _STEP_SLEEP)
			{
				break;
			}
		}
	}

	private void _controlCommand()
	{
		if (_currentCommand == null)
		{
            DebugUtil.assert(false, "EventScriptVM.as:1219");
            return;
		}
		int code = _currentCommand.m_code;
        DebugUtil.assert(false, "EventScriptVM.as:1237");
	}

	private void _controlSleep()
	{
	}

	/// <summary>
	/// Finishes the command interrupted by sleep: the wakeup value is pushed as the call's result,
	/// and the rest of the expression after C_EXCALL is evaluated. With no interrupted command, as
	/// when a plain callback command slept, it only returns to execute.
	/// </summary>
	private void _controlWakeup()
	{
        if (_currentCommand != null)
        {
			if(_currentCommand.m_code == EventScriptCommandTable.CM_ENDFILE ||
			   _currentCommand.m_code == EventScriptCommandTable.CM_COMBLK)
			{
				// The interrupted expression expects a value, so wakeup must have been given a
				// non-null return object.
				if(_returnObject == null)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1257");
                    return;
				}
				if (_returnObject.isInteger()) {
					int value = _returnObject.readInteger();
					_objectStack.push(EventScriptObject.CreateIntegerLiteral(value, 0, this));
				} else if (_returnObject.isString()) {
					string value = _returnObject.readString();
					_objectStack.push(EventScriptObject.CreateStringLiteral(value, 0, this));
				} else {
                    DebugUtil.assert(false, "EventScriptVM.as:1266");
                    return;
				}
				_returnObject = null;
                // Called without bAllowSleep, so a second sleep within the same expression fails.
                bool b = _resolveComputationExpression();
				if (!b)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1274");
                    return;
				}
				if (_objectStack.m_size != 1)
				{
                    DebugUtil.assert(false, "EventScriptVM.as:1278");
                    return;
                }
                if (_currentCommand.m_code == EventScriptCommandTable.CM_ENDFILE)
                {
					// For CM_ENDFILE the finished expression's result is discarded, as on the path
					// without sleep.
					_objectStack.pop();
                }
                else if (_currentCommand.m_code == EventScriptCommandTable.CM_COMBLK)
                {
                    DebugUtil.assert(false, "EventScriptVM.as:1308");
                    return;
                }
                else
                {
                    DebugUtil.assert(false, "EventScriptVM.as:1311");
                    return;
                }
			}
			else
			{
                DebugUtil.assert(false, "EventScriptVM.as:1315");
                return;
			}
            _currentCommand = null;
        }
        // _controlLoop is not bumped, so execution resumes on the next control call.
        _changeStep(_STEP_EXECUTE);
    }

	private void _controlExit()
	{
        // Entering done makes isShutdown true; the bump runs the empty done handler in the same
        // call.
        _changeStep(_STEP_DONE);
        _controlLoop++;
    }

	private void _controlDone()
	{
	}

	private void _controlError()
	{
	}

	private void _characterWindowOpenCallBackFunc()
	{
	}

	private void _characterWindowCloseCallBackFunc()
	{
	}

	private void _characterWindowClickCallBackFunc(CharaWnd characterWindow)
	{
	}
}
