/*
 * Holds one expedition rank and its probability, copied by setParam from the rank and probability
 * keys of a Hashtable.
 */
using System.Collections;

public class ExpeditionAppearanceRank
{
	private int _rank;
	private float _probabirity;

	public ExpeditionAppearanceRank()
	{
	}

	public int m_rank
	{
		get
		{
			return _rank;
		}
	}

	public float m_probabirity
	{
		get
		{
			return _probabirity;
		}
	}

	public void setParam(Hashtable data)
	{
		_rank = AScomp.toInt(data["rank"]);
		_probabirity = AScomp.toFloat(data["probability"]);
	}
}
