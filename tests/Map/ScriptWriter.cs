/*
 * Appends opcodes and operands to a growing byte list, and every writer method returns the writer
 * itself, so one statement can be written as a single chain. Expressions are closed by End, and
 * jump targets can be filled in afterwards with PatchDword.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Tests.Map
{
	/// <summary>
	/// Writes byte code in the layout that EventScriptByteCode reads for EventScriptVM.
	/// </summary>
	public class ScriptWriter
	{
		/// <summary>
		/// The buffer starts with four zero bytes, so Pc and every patch position count them.
		/// </summary>
		private readonly List<byte> _b = new List<byte> { 0, 0, 0, 0 };

		public int Pc { get { return _b.Count; } }
		/// <summary>
		/// Writes 16 bits low byte first and drops any higher bits.
		/// </summary>
		public ScriptWriter Word(int v) { _b.Add((byte)v); _b.Add((byte)(v >> 8)); return this; }
		/// <summary>
		/// BitConverter writes in the machine's byte order.
		/// </summary>
		public ScriptWriter Dword(int v) { _b.AddRange(BitConverter.GetBytes(v)); return this; }
		public ScriptWriter Op(int op) { _b.Add((byte)op); return this; }
		public ScriptWriter Int(int v) { return Op(EventScriptOperator.C_INT).Dword(v); }
		public ScriptWriter Str(string s)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			// The length word counts UTF-8 bytes, not characters.
			Op(EventScriptOperator.C_STR).Word(bytes.Length);
			_b.AddRange(bytes);
			return this;
		}
		/// <summary>
		/// A register operand is C_OBJ, then a byte that is 1 for a string register and 0 for an
		/// integer one, then the index as a word.
		/// </summary>
		public ScriptWriter Reg(int index, bool bString = false) { return Op(EventScriptOperator.C_OBJ).Op(bString ? 1 : 0).Word(index); }
		public ScriptWriter End() { return Op(EventScriptOperator.L_END); }
		//! statement command: code, argument count; the arguments follow as expressions
		public ScriptWriter Cmd(int code, int argNum = -1) { Word(code); if (argNum >= 0) Word(argNum); return this; }
		//! a command called inside an expression
		public ScriptWriter Call(int code, int argNum) { return Op(EventScriptOperator.C_EXCALL).Word(code).Word(argNum); }
		/// <summary>
		/// Expression statements start with the CM_ENDFILE code and no argument count.
		/// </summary>
		public ScriptWriter Expr() { return Cmd(EventScriptCommandTable.CM_ENDFILE); }
		public ScriptWriter Return() { return Cmd(EventScriptCommandTable.CM_RETURN); }
		/// <summary>
		/// Overwrites four bytes at pos, which must already exist in the buffer.
		/// </summary>
		public int PatchDword(int pos, int v) { byte[] a = BitConverter.GetBytes(v); for (int i = 0; i < 4; i++) _b[pos + i] = a[i]; return v; }
		public byte[] Bytes() { return _b.ToArray(); }
	}
}
