/// <summary>
/// 出発前ブリーフィングの情報
/// Written from its callers (ParadeBriefing, the event briefing that derives from it, the area
/// camp): what a parade or event shows before it starts.
/// </summary>
public class ProfileBriefing {
	public int m_type { get; private set; }
	public string m_title { get; private set; }
	public int m_level { get; private set; }
	public int m_stamina { get; private set; }
	public bool m_bCheck { get; private set; }
	public int m_enemyLevel { get; private set; }
	public int m_waveNum { get; private set; }
	public int m_eventKind { get; private set; }
	public BriefingBossData m_bossData { get; private set; }
	public BriefingHuntData m_huntData { get; private set; }
	public EquestAttainDeliveryData m_DeliveryHunt { get; private set; }
	public IParadeRule m_paradeRule { get; private set; }
	public ISlayerMonster m_slayerMonster { get; private set; }

	public ProfileBriefing(int type, string title, int level, int stamina, bool bCheck, int enemyLevel, int waveNum, int eventKind,
		BriefingBossData bossData, BriefingHuntData huntData, EquestAttainDeliveryData deliveryHunt, IParadeRule paradeRule, ISlayerMonster slayerMonster) {
		m_type = type;
		m_title = title;
		m_level = level;
		m_stamina = stamina;
		m_bCheck = bCheck;
		m_enemyLevel = enemyLevel;
		m_waveNum = waveNum;
		m_eventKind = eventKind;
		m_bossData = bossData;
		m_huntData = huntData;
		m_DeliveryHunt = deliveryHunt;
		m_paradeRule = paradeRule;
		m_slayerMonster = slayerMonster;
	}
}
