/*
 * Passes the parent and the end callback unchanged to EffectCaptionQuestStart.
 */
using pumpkin.display;

/// <summary>
/// 協力対戦の「クエスト開始」の見出し。見出しは通常の出陣と同じもの (先読みする swf は getSwfPath)
/// </summary>
public class EffectCaptionMultiQuestStart : EffectCaptionQuestStart
{
	/// <summary>
	/// Must name the swf that the base constructor loads.
	/// </summary>
	public static string getSwfPath()
	{
		return "Caption/CaptionParade.swf";
	}

	public EffectCaptionMultiQuestStart( DisplayObjectContainer parent, ZnCallback.DefaultCallback cbEnd )
		: base( parent, cbEnd )
	{
	}
}
