using System.Collections;

/// <summary>
/// Stands in for the missing grade of a parade event (ProfileEventList): the grade entry of the
/// event list reply, of which the enemy level is read.
/// </summary>
public class ParadeEventParadeGradeInfo
{
	public int m_grade { get; private set; }
	public int m_enemyLv { get; private set; }

	public ParadeEventParadeGradeInfo(Hashtable obj)
	{
		m_grade = AScomp.toInt(obj["grade"]);
		m_enemyLv = AScomp.toInt(obj["enemyLv"]);
	}
}
