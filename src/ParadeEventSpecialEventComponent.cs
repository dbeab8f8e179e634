/*
 * Shows an event's grade on a clip by passing its grade number to ZnUtils.StopLabel; returns false
 * and changes nothing when either argument is null.
 */
using pumpkin.display;

/// <summary>
/// 行事の札の特別ルール表示: 段位 (grade) の絵を出す。段位の情報が無ければ出さない (false)
/// </summary>
public class ParadeEventSpecialEventComponent
{
	public bool setDataToDiplayObject( DisplayObjectContainer mc, ParadeEventParadeGradeInfo gradeInfo )
	{
		if( mc == null || gradeInfo == null )
		{
			return false;
		}
		ZnUtils.StopLabel( mc, gradeInfo.m_grade );
		return true;
	}
}
