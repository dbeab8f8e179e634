/// <summary>
/// Stands in for the missing emotion table of adventure scenes. The game's entries are master
/// data that is not here, so the table is empty.
/// </summary>
public static class EmotionId
{
	public static readonly Emotion[] EMOTION_LABEL_ARRAY = new Emotion[0];
}
