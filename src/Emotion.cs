/// <summary>
/// Stands in for the missing emotion entry of adventure scenes: its number, the motion label that
/// shows it, and the name of its mark clip (whose anchor in a portrait is that name without "Mc").
/// </summary>
public class Emotion
{
	public int no;
	public string anime;
	public string write;

	public Emotion(int no, string anime, string write)
	{
		this.no = no;
		this.anime = anime;
		this.write = write;
	}
}
