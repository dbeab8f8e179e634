/*
 * Writes compiled scripts into a temporary resource folder and runs them through the
 * EventScriptManager singleton, stepping ResourceManager and the manager one frame at a time. The
 * tests cover trigger matching and an external command, and a character that slides into place.
 * Dispose puts back the resource root this instance saw when it was built, because WriteScript
 * repoints it.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace Tests.Map
{
	[Collection("engine")]
	public class EventScriptManagerTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test restores the root it started
		/// with.
		/// </summary>
		private readonly string _resourceRoot = ResourceManager.m_resourceRoot;

		public void Dispose()
		{
			ResourceManager.m_resourceRoot = _resourceRoot;
		}

		private static void WriteScript(uint eventId, byte[] code)
		{
			// Every write repoints the shared root to the same folder under the system temp path.
			ResourceManager.m_resourceRoot = Path.Combine(Path.GetTempPath(), "map-tests-resources");
			string file = Path.Combine(ResourceManager.m_resourceRoot, EventScriptManager.createScriptFilenameByEventID(eventId));
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, code);
		}

		private static MCEventClip LastClip(EventClipManager clips, string name)
		{
			MCEventClip last = null;
			// Scans clip ids 0 to 999 and keeps the last match, so it returns the highest id with
			// that name, or null when there is none.
			for (int id = 0; id < 1000; id++) {
				MCEventClip clip = clips.getClip(id);
				if (clip != null && clip.m_mcObj.name == name) last = clip;
			}
			return last;
		}

		private static void Frames(int n)
		{
			for (int i = 0; i < n; i++) {
				// Each frame runs the resource manager before the script manager.
				ResourceManager.getInstance().control();
				EventScriptManager.getInstance().control();
			}
		}

		[Fact]
		public void TriggeredEventRunsItsScriptWithTheScreensCommandsAndEnds()
		{
			const uint eventId = 91001;
			ScriptWriter w = new ScriptWriter();
			// WAIT(2): an internal command that sleeps the script for two 15 fps frames
			w.Cmd(103, 1).Int(2).End();
			// r3 = CMD390(5): a command the screen registered
			w.Expr().Reg(3).Call(390, 1).Int(5).End().Op(EventScriptOperator.C_ASSIGN).End();
			w.Return().Reg(3).End();
			WriteScript(eventId, w.Bytes());

			EventScriptManager manager = EventScriptManager.getInstance();
			manager.reset();
			manager.allUnregisterInfos();
			manager.registerInfo(eventId, 200, new ArrayList { 7 });
			manager.registerExternalCommandCallBack(390, a => EventScriptReturnObject.CreateInteger((int)a[0] * 10));
			int result = -1;
			// The registered parameters are [7], so a predicate that wants 8 does not start the
			// event and a predicate that wants 7 does.
			Assert.False(manager.checkStart(r => result = r, 200, (id, p) => (int)p[0] == 8));
			Assert.True(manager.checkStart(r => result = r, 200, (id, p) => (int)p[0] == 7));
			Assert.True(manager.isExecute());

			// Two frames are enough to reach the WAIT command and sleep in it.
			Frames(2);
			Assert.True(manager.isSleep());
			// Converts the two 15 fps frames of WAIT to the running frame rate and adds two frames
			// to finish, after which the callback has received 5 * 10 = 50.
			Frames(ASutil.Calc15FrameRateTo(2) + 2);
			Assert.Equal(50, result);
			Assert.False(manager.isExecute());
			// The callback is removed because the manager is shared with other tests.
			manager.unregisterExternalCommandCallBack(390);
		}

		[Fact]
		public void AdventureSceneSlidesItsCharacterIntoPlace()
		{
			const uint eventId = 91002;
			ScriptWriter w = new ScriptWriter();
			// r1 = CHRMAKE("Event/Chr/Player.swf", 1, 100, 200, 5, 0)
			w.Expr().Reg(1).Call(150, 6).Str("Event/Chr/Player.swf").End().Int(1).End().Int(100).End().Int(200).End().Int(5).End().Int(0).End()
				.Op(EventScriptOperator.C_ASSIGN).End();
			// CHRIN(r1, 1, 4): slide in over 4 frames at 15 fps
			w.Cmd(153, 3).Reg(1).End().Int(1).End().Int(4).End();
			// CHRUPTDATE(1): start the scene and wait until it has played
			w.Cmd(156, 1).Int(1).End();
			w.Return().Reg(1).End();
			WriteScript(eventId, w.Bytes());

			EventScriptManager manager = EventScriptManager.getInstance();
			manager.reset();
			manager.bootByEventId(eventId);
			Frames(2);
			MCEventClip clip = LastClip(manager.m_clipManager, "EventChr");
			Assert.True(manager.isSleep());
			// Partway through the slide, x is still short of its target of 100.
			Assert.InRange(clip.m_mcObj.x, 0f, 99f);
			// Steps at most 0x20 frames and stops as soon as the script ends.
			for (int i = 0; i < 0x20 && manager.isExecute(); i++) Frames(1);
			Assert.True(manager.isShutdown());
			Assert.Equal(100f, clip.m_mcObj.x);
			Assert.Equal(200f, clip.m_mcObj.y);
			Assert.True(clip.m_mcObj.visible);
		}
	}
}
