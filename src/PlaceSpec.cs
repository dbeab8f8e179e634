/// <summary>
/// 場所 (ワールド・エリア・拠点)
/// Written from its callers: a world, an area in it and a base (camp) in the area; -1 is none.
/// m_placeId packs the three into one number (world * 1000000 + area * 1000 + base) for the
/// map's ids, and getSpecFromId unpacks it.
/// </summary>
public class PlaceSpec {
	private const int _WORLD = 1000000;
	private const int _AREA = 1000;

	public int world;
	public int area;
	public int baseId;

	public PlaceSpec(int world, int area, int baseId) {
		this.world = world;
		this.area = area;
		this.baseId = baseId;
	}

	public int m_placeId {
		get {
			if (world < 0 || area < 0 || baseId < 0) return -1;
			return world * _WORLD + area * _AREA + baseId;
		}
	}

	public static PlaceSpec getSpecFromId(int placeId) {
		if (placeId < 0) return new PlaceSpec(-1, -1, -1);
		return new PlaceSpec(placeId / _WORLD, (placeId % _WORLD) / _AREA, placeId % _AREA);
	}

	public PlaceSpec clone() {
		return new PlaceSpec(world, area, baseId);
	}

	public bool isArea(PlaceSpec spec) {
		return spec != null && spec.world == world && spec.area == area;
	}

	public bool isEqual(PlaceSpec spec) {
		return isArea(spec) && spec.baseId == baseId;
	}
}
