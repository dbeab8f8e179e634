/*
 * Holds one monster that can appear on an expedition; setParam fills it from a Hashtable using
 * AScomp conversions, and the values are read through get-only properties. Until setParam runs,
 * every value keeps its default of 0 or null.
 */
using System.Collections;

public class ExpeditionAppearanceMonster
{
	private int _rank;
	private string _name;
	private int _speciesId;
	private float _probability;

	public ExpeditionAppearanceMonster()
	{
	}

	public int m_rank
	{
		get
		{
			return _rank;
		}
	}

	public string m_name
	{
		get
		{
			return _name;
		}
	}

	public int m_speciesId
	{
		get
		{
			return _speciesId;
		}
	}

	public float m_probability
	{
		get
		{
			return _probability;
		}
	}

	public void setParam(Hashtable data)
	{
		_rank = AScomp.toInt(data["rank"]);
		_name = AScomp.toString(data["name"]);
		_speciesId = AScomp.toInt(data["speciesId"]);

		//初ＲＡＮＫ、モンスターＩＤが０（なし）の場合、
		//_probabilityが存在しないため、error回避しました
		if(data.ContainsKey("dispProbability") == true)
		{
			_probability = AScomp.toFloat(data["dispProbability"]);
		}
		else
		{
			_probability = 0f;
		}
	}
}
