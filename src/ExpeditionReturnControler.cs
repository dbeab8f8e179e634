using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// スカウトから帰ってくる演出
/// Written from ExpeditionProcess: the scouted monsters ride the returning tram of the end field
/// ("monsNull1".. of its tram clip); it ends once the field has come in and stays.
/// </summary>
public class ExpeditionReturnControler
{
	private ExpeditionMainField _field;
	private List<MonsterIcon> _aIcon = new List<MonsterIcon>();

	public ExpeditionReturnControler(ExpeditionMainField field, List<ExpeditionScoutData> aScout)
	{
		_field = field;
		for (int i = 0; i < aScout.Count; i++) {
			MonsterIcon icon = new MonsterIcon(aScout[i].m_monster.m_speciesId, false);
			icon.setMotion("stay", false, false);
			icon.setParent(_field.m_mcEnd.getChildByName("monsNull" + (i + 1)) as DisplayObjectContainer);
			_aIcon.Add(icon);
		}
	}

	public bool m_bEnd { get; private set; }

	public void control()
	{
		foreach (MonsterIcon icon in _aIcon) icon.control();
		if (_field.m_bStay) m_bEnd = true;
	}

	public void release()
	{
		foreach (MonsterIcon icon in _aIcon) icon.release();
		_aIcon.Clear();
		_field = null;
	}
}
