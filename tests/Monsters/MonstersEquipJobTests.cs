using Xunit;

// The monsters part's equipment job from the home screen's grand menu (reinforce, fourth sub-menu
// button). The first commit holds only the screen's title bar (and an augment chooser that nothing
// opens), so the job sets up its title bar under the grand menu and goes back home.
[Collection("engine")]
public class MonstersEquipJobTests
{
	private readonly CoreGameFixture _game;

	public MonstersEquipJobTests(CoreGameFixture game)
	{
		_game = game;
	}

	[Fact]
	public void equipment_screen_sets_up_its_title_bar_and_returns_home()
	{
		EquipSynthesizeMain process = _game.open<EquipSynthesizeMain>("reinforceBtn", "subMenuBtn4");
		EquipsynthesisTopBar bar = null;
		Assert.True(_game.runUntil(() => (bar = CoreGameFixture.field(process, "_topBar") as EquipsynthesisTopBar) != null && bar.m_bStay, 10), "title bar not set up");
		MonsterTestData.backHome(_game);
	}
}
