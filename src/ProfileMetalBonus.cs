/*
 * Holds metal bonus EXP per species id from a received list. Later entries for the same species
 * overwrite earlier ones, and unknown species read as 0.
 */
using System.Collections;

public class ProfileMetalBonus
{
	private Hashtable _aMetalBonus = new Hashtable();

	public ProfileMetalBonus()
	{
	}

	/// <summary>
	/// メタルボーナス受取データ
	/// </summary>
	/// <param name="P2301Result_aMetalExp"></param>
	public void setReceiveData(ArrayList P2301Result_aMetalExp)
	{
		// Each entry must be a Hashtable with speciesId and exp; existing entries are kept, not
		// cleared.
		foreach (Hashtable s in P2301Result_aMetalExp) {
			int speciesId = AScomp.toInt(s["speciesId"]);
			int bonus = AScomp.toInt(s["exp"]);

			this._aMetalBonus[speciesId] = bonus;
		}
	}

	/// <summary>
	/// メタルボーナスを保有しているか？
	/// </summary>
	/// <param name="speciesId"></param>
	public bool hasMetalBonus(int speciesId)
	{
		return this.selectMetalBonus(speciesId) > 0;
	}

	/// <summary>
	/// 受領したボーナスを返す
	/// </summary>
	/// <param name="speciesId"></param>
	/// <returns></returns>
	public int selectMetalBonus(int speciesId)
	{
		// A missing key gives null, read as 0.
		return (this._aMetalBonus[speciesId] == null) ? 0 : AScomp.toInt(this._aMetalBonus[speciesId]);
	}
}
