using System.Collections;

/// <summary>
/// Stands in for the missing passive skill table (PassiveSkillHelper): the PassiveSkill nodes of
/// parameter/passiveSkill.xml (preloaded by HomeMenuProcess), read once the file is loaded.
/// </summary>
public class PassiveSkillManager
{
	public const string FILE_NAME = "parameter/passiveSkill.xml";
	private static PassiveSkillManager _instance;
	private Hashtable _oParam;

	public static PassiveSkillManager getInstance()
	{
		if (_instance == null)
		{
			_instance = new PassiveSkillManager();
		}
		return _instance;
	}

	/// <summary>
	/// The skill of the id, or null when the id is not in the table or the file is not loaded yet.
	/// </summary>
	public PassiveSkillParam getPassiveSkillParam(int id)
	{
		if (_oParam == null)
		{
			if (!ResourceManager.getInstance().isLoadedArray(new ArrayList { FILE_NAME }))
			{
				return null;
			}
			_oParam = new Hashtable();
			XMLNode xml = ResourceManager.getInstance().createXml(FILE_NAME);
			foreach (XMLNode node in xml.GetNodeList("PassiveSkill"))
			{
				PassiveSkillParam param = new PassiveSkillParam(node);
				_oParam[param.m_id] = param;
			}
		}
		return _oParam[id] as PassiveSkillParam;
	}
}
