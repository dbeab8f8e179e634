/*
 * Each fact calls a helper or manager directly and checks its answer. None takes the game fixture,
 * so none of them starts the game; the "engine" collection only keeps them from running beside
 * tests that do. The input and load facts use the shared InputManager and ResourceManager
 * singletons, so each one removes its receivers, input level and files before it ends.
 */
using System.Collections;
using pumpkin.events;
using UnityEngine;
using Xunit;

// The rules the screens rest on: ActionScript conversions and array edits, printf formats, how
// InputManager hands a touch to the receivers (input levels, priority, a receiver that takes it),
// ResourceManager ending every load even when one's callback fails, the serializer reading a date
// back, and the side scroll turning a page the same way whether it is dragged or flicked there.
[Collection("engine")]
public class FrameworkRuleTests
{
	[Fact]
	public void conversions_follow_actionscript()
	{
		// The expected values mean truncation toward zero: "12.7" gives 12 and -3.9 gives -3,
		// where floor would give -4.
		Assert.Equal(12, AScomp.toInt("12.7"));
		Assert.Equal(-3, AScomp.toInt(-3.9f));
		Assert.Equal(0, AScomp.toInt(null));
		Assert.Equal(0, AScomp.toInt("abc"));
		Assert.False(AScomp.toBoolean("false"));
		Assert.True(AScomp.toBoolean("1"));
		Assert.Equal("1.5", AScomp.toString(1.5f));
	}

	[Fact]
	public void splice_and_sort_edit_the_list_in_place()
	{
		ArrayList a = new ArrayList() { 1, 2, 3, 4 };
		// splice(list, start, count, …) removes count items from start and returns them as a new
		// list: one item from index 1 takes out 2 and leaves 1, 3, 4.
		Assert.Equal(new ArrayList() { 2 }, AScomp.splice(a, 1, 1, null));
		Assert.Equal(new ArrayList() { 1, 3, 4 }, a);
		// A negative count removes everything from start to the end, so index 1 onward of 1, 3, 4
		// goes and 1 is left.
		AScomp.splice(a, 1, -1);
		Assert.Equal(new ArrayList() { 1 }, a);

		ArrayList b = new ArrayList() { "b2", "a1", "b1", "a2" };
		// 頭の文字だけで比べる: 同じものは元の順を保つ
		AScomp.sort(b, (System.Func<object, object, bool>)((x, y) => ((string)x)[0] > ((string)y)[0]));
		// A sort that swapped equal keys would put b1 before b2; the expected order keeps the
		// input order within each letter.
		Assert.Equal(new ArrayList() { "a1", "a2", "b2", "b1" }, b);
	}

	[Fact]
	public void xml_is_read_into_nodes_by_name_and_attribute()
	{
		XMLNode root = XMLNode.parse("<list><message id=\"3\" text=\"a\"/><tip id=\"4\"/><message id=\"5\"/></list>");
		Assert.Equal("list", root.localName());
		Assert.Equal(3, root.elements().length());
		// Naming the elements filters the children in document order, so xml(1) is the message
		// with id 5 and the tip between them is skipped.
		XMLNodeList messages = root.elements("message");
		Assert.Equal(2, messages.length());
		Assert.Equal("5", messages.xml(1).attribute("id"));
		Assert.Equal("a", messages.xml(0)["@text"]);
		// 無い属性は空文字
		Assert.Equal(string.Empty, messages.xml(1)["@text"]);
		Assert.Equal(0, root.GetNodeList("none").length());
	}

	[Fact]
	public void printf_pads_and_rounds()
	{
		Assert.Equal("07/ 5/3.14/ab", Printf.printf("%02d/%2d/%.02f/%s", 7, 5, 3.14159, "ab"));
		Assert.Equal("-05", Printf.printf("%03d", -5));
	}

	[Fact]
	public void a_serialized_date_is_read_back_as_a_date()
	{
		// 2024-01-01 12:34:56 (+09:00) は UTC の 03:34:56
		AsDate date = Serializer.unserialize("s:31:\"Mon, 01 Jan 2024 12 34 56 +0900\";") as AsDate;
		// getTime is in milliseconds with the offset taken off, so reading the zone as UTC would
		// put the value nine hours out.
		Assert.Equal(1704080096000L, date.getTime());
	}

	[Fact]
	public void a_page_dragged_past_half_turns_the_same_way_as_a_flick()
	{
		string got = string.Empty;
		// Each call builds a fresh scroll with 300-wide columns, touches at 500, moves in steps of
		// 10 from 490 down to last and lets go at end. The first call makes 17 moves, a 170 drag,
		// past half of 300. The second moves once, to 490, and lets go at 440: only 60 in all, but
		// 50 of it at the release.
		System.Action<float, float> release = (last, end) => {
			SideScrollCalcPageTouchScroll scroll = new SideScrollCalcPageTouchScroll();
			scroll.m_columnSize = 300;
			scroll.m_leftTransitioning += () => got += "L";
			scroll.m_rightTransitioning += () => got += "R";
			scroll.touchStart(500);
			for (float x = 490; x >= last; x -= 10) scroll.touchMove(x);
			scroll.touchEnd(end);
		};
		// 左へゆっくり 170 引いて放すのも、左へ速く払うのも、次のページへの左向き
		release(330, 330);
		release(490, 440);
		Assert.Equal("LL", got);
	}

	[Fact]
	public void touch_goes_to_the_top_input_level_by_priority()
	{
		InputManager im = InputManager.getInstance();
		string got = string.Empty;
		object low = new object(), window = new object(), windowBack = new object();
		im.addMouseCallback(low, 0, null, (e) => { got += "low"; return true; });
		im.addMouseCallback(windowBack, 10, null, (e) => { got += "back"; return false; }, null, null, 0);
		// window has priority 5 and windowBack 0 at the same level 10, so window is asked first.
		im.addMouseCallback(window, 10, null, (e) => { got += "win"; return true; }, null, null, 5);
		im.startTypeLevel(10);
		try {
			im.updateMouse(100, 50);
			Input.setMouseButton(0, true);
			im.proc();
			Input.setMouseButton(0, false);
			im.proc();
			// レベル 10 の受け手だけが、優先度の高い順に受け、true で止まる
			Assert.Equal("win", got);
			Assert.False(im.isEnable(0));

			// レベルを戻すと下の受け手にも届き、false を返した受け手の次へ進む
			im.endTypeLevel(10);
			// Without window, windowBack answers first; it returns false, so the touch goes on to
			// low.
			im.delMouseCallback(window);
			got = string.Empty;
			Input.setMouseButton(0, true);
			im.proc();
			Input.setMouseButton(0, false);
			im.proc();
			Assert.Equal("backlow", got);
			Assert.True(im.isEnable(0));
		}
		finally {
			// This runs even when an assertion fails, so no raised level or receiver is left in
			// the shared InputManager for later tests.
			im.endTypeLevel(10);
			im.delMouseCallback(low);
			im.delMouseCallback(window);
			im.delMouseCallback(windowBack);
		}
	}

	[Fact]
	public void a_load_whose_callback_throws_does_not_keep_the_other_loads_from_ending()
	{
		ResourceManager rm = ResourceManager.getInstance();
		bool bLoaded = false;
		rm.load("core-tests/a.xml", (l) => { throw new System.InvalidOperationException(); });
		rm.load("core-tests/b.xml", (l) => { bLoaded = true; });
		Assert.Throws<System.InvalidOperationException>(() => rm.control());
		// 残りは次のフレームで読み終わる
		rm.control();
		Assert.True(bLoaded);
		Assert.True(rm.isLoaded("core-tests/b.xml"));
		rm.forceUnload("core-tests/a.xml");
		rm.forceUnload("core-tests/b.xml");
	}
}
