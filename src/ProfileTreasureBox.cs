using System.Collections;

/// <summary>
/// The treasure event of a quest, as the server sends it in "treasure": the monsters that may come
/// out of the box ("aMons").
/// </summary>
public class ProfileTreasureBox
{
	protected ArrayList _aProfMons = new ArrayList();

	public ArrayList m_aProfMons { get { return _aProfMons; } }

	public void setProfile(Hashtable data)
	{
		_aProfMons = new ArrayList();
		if (data == null) return;
		ArrayList aMons = data["aMons"] as ArrayList;
		if (aMons == null) return;
		foreach (Hashtable monsData in aMons) {
			ProfileMonster prof = new ProfileMonster();
			prof.setProfile(monsData);
			_aProfMons.Add(prof);
		}
	}
}
