/*
 * Runs hand-built byte code directly in an EventScriptVM, without the manager or any files. The
 * tests cover command calls, sleep and wakeup, which command wins when internal and external
 * commands share a code, and operators, strings and conditional jumps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace Tests.Map
{
	public class EventScriptVMTests
	{
		/// <summary>
		/// Boots the code, then steps until the VM shuts down, sleeps or uses up maxFrames, and
		/// returns m_returnValue whether or not the script has ended.
		/// </summary>
		private static int Run(EventScriptVM vm, byte[] code, int maxFrames = 20)
		{
			Assert.True(vm.boot(new EventScriptByteCode(code, null, 0u)));
			for (int i = 0; i < maxFrames && vm.isBoot() && !vm.isSleep(); i++) vm.control();
			return vm.m_returnValue;
		}

		[Fact]
		public void ScriptRunsItsCommandsAndEndsWithItsReturnValue()
		{
			EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
			ArrayList seen = null;
			vm.registerExternalCommandCallBack(300, a => { seen = a; return null; });
			vm.registerExternalCommandCallBack(301, a => EventScriptReturnObject.CreateInteger(7));

			ScriptWriter w = new ScriptWriter();
			// CMD300(2 + 3, "ab")
			w.Cmd(300, 2).Int(2).Int(3).Op(EventScriptOperator.C_ADD).End().Str("ab").End();
			// r0 = CMD301()
			w.Expr().Reg(0).Call(301, 0).Op(EventScriptOperator.C_ASSIGN).End();
			// return r0 * 2
			w.Return().Reg(0).Int(2).Op(EventScriptOperator.C_MUL).End();

			// CMD301 returns 7 into r0, and the return expression doubles it to 14.
			Assert.Equal(14, Run(vm, w.Bytes()));
			Assert.True(vm.isShutdown());
			// The arguments reach the callback already evaluated: 2 + 3 becomes 5, next to "ab".
			Assert.Equal(new ArrayList { 5, "ab" }, seen);
			Assert.Equal(7, vm.ReadIntgerRegister(0, null));
			// The same VM refuses a second boot once its script has run.
			Assert.False(vm.boot(new EventScriptByteCode(w.Bytes(), null, 0u)));
		}

		[Fact]
		public void CommandThatSleepsInsideAnExpressionGetsTheWakeupValue()
		{
			EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
			vm.registerExternalCommandCallBack(302, a => { vm.sleep(); return null; });
			ScriptWriter w = new ScriptWriter();
			// r1 = CMD302() + 1; return r1
			w.Expr().Reg(1).Call(302, 0).Int(1).Op(EventScriptOperator.C_ADD).Op(EventScriptOperator.C_ASSIGN).End();
			w.Return().Reg(1).End();

			// Run stops at the sleep inside the expression.
			Run(vm, w.Bytes());
			Assert.True(vm.isSleep());
			// The wakeup value 9 becomes the result of CMD302, so r1 = 9 + 1 = 10; two more steps
			// finish the script.
			Assert.True(vm.wakeup(EventScriptReturnObject.CreateInteger(9)));
			vm.control();
			vm.control();
			Assert.True(vm.isShutdown());
			Assert.Equal(10, vm.m_returnValue);
		}

		[Fact]
		public void InternalCommandWinsOverExternalOfTheSameCode()
		{
			EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
			vm.registerExternalCommandCallBack(303, a => EventScriptReturnObject.CreateInteger(1));
			vm.registerInternalCommandCallBack(303, a => EventScriptReturnObject.CreateInteger(2));
			ScriptWriter w = new ScriptWriter();
			w.Return().Call(303, 0).End();
			Assert.Equal(2, Run(vm, w.Bytes()));
		}

		[Theory]
		[InlineData(EventScriptOperator.C_SUB, 7, 2, 5)]
		[InlineData(EventScriptOperator.C_DIV, -7, 2, -3)]
		[InlineData(EventScriptOperator.C_MOD, -7, 2, -1)]
		[InlineData(EventScriptOperator.C_SMALLER, 2, 7, 1)]
		[InlineData(EventScriptOperator.C_BIGGEREQ, 2, 7, 0)]
		[InlineData(EventScriptOperator.C_UNEQUAL, 3, 3, 0)]
		[InlineData(EventScriptOperator.C_XOR, 6, 3, 5)]
		[InlineData(EventScriptOperator.C_LAND, 1, 2, 1)]
		public void BinaryOperatorsTakeTheLeftOperandFirst(int op, int left, int right, int expected)
		{
			EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
			ScriptWriter w = new ScriptWriter();
			w.Return().Int(left).Int(right).Op(op).End();
			Assert.Equal(expected, Run(vm, w.Bytes()));
		}

		[Fact]
		public void StringsCompareAndMessagesJoinNumbersAndText()
		{
			EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
			string joined = null;
			vm.registerExternalCommandCallBack(304, a => { joined = (string)a[0]; return null; });
			ScriptWriter w = new ScriptWriter();
			// CMD304(<12 "a">)
			w.Cmd(304, 1).Op(EventScriptOperator.C_MESSAGE).Int(12).Str("a").End();
			// s2 = "x"; return s2 == "x"
			w.Expr().Reg(2, true).Str("x").Op(EventScriptOperator.C_ASSIGN).End();
			w.Return().Reg(2, true).Str("x").Op(EventScriptOperator.C_EQUAL).End();
			Assert.Equal(1, Run(vm, w.Bytes()));
			Assert.Equal("12a", joined);
		}

		[Theory]
		[InlineData(0, 2)]
		[InlineData(1, 1)]
		public void ConditionalBlockJumpsOnlyWhenTheConditionIsZero(int condition, int expected)
		{
			EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
			ScriptWriter w = new ScriptWriter();
			// CM_COMBLK takes the condition, and CM_GOTO takes a 4-byte target that is filled in
			// later.
			w.Cmd(EventScriptCommandTable.CM_COMBLK).Int(condition).End().Cmd(EventScriptCommandTable.CM_GOTO);
			// Pc is the offset where the placeholder dword is about to be written.
			int patch = w.Pc;
			w.Dword(0);
			w.Return().Int(1).End();
			// The target is the offset of the second return, counted from the start of the buffer,
			// including its four leading zero bytes.
			w.PatchDword(patch, w.Pc);
			w.Return().Int(2).End();
			Assert.Equal(expected, Run(vm, w.Bytes()));
		}
	}
}
