/// <summary>
/// 数値が増えるアニメーションの見せ方
/// Written from MonsterSynthesizeParamAddOne, which picks a mode and hands it to
/// AnimetionTask.generateIntTextAnim as the count-up's frame count: NONE sets the number at once,
/// VISIBLE counts it up where it can be seen.
/// </summary>
public static class GrowUpAnimator
{
	public struct AnimMode
	{
		public static readonly AnimMode NONE = new AnimMode(0);
		public static readonly AnimMode VISIBLE = new AnimMode(ASutil.Calc15FrameRateTo(10));

		private readonly int _frame;

		private AnimMode(int frame) { _frame = frame; }

		public static implicit operator int(AnimMode mode) { return mode._frame; }
	}
}
