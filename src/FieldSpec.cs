/// <summary>
/// Stands in for the missing spec of a road on the area map: the area and the two camps it joins.
/// </summary>
public class FieldSpec
{
	public int world;
	public int area;
	public int fromBase;
	public int toBase;

	public FieldSpec(int world, int area, int fromBase, int toBase)
	{
		this.world = world;
		this.area = area;
		this.fromBase = fromBase;
		this.toBase = toBase;
	}
}
