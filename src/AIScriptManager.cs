/*
 * Runs monster AI scripts on a shared script VM and answers the VM's internal commands with battle
 * data about the monster whose turn it is. The constructor loads every script's bytecode by file
 * name and binds each command number to a private callback. setMonsters supplies the two sides of
 * the battle. think then points the shared state (_owner, _request, _autoTargetId) at one monster
 * and runs the chosen script to completion, so the callbacks only make sense while think is
 * running. Query commands return integers. List and pool commands build up _targetList and
 * _skillPool across calls. Exec commands write an action into the monster's request and set the
 * value think returns.
 */
using System.Collections;
using System.Collections.Generic;


public class AIScriptManager
{
	/// <summary>
	/// Used both as the distance under which getAIAlert reports 50 and as 100 in percent tests and
	/// return values, e.g. SETUPPOOL treats a rate of 100 or more as certain.
	/// </summary>
	public const int ALERT_YELLOW_DIST = 100;
	public static string NPC_AI_SCRIPT_NAME = "mb1473183020.mbb";
	public static string PANIC_AI_SCRIPT_NAME = "mb454202516.mbb";

	/// <summary>
	/// Set by setMonsters. Which of _targets and _players counts as the enemy side depends on the
	/// owner's m_bDivPlayer (see getTargetsFromFlag).
	/// </summary>
	protected ArrayList _targets;
	protected ArrayList _players;
	/// <summary>
	/// Players first, then targets, rebuilt on every setMonsters call. Returned for side flag 2.
	/// </summary>
	protected ArrayList _allMonsters;
	/// <summary>
	/// The monster currently thinking. It is set at the start of think and stays set afterwards, so
	/// callbacks read this monster's stats, skills and manager.
	/// </summary>
	protected MultiBattleMonster _owner;
	
	/// <summary>
	/// Set by the exec callbacks and returned by think. When a script runs several exec commands,
	/// the last one decides the value.
	/// </summary>
	protected bool _useRequest;
	protected AIRequestData _request;
	
	/// <summary>
	/// Written only by selectNearestTargets and read by the GETMYALERT command, so a script sees
	/// the alert of its latest nearest-target search.
	/// </summary>
	protected int _myAlert;
	/// <summary>
	/// Reset to -1 at the start of every think. The selectFrom*Skill helpers fill it with the
	/// target they picked, and GETENEMYID method 4 hands it back to the script.
	/// </summary>
	protected int _autoTargetId;
	protected AITargetList _targetList;
	protected AISkillPool _skillPool;
	protected ArrayList _selMons;

	private ArrayList _aArg;
	private ArrayList _aArray;
	private EventScriptVM _vm;

	/// <summary>
	/// One bytecode per script file name, filled by _loadAI. think looks scripts up here by the
	/// exact name it is given.
	/// </summary>
	private Dictionary<string, EventScriptByteCode> _scriptByteCodeDic = new Dictionary<string, EventScriptByteCode>(); 

	/// <summary>
	/// The two built-in scripts are loaded before the caller's list, and _loadAI skips names
	/// already present, so duplicates in the list are harmless. A null list throws on ForEach. The
	/// VM is created once and reused by every think call.
	/// </summary>
	public AIScriptManager(List<string> aiScriptFileNameList)
	{
		_loadAI(NPC_AI_SCRIPT_NAME);
		_loadAI(PANIC_AI_SCRIPT_NAME);

		aiScriptFileNameList.ForEach(a =>
		{
			_loadAI(a);
		});

		_vm = new EventScriptVM(new EventScriptVMStyle());
		
		// Each registration binds a command number that scripts emit to the callback that answers
		// it. Scripts depend on these exact numbers, so renumbering one breaks every script that
		// uses it.
		_vm.registerInternalCommandCallBack(409, _commandCallBack_CMD_GETMYID);
		_vm.registerInternalCommandCallBack(410, _commandCallBack_CMD_GETMYHP);
		_vm.registerInternalCommandCallBack(411, _commandCallBack_CMD_GETMYMP);
		_vm.registerInternalCommandCallBack(412, _commandCallBack_CMD_GETELAPSED);
		
		_vm.registerInternalCommandCallBack(413, _commandCallBack_CMD_GETUSERDATA);
		_vm.registerInternalCommandCallBack(414, _commandCallBack_CMD_GETMONSCMD);
		_vm.registerInternalCommandCallBack(415, _commandCallBack_CMD_GETMONSCOND);
		_vm.registerInternalCommandCallBack(416, _commandCallBack_CMD_GETMONSHP);
		_vm.registerInternalCommandCallBack(417, _commandCallBack_CMD_GETMONSMP);
		_vm.registerInternalCommandCallBack(418, _commandCallBack_CMD_GETMONSPOW);
		_vm.registerInternalCommandCallBack(419, _commandCallBack_CMD_GETMONSEXT);
		_vm.registerInternalCommandCallBack(420, _commandCallBack_CMD_GETALERT);			
		_vm.registerInternalCommandCallBack(421, _commandCallBack_CMD_GETMYALERT);		
		_vm.registerInternalCommandCallBack(422, _commandCallBack_CMD_GETDISTANCE);
		_vm.registerInternalCommandCallBack(408, _commandCallBack_CMD_GETRND);
		
		_vm.registerInternalCommandCallBack(423, _commandCallBack_CMD_GETENEMYID);
		_vm.registerInternalCommandCallBack(424, _commandCallBack_CMD_GETNEARESTID);
		_vm.registerInternalCommandCallBack(425, _commandCallBack_CMD_GETSKILLOWN);			
		_vm.registerInternalCommandCallBack(426, _commandCallBack_CMD_GETSKILLSEAL);			
		_vm.registerInternalCommandCallBack(427, _commandCallBack_CMD_GETSKILLVALUE);			

		_vm.registerInternalCommandCallBack(428, _commandCallBack_CMD_RESETLIST);
		_vm.registerInternalCommandCallBack(429, _commandCallBack_CMD_GETLISTNUM);
		_vm.registerInternalCommandCallBack(430, _commandCallBack_CMD_GETLISTID);
		_vm.registerInternalCommandCallBack(431, _commandCallBack_CMD_GETLISTRND);
			
		_vm.registerInternalCommandCallBack(432, _commandCallBack_CMD_MAKENEARLIST);
		_vm.registerInternalCommandCallBack(433, _commandCallBack_CMD_MAKESKYLIST);
		_vm.registerInternalCommandCallBack(434, _commandCallBack_CMD_MAKECONDLIST);
		_vm.registerInternalCommandCallBack(435, _commandCallBack_CMD_MAKECMDLIST);
		_vm.registerInternalCommandCallBack(436, _commandCallBack_CMD_MAKEHIGHHPLIST);
		_vm.registerInternalCommandCallBack(437, _commandCallBack_CMD_MAKELOWHPLIST);
		_vm.registerInternalCommandCallBack(438, _commandCallBack_CMD_MAKEHIGHMPLIST);
		_vm.registerInternalCommandCallBack(439, _commandCallBack_CMD_MAKELOWMPLIST);
		_vm.registerInternalCommandCallBack(440, _commandCallBack_CMD_MAKEHIGHPOWLIST);
		_vm.registerInternalCommandCallBack(441, _commandCallBack_CMD_MAKELOWPOWLIST);
		_vm.registerInternalCommandCallBack(442, _commandCallBack_CMD_MAKEHIGHPRMLIST);
		_vm.registerInternalCommandCallBack(443, _commandCallBack_CMD_MAKELOWPRMLIST);
			
		_vm.registerInternalCommandCallBack(444, _commandCallBack_CMD_RESETLISTBYSKILL);
		_vm.registerInternalCommandCallBack(445, _commandCallBack_CMD_MAKESKILLHEALLIST);
		_vm.registerInternalCommandCallBack(446, _commandCallBack_CMD_MAKESKILLWEAKLIST);
		_vm.registerInternalCommandCallBack(447, _commandCallBack_CMD_MAKESKILLPOWERLIST);
		_vm.registerInternalCommandCallBack(448, _commandCallBack_CMD_MAKESKILLCURELIST);
		_vm.registerInternalCommandCallBack(449, _commandCallBack_CMD_MAKEATTACKLIST);
		_vm.registerInternalCommandCallBack(450, _commandCallBack_CMD_MAKEREVIVELIST);
		_vm.registerInternalCommandCallBack(451, _commandCallBack_CMD_GETSKILLLISTNUM);
		_vm.registerInternalCommandCallBack(452, _commandCallBack_CMD_GETSEALLISTNUM);
		_vm.registerInternalCommandCallBack(453, _commandCallBack_CMD_SETSTATUSCMD);
		_vm.registerInternalCommandCallBack(454, _commandCallBack_CMD_SETSTATUSCOND);
		_vm.registerInternalCommandCallBack(455, _commandCallBack_CMD_SETUSERDATA);
			
		_vm.registerInternalCommandCallBack(456, _commandCallBack_CMD_EXECATTACK);
		_vm.registerInternalCommandCallBack(457, _commandCallBack_CMD_EXECATTACKIND);
		_vm.registerInternalCommandCallBack(458, _commandCallBack_CMD_EXECAPPROACH);
		_vm.registerInternalCommandCallBack(459, _commandCallBack_CMD_EXECSKILL);
		_vm.registerInternalCommandCallBack(460, _commandCallBack_CMD_EXECEXT); 
		_vm.registerInternalCommandCallBack(461, _commandCallBack_CMD_GETSKILLID);
		
		_vm.registerInternalCommandCallBack(462, _commandCallBack_CMD_RESETPOOL);
		_vm.registerInternalCommandCallBack(463, _commandCallBack_CMD_GETPOOLNUM);
		_vm.registerInternalCommandCallBack(464, _commandCallBack_CMD_GETPOOLID);
		_vm.registerInternalCommandCallBack(465, _commandCallBack_CMD_GETPOOLRND);
		_vm.registerInternalCommandCallBack(466, _commandCallBack_CMD_GETSKILLIDFROMPOOL);
		
		_vm.registerInternalCommandCallBack(467, _commandCallBack_CMD_GETMONSNUM);
		_vm.registerInternalCommandCallBack(468, _commandCallBack_CMD_GETMYDIVISION);
		_vm.registerInternalCommandCallBack(469, _commandCallBack_CMD_GETMYREMOTE);
		_vm.registerInternalCommandCallBack(470, _commandCallBack_CMD_GETFARID);
		
		_vm.registerInternalCommandCallBack(471, _commandCallBack_CMD_SETUPPOOL);
		
		_vm.registerInternalCommandCallBack(480, _commandCallBack_CMD_GETMONSHPLEFT);
		_vm.registerInternalCommandCallBack(481, _commandCallBack_CMD_GETMONSMPLEFT);
		_vm.registerInternalCommandCallBack(478, _commandCallBack_CMD_GETLOWHPID);
		_vm.registerInternalCommandCallBack(479, _commandCallBack_CMD_GETLOWMPID);
		
		_vm.registerInternalCommandCallBack(472, _commandCallBack_CMD_GETMYATTACKSKILL);
		_vm.registerInternalCommandCallBack(473, _commandCallBack_CMD_GETMYWEAKENSKILL);
		_vm.registerInternalCommandCallBack(474, _commandCallBack_CMD_GETMYHEALSKILL);
		_vm.registerInternalCommandCallBack(475, _commandCallBack_CMD_GETMYREVIVALSKILL);
		_vm.registerInternalCommandCallBack(476, _commandCallBack_CMD_GETMYCURESKILL);
		_vm.registerInternalCommandCallBack(477, _commandCallBack_CMD_GETMYPOWERSKILL);

		_vm.registerInternalCommandCallBack(482, _commandCallBack_CMD_EXECSKILLWHIMSY);
		
		// Created once and shared by all monsters. Their contents persist between commands within
		// a think call and carry over into the next call until a script resets them.
		_targetList = new AITargetList();
		_skillPool = new AISkillPool();
	}

	/// <summary>
	/// Drops every reference and releases the VM. After this, think has no VM and no scripts to
	/// run.
	/// </summary>
	public void release()
	{
		_targetList = null;
		_skillPool = null;
		_targets = null;
		_players = null;
		_allMonsters = null;
		_owner = null;
		_request = null;

		_scriptByteCodeDic.Clear();
		
		if( _vm != null ){
			_vm.release();
		}
		_vm = null;
	}

	/// <summary>
	/// True once isLoadDone reports true for every loaded script. With no scripts it would also be
	/// true, though the constructor always loads at least the two built-in ones.
	/// </summary>
	public bool m_bInitialized
	{
		get
		{
			foreach (var script in _scriptByteCodeDic.Values)
			{
				if (!script.isLoadDone())
					return false;
			}
			return true;
		}
	}

	private EventScriptReturnObject _commandCallBack_CMD_GETMYID(ArrayList aArg)
	{
		int uniqId = _owner.m_uniqId;
		var rtn = EventScriptReturnObject.CreateInteger(uniqId);
		return rtn;
	}
	
	/// <summary>
	/// Gives the owner's HP as a whole percentage, worked out by getHPRate.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMYHP(ArrayList aArg)
	{
		int hprate = getHPRate(_owner.m_uniqId);
		var rtn = EventScriptReturnObject.CreateInteger(hprate);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMYMP(ArrayList aArg)
	{
		int mprate = getMPRate(_owner.m_uniqId);
		var rtn = EventScriptReturnObject.CreateInteger(mprate);
		return rtn;
	}
	
	/// <summary>
	/// Elapsed frame count kept by the battle's AI manager. It is shared by all monsters, not kept
	/// per monster.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETELAPSED(ArrayList aArg)
	{
		int elapsed = _owner.m_manager.m_aiManager.m_elapsedFrame;
		var rtn = EventScriptReturnObject.CreateInteger(elapsed);
		return rtn;
	}
	
	/// <summary>
	/// Arguments are a monster id and a selector. Selectors 0 to 3 read one of four AI profile
	/// fields; any other selector, or an unknown id, returns 0. SETUSERDATA writes the same fields
	/// with the same selectors.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETUSERDATA(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int userdata = AScomp.toInt(aArg[1]);
				
		int value = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			switch(userdata){
			case 0 :
				value = target.m_aiProf.m_userData;
				break;
			case 1 :
				value = target.m_aiProf.m_aipoint;
				break;
			case 2 :
				value = target.m_aiProf.m_aipoint_group;
				break;
			case 3 :
				value = target.m_aiProf.m_aidist;
				break;
			}
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(value);
		return rtn;
	}
	
	/// <summary>
	/// Returns -1 when the id matches no monster, so scripts can tell a missing monster from a
	/// stored command value.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSCMD(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
						
		int value = -1;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			value = target.m_aiProf.m_aiCommand;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(value);
		return rtn;
	}
	
	/// <summary>
	/// Returns 1 or 0 for whether the monster has the given condition. An unknown monster also
	/// gives 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSCOND(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int cond = AScomp.toInt(aArg[1]);
		
		int value = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			if( target.isCondition( cond ) ){
				value = 1;
			}
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(value);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSHP(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int hprate = getHPRate(uniqId);
				
		var rtn = EventScriptReturnObject.CreateInteger(hprate);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSMP(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int mprate = getMPRate(uniqId);
				
		var rtn = EventScriptReturnObject.CreateInteger(mprate);
		return rtn;
	}
	
	/// <summary>
	/// Returns the monster's AI power value, or 0 if the id is unknown.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSPOW(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		
		int pow = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			pow = target.getAIPower();
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(pow);
		return rtn;
	}
	
	/// <summary>
	/// Reads extra parameter number ext of the monster through _targetList.getMonsParam. An unknown
	/// monster gives 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSEXT(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int ext = AScomp.toInt(aArg[1]);
				
		int extval = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			extval = _targetList.getMonsParam(target, ext);
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(extval);
		return rtn;
	}
	
	/// <summary>
	/// Alert level (0, 50 or 100) of the given monster toward the owner, as computed by getAIAlert
	/// from its cached m_aidist.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETALERT(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
				
		int alert = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			alert = getAIAlert(target);
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(alert);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMYALERT(ArrayList aArg)
	{		
		var rtn = EventScriptReturnObject.CreateInteger(_myAlert);
		return rtn;
	}
	
	/// <summary>
	/// Returns the cached m_aidist, not a freshly measured distance. It is only refreshed by
	/// selectNearestTargets, selectFarTargets or SETUSERDATA selector 3, so a script should run one
	/// of those first. An unknown id returns -1.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETDISTANCE(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		
		int dist = -1;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			dist = target.m_aiProf.m_aidist;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(dist);
		return rtn;
	}
	
	/// <summary>
	/// Passes the bounds 0 and value-1 to the global random source. A zero or negative argument
	/// skips the draw and returns 0, e.g. GETRND(0) is 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETRND(ArrayList aArg)
	{
		int rnd = 0;
		int value = AScomp.toInt(aArg[0]);
		if( value > 0 ){
			rnd = ZnRandom.globalInstance().getRange16(0,value-1);
		}			
		
		var rtn = EventScriptReturnObject.CreateInteger(rnd);
		return rtn;
	}
	
	/// <summary>
	/// The low two bits of flag choose the side (see getTargetsFromFlag). Method 0 picks a random
	/// target the owner can attack that is still targettable. Method 1 picks the nearest by
	/// weighted distance. Methods 2 and 3 ask the target list and the skill pool. Method 4 returns
	/// the target of the last selectFrom*Skill call. Method 5 picks any random member with no
	/// checks. Any other method returns -1.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETENEMYID(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int method = AScomp.toInt(aArg[1]);
		
		int uniqId = -1;
		switch(method){
		case 0 : //random
			uniqId = selectRandomTargetTactical( getTargetsFromFlag( flag & 3 ) ); 
			break;
		case 1 : //nearest
			uniqId = selectNearestTargets( getTargetsFromFlag( flag & 3 ), 1 ); 
			break;
		case 2 : //skill target
			uniqId = _targetList.getUniqIdForSkill(_owner); 
			break;
		case 3 : //skill
			uniqId = _skillPool.getUniqIdForTarget(); 
			break;
		case 4 :
			uniqId = _autoTargetId;
			break;
		case 5 :
			uniqId = selectRandomTarget( getTargetsFromFlag( flag & 3 ) ); 
			break;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(uniqId);
		return rtn;
	}
	
	/// <summary>
	/// Here the second argument is passed on as the option bits of selectNearestTargets. Bit 1
	/// switches from the attackable test to the contact test. As a side effect this updates every
	/// candidate's m_aidist and _myAlert.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETNEARESTID(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int method = AScomp.toInt(aArg[1]);
		
		int uniqId = -1;
		uniqId = selectNearestTargets( getTargetsFromFlag( flag & 3 ), method ); 
		
		var rtn = EventScriptReturnObject.CreateInteger(uniqId);
		return rtn;
	}
	
	/// <summary>
	/// 1 if the skill id is among the given monster's available skills, else 0. This includes the
	/// case where the id matches no monster.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETSKILLOWN(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int skillid = AScomp.toInt(aArg[1]);
		
		int result = 0;
		MultiBattleMonster owner = getMonster(uniqId);
		if( owner != null ){
			if( getSkillAvailable(owner, skillid) ){
				result = 1;
			}
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(result);
		return rtn;
	}
	
	/// <summary>
	/// Looks up the skill among the monster's available skills and reports 1 only when isSkillSeal
	/// finds it sealed. Skills it does not own give 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETSKILLSEAL(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int skillid = AScomp.toInt(aArg[1]);
		
		int result = 0;
		MultiBattleMonster owner = getMonster(uniqId);
		if( owner != null ){
			if( isSkillSeal(owner, skillid) ){
				result = 1;
			}
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(result);
		return rtn;
	}
	
	/// <summary>
	/// Returns -1 when the monster is unknown or the skill is not among the owner's skills.
	/// getSkillById searches _owner, not the given monster. Otherwise it rebuilds _targetList for
	/// that skill, replacing any list the script had built. It returns 100 when a target exists and
	/// 0 when none does.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETSKILLVALUE(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int skillid = AScomp.toInt(aArg[1]);
		
		int value = -1;
		MultiBattleMonster owner = getMonster(uniqId);
		if( owner != null ){
			SkillBase skill = getSkillById(skillid);
			if( skill != null ){
				value = 0;
				_targetList.resetListBySkill(owner, skill);
				int uniqIdForSkill = _targetList.getUniqIdForSkill(owner);
				if (uniqIdForSkill >= 0)
					value = ALERT_YELLOW_DIST;
			}
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(value);
		return rtn;
	}
	
	/// <summary>
	/// Replaces the target list with the side chosen by the low two bits. Flag 3 yields an empty
	/// list.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_RESETLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		_targetList.resetList(getTargetsFromFlag( flag & 3 ));
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETLISTNUM(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(_targetList.getNum());
		return rtn;
	}
	
	/// <summary>
	/// Index-based reads are only meaningful after a reset or make command has filled the list. The
	/// list itself decides what an out-of-range index returns.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETLISTID(ArrayList aArg)
	{
		int index = AScomp.toInt(aArg[0]);
		
		int uniqId = _targetList.getUniqIdByIndex(index);
		var rtn = EventScriptReturnObject.CreateInteger(uniqId);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETLISTRND(ArrayList aArg)
	{
		int uniqId = _targetList.getUniqIdRnd();
		var rtn = EventScriptReturnObject.CreateInteger(uniqId);
		return rtn;
	}
	
	/// <summary>
	/// An id that is not among the owner's skills falls back to resetList(null) rather than leaving
	/// the old list in place.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_RESETLISTBYSKILL(ArrayList aArg)
	{
		int skillid = AScomp.toInt(aArg[0]);
		SkillBase skill = getSkillById(skillid);
		if (skill != null) {
			_targetList.resetListBySkill(_owner, skill);
			return null;
		}
		_targetList.resetList(null);
		return null;
	}
	
	/// <summary>
	/// Flag bit 4 switches from adding to filtering. With it set, monsters already in the list are
	/// excluded by distance, e.g. flag 5 filters the current list. Without it, monsters from the
	/// side in the low two bits are added. Every MAKE*LIST command below follows the same pattern.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MAKENEARLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int dist = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListNearMonster(dist);
			return null;
		}
		_targetList.addListNearMonster( getTargetsFromFlag( flag & 3 ), dist );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKESKYLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListSkyMonster();
			return null;
		}
		_targetList.addListSkyMonster( getTargetsFromFlag( flag & 3 ) );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKECONDLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int cond = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListCondMonster(cond);
			return null;
		}
		_targetList.addListCondMonster( getTargetsFromFlag( flag & 3 ), cond);
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKECMDLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int cmd = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListCmdMonster(cmd);
			return null;
		}
		_targetList.addListCmdMonster( getTargetsFromFlag( flag & 3 ), cmd);
		return null;
	}
	
	/// <summary>
	/// num is the threshold the target list applies to HP. Its meaning (count or value) is decided
	/// by AITargetList.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MAKEHIGHHPLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListHighHPMonster(num);
			return null;
		}
		_targetList.addListHighHPMonster( getTargetsFromFlag( flag & 3 ), num);
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKELOWHPLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListLowHPMonster(num);
			return null;
		}
		_targetList.addListLowHPMonster( getTargetsFromFlag( flag & 3 ), num);
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKEHIGHMPLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListHighMPMonster(num);
			return null;
		}
		_targetList.addListHighMPMonster( getTargetsFromFlag( flag & 3 ), num);
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKELOWMPLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListLowMPMonster(num);
			return null;
		}
		_targetList.addListLowMPMonster( getTargetsFromFlag( flag & 3 ), num);
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKEHIGHPOWLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int dist = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListHighPowMonster(dist);
			return null;
		}
		_targetList.addListHighPowMonster( getTargetsFromFlag( flag & 3 ), dist );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKELOWPOWLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int dist = AScomp.toInt(aArg[1]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListLowPowMonster(dist);
			return null;
		}
		_targetList.addListLowPowMonster( getTargetsFromFlag( flag & 3 ), dist );
		return null;
	}
	
	/// <summary>
	/// Takes two numbers, numa and numb, which are passed through unchanged in both exclude and add
	/// mode.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MAKEHIGHPRMLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int numa = AScomp.toInt(aArg[1]);
		int numb = AScomp.toInt(aArg[2]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListHighPrmMonster(numa, numb);
			return null;
		}
		_targetList.addListHighPrmMonster( getTargetsFromFlag( flag & 3 ), numa, numb );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKELOWPRMLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int numa = AScomp.toInt(aArg[1]);
		int numb = AScomp.toInt(aArg[2]);
		
		if( (flag & 4) > 0){ 
			_targetList.excludeListLowPrmMonster(numa, numb);
			return null;
		}
		_targetList.addListLowPrmMonster( getTargetsFromFlag( flag & 3 ), numa, numb );
		return null;
	}
	
	/// <summary>
	/// The skill category numbers used by these list commands (heal 2, weak 1, power 5, cure 4,
	/// attack 0, revive 3) match those the selectFrom*Skill helpers pass to getSkillListCategory.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MAKESKILLHEALLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		int category = 2;
		if( (flag & 4) > 0){ 
			_targetList.excludeSkillCategoryMonster(category);
			return null;
		}
		_targetList.addListSkillCategoryMonster( getTargetsFromFlag( flag & 3 ), category );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKESKILLWEAKLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		int category = 1;
		if( (flag & 4) > 0){ 
			_targetList.excludeSkillCategoryMonster(category);
			return null;
		}
		_targetList.addListSkillCategoryMonster( getTargetsFromFlag( flag & 3 ), category );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKESKILLPOWERLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		int category = 5;
		if( (flag & 4) > 0){ 
			_targetList.excludeSkillCategoryMonster(category);
			return null;
		}
		_targetList.addListSkillCategoryMonster( getTargetsFromFlag( flag & 3 ), category );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKESKILLCURELIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		int category = 4;
		if( (flag & 4) > 0 ){ 
			_targetList.excludeSkillCategoryMonster(category);
			return null;
		}
		_targetList.addListSkillCategoryMonster( getTargetsFromFlag( flag & 3 ), category );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKEATTACKLIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		int category = 0;
		if( (flag & 4) > 0){ 
			_targetList.excludeSkillCategoryMonster(category);
			return null;
		}
		_targetList.addListSkillCategoryMonster( getTargetsFromFlag( flag & 3 ), category );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_MAKEREVIVELIST(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		int category = 3;
		if((flag & 4) > 0) {
			_targetList.excludeSkillCategoryMonster(category);
			return null;
		}
		_targetList.addListSkillCategoryMonster( getTargetsFromFlag( flag & 3 ), category );
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETSKILLLISTNUM(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(0);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETSEALLISTNUM(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(0);
		return rtn;
	}
	
	/// <summary>
	/// Overwrites the monster's stored AI command, which GETMONSCMD reads back. It does nothing for
	/// an unknown id.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SETSTATUSCMD(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int cmdId = AScomp.toInt(aArg[1]);
		
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			target.m_aiProf.m_aiCommand = cmdId;
		}
		
		return null;
	}
	
	/// <summary>
	/// The single condition is wrapped in a one-item list and applied with the owner as its source,
	/// so the target side records who caused it.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SETSTATUSCOND(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int condId = AScomp.toInt(aArg[1]);
		
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			ArrayList conds = new ArrayList();
			conds.Add(condId);
			target.addConditionFromMonster(_owner, conds);
		}
		
		return null;
	}
	
	/// <summary>
	/// Selector 3 overwrites the cached distance that GETDISTANCE and getAIAlert read, until the
	/// next nearest or far search measures it again.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SETUSERDATA(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int userdata = AScomp.toInt(aArg[1]);
		int data = AScomp.toInt(aArg[2]);
			
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			switch(userdata){
			case 0 :
				target.m_aiProf.m_userData = data;
				break;
			case 1 :
				target.m_aiProf.m_aipoint = data;
				break;
			case 2 :
				target.m_aiProf.m_aipoint_group = data;
				break;
			case 3 :
				target.m_aiProf.m_aidist = data;
				break;
			}
		}		
		return null;
	}
	
	/// <summary>
	/// The do* helpers always return true, so this command always reports that an action was set.
	/// An unknown target becomes a formation action.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EXECATTACK(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		_useRequest = doAttack(uniqId);		
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_EXECATTACKIND(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		_useRequest = doAttackInd(uniqId);		
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_EXECAPPROACH(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		_useRequest = doAttackApproach(uniqId);		
		return null;
	}
	
	/// <summary>
	/// Unlike the other exec commands, this one also returns its result to the script (1 or 0), so
	/// the script can try another skill after a failure. _request is written by doUseSkill even
	/// when it fails.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EXECSKILL(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		int skillid = AScomp.toInt(aArg[1]);
		
		int result = 1;
		_useRequest = doUseSkill(uniqId, skillid);
		if( !_useRequest ) {
			result = 0;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(result);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_EXECEXT(ArrayList aArg)
	{
		_useRequest = doNothing();
		return null;
	}
	
	/// <summary>
	/// Methods 0 and 1 both pick a random available skill. Method 2 asks the pool for a skill based
	/// on the owner's target. Any other method returns -1.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETSKILLID(ArrayList aArg)
	{
		int method = AScomp.toInt(aArg[0]);		
		
		int skillid = -1;
		switch(method){
		case 0 :
			skillid = selectRandomSkill();
			break;
		case 1 : //random
			skillid = selectRandomSkill();
			break;
		case 2 : //target
			skillid = _skillPool.getSkillIdFromTarget(_owner);
			break;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(skillid);
		return rtn;
	}
	
	/// <summary>
	/// 0 fills the pool with every available skill. A value with bit 8 set uses its low three bits
	/// as the category, e.g. 10 gives category 2. Any other nonzero value leaves the pool
	/// unchanged.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_RESETPOOL(ArrayList aArg)
	{
		int category = AScomp.toInt(aArg[0]);
		
		if( category == 0 ){
			_skillPool.resetList(getSkillList());
			return null;
		}
		
		if( (category & 8) > 0){ 
			_skillPool.resetList(getSkillListCategory(category & 7));
			return null;
		}
		return null;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETPOOLNUM(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(_skillPool.getNum());
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETPOOLID(ArrayList aArg)
	{
		int index = AScomp.toInt(aArg[0]);
		
		int skillid = _skillPool.getSkillIdByIndex(index);
		var rtn = EventScriptReturnObject.CreateInteger(skillid);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETPOOLRND(ArrayList aArg)
	{
		int skillid = _skillPool.getSkillIdRnd();
		var rtn = EventScriptReturnObject.CreateInteger(skillid);
		return rtn;
	}
	
	/// <summary>
	/// Echoes the id if the pool holds it, otherwise -1, so a script can test a skill and use the
	/// result directly.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETSKILLIDFROMPOOL(ArrayList aArg)
	{
		int skillid = AScomp.toInt(aArg[0]);
		
		if( !_skillPool.getSkillAvailable(skillid) ){
			skillid = -1;
		}
				
		var rtn = EventScriptReturnObject.CreateInteger(skillid);
		return rtn;
	}
	
	/// <summary>
	/// flag 0 checks the owner's own m_bDivEnemy side and any nonzero flag checks the other side.
	/// Methods 0 to 2 answer 1 or 0. Methods 3 to 5 return the counts the AI manager reports.
	/// Unknown methods return 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSNUM(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int method = AScomp.toInt(aArg[1]);
		
		int num = 0;
		bool battleDiv = _owner.m_bDivEnemy;
		AIManager2 aiManager = _owner.m_manager.m_aiManager;
		if( flag != 0 ) {
			battleDiv = !_owner.m_bDivEnemy;
		}
		switch(method){
		case 0 : //attack
			if( aiManager.getExistAttackSkill(battleDiv) ) {
				num = 1;
			}
			break;
		case 1 : //fi breath
			if( aiManager.getExistFIBreathSkill(battleDiv) ) {
				num = 1;
			}
			break;
		case 2 : //range attack
			if( aiManager.getExistAttackerEnemy(battleDiv) ){
				num = 1;
			}
			break;
		case 3 : //critical
			num = aiManager.getLifeWarningEnemy(battleDiv);
			break;
		case 4 : //flying
			num = aiManager.getNumSkyEnemy(battleDiv);
			break;
		case 5 : //enemy
			num = aiManager.getNumEnemy(battleDiv);
			break;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(num);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMYDIVISION(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(_owner.m_division);
		return rtn;
	}
	
	/// <summary>
	/// 0 for neither flag, 1 for tactical remote, 2 for close remote. The second test runs last, so
	/// with both flags set the result is 2.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMYREMOTE(ArrayList aArg)
	{

		int remote = 0;
		if( _owner.m_bTacticalRemote ) {
			remote = 1;
		}
		if( _owner.m_bCloseRemote ) {
			remote = 2;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(remote);
		return rtn;
	}
	
	/// <summary>
	/// Mirror of GETNEARESTID: it picks the farthest eligible target, and also refreshes m_aidist
	/// but not _myAlert.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETFARID(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		int method = AScomp.toInt(aArg[1]);
		
		int uniqId = selectFarTargets( getTargetsFromFlag( flag & 3 ), method );
		var rtn = EventScriptReturnObject.CreateInteger(uniqId);
		return rtn;
	}
	
	/// <summary>
	/// Six percentages, one per skill category 0 to 5 in argument order. The pool is emptied first.
	/// A rate of 0 or less never adds its category, and 100 or more always does. Otherwise a draw
	/// between 0 and 99 must fall below the rate, e.g. rate 30 adds on 29 and not on 30. Each
	/// category draws on its own.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SETUPPOOL(ArrayList aArg)
	{
		int uRate = AScomp.toInt(aArg[0]);
		int dRate = AScomp.toInt(aArg[1]);
		int cRate = AScomp.toInt(aArg[2]);
		int pRate = AScomp.toInt(aArg[3]);
		int xRate = AScomp.toInt(aArg[4]);
		int eRate = AScomp.toInt(aArg[5]);
		
		_skillPool.resetList(null);
		
		bool ok;
		int rnd;
		if( uRate > 0 ){
			ok = true;
			if( uRate < ALERT_YELLOW_DIST ){
				rnd = ZnRandom.globalInstance().getRange16(0, 99);
				if( rnd >= uRate ){
					ok = false;
				}
			}
			if( ok ){
				_skillPool.addAvailableListByCategory(_owner, 0);
			}
		}
		if( dRate > 0 ){
			ok = true;
			if( dRate < ALERT_YELLOW_DIST ){
				rnd = ZnRandom.globalInstance().getRange16(0, 99);
				if( rnd >= dRate ){
					ok = false;
				}
			}
			if( ok ){
				_skillPool.addAvailableListByCategory(_owner, 1);
			}
		}
		if( cRate > 0 ){
			ok = true;
			if( cRate < ALERT_YELLOW_DIST ){
				rnd = ZnRandom.globalInstance().getRange16(0, 99);
				if( rnd >= cRate ){
					ok = false;
				}
			}
			if( ok ){
				_skillPool.addAvailableListByCategory(_owner, 2);
			}
		}
		if( pRate > 0 ){
			ok = true;
			if( pRate < ALERT_YELLOW_DIST ){
				rnd = ZnRandom.globalInstance().getRange16(0, 99);
				if( rnd >= pRate ){
					ok = false;
				}
			}
			if( ok ){
				_skillPool.addAvailableListByCategory(_owner, 3);
			}
		}
		if( xRate > 0 ){
			ok = true;
			if( xRate < ALERT_YELLOW_DIST ){
				rnd = ZnRandom.globalInstance().getRange16(0, 99);
				if( rnd >= xRate ){
					ok = false;
				}
			}
			if( ok ){
				_skillPool.addAvailableListByCategory(_owner, 4);
			}
		}
		if( eRate > 0 ){
			ok = true;
			if( eRate < ALERT_YELLOW_DIST ){
				rnd = ZnRandom.globalInstance().getRange16(0, 99);
				if( rnd >= eRate ){
					ok = false;
				}
			}
			if( ok ){
				_skillPool.addAvailableListByCategory(_owner, 5);
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Raw current HP, unlike GETMONSHP, which returns a percentage.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSHPLEFT(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		
		int value = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			value = target.m_hp;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(value);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMONSMPLEFT(ArrayList aArg)
	{
		int uniqId = AScomp.toInt(aArg[0]);
		
		int value = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null ){
			value = target.m_mp;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(value);
		return rtn;
	}
	
	/// <summary>
	/// Lowest current HP among the chosen side, with no alive or targettable check (see
	/// selectLowHPTargets).
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETLOWHPID(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		int uniqId;
		uniqId = selectLowHPTargets( getTargetsFromFlag( flag & 3 ) );		
		
		var rtn = EventScriptReturnObject.CreateInteger(uniqId);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETLOWMPID(ArrayList aArg)
	{
		int flag = AScomp.toInt(aArg[0]);
		
		int uniqId;
		uniqId = selectLowMPTargets( getTargetsFromFlag( flag & 3 ) );		
		
		var rtn = EventScriptReturnObject.CreateInteger(uniqId);
		return rtn;
	}
	
	/// <summary>
	/// The skill helpers called by these six commands also reset _skillPool and set _autoTargetId,
	/// so afterwards GETENEMYID method 4 returns the matching target.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETMYATTACKSKILL(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(selectFromAttackSkill());
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMYWEAKENSKILL(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(selectFromWeakenSkill());
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMYHEALSKILL(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(selectFromHealSkill());
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMYREVIVALSKILL(ArrayList aArg)
	{
		int skillid = selectFromRevivalSkill();
		var rtn = EventScriptReturnObject.CreateInteger(skillid);
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMYCURESKILL(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(selectFromCureSkill());
		return rtn;
	}
	
	private EventScriptReturnObject _commandCallBack_CMD_GETMYPOWERSKILL(ArrayList aArg)
	{
		var rtn = EventScriptReturnObject.CreateInteger(selectFromPowerSkill());
		return rtn;
	}
		
	/// <summary>
	/// The phrase is turned into a skill by the owner's createWhimsySkill and always aimed at the
	/// owner's own id. It returns 1 or 0 like EXECSKILL.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EXECSKILLWHIMSY(ArrayList aArg)
	{
		string skillphrase = AScomp.toString(aArg[0]);
		
		int result = 1;
		_useRequest = doUseSkillWhimsy(skillphrase);
		if( !_useRequest ) {
			result = 0;
		}
		
		var rtn = EventScriptReturnObject.CreateInteger(result);
		return rtn;
	}
	
	/// <summary>
	/// Keeps the caller's targets and players lists as they are but builds a fresh combined list.
	/// Every element must be a BattleMonster, or the foreach cast throws. This must run before
	/// think for any side-based command to find monsters.
	/// </summary>
	public void setMonsters(ArrayList targets, ArrayList players, ArrayList all)
	{
		_targets = targets;
		_players = players;
		_allMonsters = new ArrayList();
		foreach(BattleMonster mons in players) {
			_allMonsters.Add(mons);
		}
		foreach(BattleMonster mons in targets) {
			_allMonsters.Add(mons);
		}
	}
	
	/// <summary>
	/// Setup order matters: _owner and _request must be in place before the VM starts, because
	/// every callback reads them. An unknown aiFileName throws KeyNotFoundException from the
	/// dictionary. The loop drives the VM until the script ends, so the whole script runs
	/// synchronously within this call. The exec result is copied into the request only when one
	/// exists.
	/// </summary>
	public bool think(string aiFileName, MultiBattleMonster monster)
	{
		_owner = monster;
		_request = monster.m_aiProf.getRequest();
		_useRequest = false;
		_autoTargetId = -1;
		
		_vm.boot(_scriptByteCodeDic[aiFileName]);
		while(_vm.isBoot()) {
			_vm.control();
		}
		
		_vm.shutdown();
		if(_request != null) {
			_request.m_scriptRequest = _useRequest;
		}
		return _useRequest;
	}
	
	/// <summary>
	/// Looks the id up through the owner's manager. Any monster that is not a MultiBattleMonster is
	/// returned as null, which callers treat as unknown.
	/// </summary>
	protected virtual MultiBattleMonster getMonster(int uniqId)
	{
		return _owner.m_manager.getMonster(uniqId) as MultiBattleMonster;
	}
	
	/// <summary>
	/// Callers pass flag &amp; 3. Value 3 returns a new empty list. Values 0 and 1 mean the owner's
	/// enemies and allies, mapped to _players or _targets depending on m_bDivPlayer. Value 2
	/// returns every monster. The returned lists are the shared fields themselves, not copies.
	/// </summary>
	protected ArrayList getTargetsFromFlag(int flag)
	{
		if( flag == 3 ){
			ArrayList arr = new ArrayList();
			return arr;
		}
		if( _owner.m_bDivPlayer ){ //player is enemy
			if( flag == 0 ){
				return _players;
			}else if( flag == 1 ){
				return _targets;
			}
		}else{ //target is enemy
			if( flag == 0 ){
				return _targets;
			}else if( flag == 1 ){
				return _players;
			}
		}
		return _allMonsters;		
	}
	
	/// <summary>
	/// Integer percentage with truncation, e.g. hp 37 of 120 gives 3700 / 120 = 30. An unknown
	/// monster or a maximum of 0 gives 0 instead of dividing by zero.
	/// </summary>
	protected int getHPRate(int uniqId)
	{
		int hprate = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null && target.m_hpMax > 0 ){
			hprate = target.m_hp * 100 / target.m_hpMax;
		}
		return hprate;
	}
	
	protected int getMPRate(int uniqId)
	{
		int mprate = 0;
		MultiBattleMonster target = getMonster(uniqId);
		if( target != null && target.m_mpMax > 0 ){
			mprate = target.m_mp * 100 / target.m_mpMax;
		}
		return mprate;
	}
	
	protected ArrayList getSkillList()
	{
		ArrayList availableSkillAry = _owner.getAvailableSkillAry();		
		
		return availableSkillAry;
	}

	/// <summary>
	/// Filters the owner's available skills by m_skillParam.m_category into a new list. It is used
	/// to seed _skillPool for one category.
	/// </summary>
	protected ArrayList getSkillListCategory(int category)
	{
		ArrayList availableSkillAry = _owner.getAvailableSkillAry();

		ArrayList avaiSkillAryCategory = new ArrayList();
		foreach(SkillBase skill in availableSkillAry) {
			if(skill.m_skillParam.m_category == category) {
				avaiSkillAryCategory.Add(skill);
			}
		}
		return avaiSkillAryCategory;
	}
	
	protected bool getSkillAvailable(BattleMonster mons, int skillid)
	{
		ArrayList avaiSkillAry = mons.getAvailableSkillAry();
		foreach(SkillBase sk in avaiSkillAry) {
			if(sk.m_id == skillid){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The loop does not stop at a match, so the last skill with that id wins. Only hierarchy 1 is
	/// checked against the monster's seal state. Any other hierarchy, or a skill the monster lacks,
	/// counts as not sealed.
	/// </summary>
	protected bool isSkillSeal(BattleMonster mons, int skillid)
	{
		ArrayList avaiSkillAry = mons.getAvailableSkillAry();
		SkillBase skill = null;
		foreach(SkillBase sk in avaiSkillAry) {
			if(sk.m_id == skillid) {
				skill = sk;
			}
		}
		if(skill != null) {
			switch(skill.m_skillParam.m_hierarchy) {
			case 1 :
				return mons.isSealSkillHierarchy(skill.m_skillParam.m_hierarchy);
			}
		}
		return false;
	}
	
	/// <summary>
	/// Category 3 targets must be revivable. Every other category needs a living target.
	/// </summary>
	protected virtual bool isValidEnemyForSkill(BattleMonster target, SkillBase skill)
	{
		int category = skill.m_skillParam.m_category;
		switch(category) {
		case 3 : //revival
			if( target.m_bRevivable ){
				return true;
			}
			break;
		default :
			if( target.m_bAlive ){
				return true;
			}
			break;
		}
		return false;
	}
	
	protected SkillBase getSkillById(int skillid)
	{
		ArrayList availableSkillAry = _owner.getAvailableSkillAry();

		foreach(SkillBase skill in availableSkillAry) {
			if(skill.m_id == skillid) {
				return skill;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns -1 when the owner has no available skills. Otherwise it returns the id of a randomly
	/// indexed one.
	/// </summary>
	protected virtual int selectRandomSkill()
	{
		ArrayList availableSkillAry = getSkillList();
		if( availableSkillAry.Count == 0 ) {
			return -1;
		}
		
		int index = ZnRandom.globalInstance().getRange16(0, availableSkillAry.Count-1);
		SkillBase skill = availableSkillAry[index] as SkillBase;
		
		return skill.m_id;
	}
	
	/// <summary>
	/// Unlike selectRandomTarget, this first filters to targets the owner can reach in its tactical
	/// form and that are targettable and alive. It returns -1 if none remain.
	/// </summary>
	protected virtual int selectRandomTargetTactical(ArrayList mytargets)
	{
		if(mytargets.Count == 0) {
			return -1;
		}
		int index;
		BattleMonster mons;
		ArrayList attackables = new ArrayList();
		foreach( BattleMonster target in mytargets ) {
			if(_owner.isAttackableTacticalForm(target) && target.m_bTargettableAlive) {
				attackables.Add(target);
			}
		}
		if(attackables.Count == 0) {
			return -1;
		}
		index = ZnRandom.globalInstance().getRange16(0, attackables.Count-1);
		mons = attackables[index] as BattleMonster;
		
		return mons.m_uniqId;
	}
	
	protected virtual int selectRandomTarget(ArrayList mytargets)
	{
		if(mytargets.Count == 0) {
			return -1;
		}
		int index = ZnRandom.globalInstance().getRange16(0, mytargets.Count-1);
		BattleMonster mons = mytargets[index] as BattleMonster;
		
		return mons.m_uniqId;
	}
	
	/// <summary>
	/// Every candidate's m_aidist is refreshed from getDistance before eligibility is checked, so
	/// ineligible ones are updated too. The pick compares the Y-weighted distance with a strict
	/// less-than, so ties keep the earlier monster. Nothing at or beyond 99999 is chosen. _myAlert
	/// is reset first and only set when a target is found.
	/// </summary>
	protected virtual int selectNearestTargets(ArrayList targets, int option)
	{
		_myAlert = 0;
		
		float dist, minDist, minDistWeighY;
		bool remoteOk;
		BattleMonster minMons = null;
		minDistWeighY = 99999f;
		foreach( BattleMonster target in targets ) {
			dist = _owner.getDistance(target);
			target.m_aiProf.m_aidist = AScomp.toInt(dist);
			if( (option & 1) == 0 ) {
				remoteOk = _owner.isAttackableTacticalForm(target);
			}else {
				remoteOk = _owner.isContactTacticalForm(target);
			}
			if( remoteOk && target.m_bTargettableAlive) {
				minDist = _owner.getDistanceWeightY(target);
				if( minDist < minDistWeighY ) {
					minDistWeighY = minDist;
					minMons = target;
				}
			}
		}
		if(minMons == null) {
			return -1;
		}
		
		// m_aidist of the winner was written earlier in this loop, so getAIAlert sees the fresh
		// distance.
		_myAlert = getAIAlert(minMons);
		
		return minMons.m_uniqId;
	}

	/// <summary>
	/// Same scan as selectNearestTargets, but it keeps the largest Y-weighted distance. Starting at
	/// 0 with a strict greater-than means a target whose weighted distance is 0 is never chosen.
	/// _myAlert is left at 0.
	/// </summary>
	protected virtual int selectFarTargets(ArrayList targets, int option)
	{
		_myAlert = 0;
		
		float dist, minDist, minDistWeighY;
		bool remoteOk;
		BattleMonster minMons = null;
		minDistWeighY = 0;
		foreach( BattleMonster target in targets ) {
			dist = _owner.getDistance(target);
			target.m_aiProf.m_aidist = AScomp.toInt(dist);
			if( (option & 1) == 0 ) {
				remoteOk = _owner.isAttackableTacticalForm(target);
			}else {
				remoteOk = _owner.isContactTacticalForm(target);
			}
			if( remoteOk && target.m_bTargettableAlive) {
				minDist = _owner.getDistanceWeightY(target);
				if( minDist > minDistWeighY ) {
					minDistWeighY = minDist;
					minMons = target;
				}
			}
		}
		if(minMons == null) {
			return -1;
		}
		return minMons.m_uniqId;
	}
	
	/// <summary>
	/// Strict less-than against a start of 9999: ties keep the first monster, and one with 9999 HP
	/// or more is never chosen. The same holds for selectLowMPTargets with MP.
	/// </summary>
	protected virtual int selectLowHPTargets(ArrayList targets)
	{
		float hpMin;
		BattleMonster minMons = null;
		hpMin = 9999;
		foreach( BattleMonster target in targets ) {
			if( target.m_hp < hpMin) {
				hpMin = target.m_hp;
				minMons = target;
			}
		}
		if(minMons == null) {
			return -1;
		}
		return minMons.m_uniqId;
	}
	
	protected virtual int selectLowMPTargets(ArrayList targets)
	{
		float mpMin;
		BattleMonster minMons = null;
		mpMin = 9999;
		foreach( BattleMonster target in targets ) {
			if( target.m_mp < mpMin) {
				mpMin = target.m_mp;
				minMons = target;
			}
		}
		if(minMons == null) {
			return -1;
		}
		return minMons.m_uniqId;
	}
	
	/// <summary>
	/// Three levels: 100 if either monster can hit the other at factor 1.0, otherwise 50 when the
	/// cached m_aidist is under 100, otherwise 0. For example, out of range at distance 80 gives
	/// 50.
	/// </summary>
	protected virtual int getAIAlert(BattleMonster mons)
	{
		if( mons == null ) {
			return 0;
		}
		
		int dist = mons.m_aiProf.m_aidist;
		if( mons.isAttackablePos(_owner, 1.0f) || _owner.isAttackablePos(mons, 1.0f) ) {
			return ALERT_YELLOW_DIST;
		}
		if( dist < ALERT_YELLOW_DIST ) {
			return 50;
		}
		return 0;
	}
	
	/// <summary>
	/// Needs a revive id from the AI manager and at least one category 3 skill; it returns -1
	/// otherwise. It replaces _skillPool's contents. Pool skills are scanned in order, and mode
	/// remembers the last choice. 68 always wins and targets the owner. 215 targets the owner
	/// unless 68 was chosen. 66 and 67 target the revive id and are skipped when more than one
	/// monster is revivable and 68 or 215 was chosen. 66 also yields to an earlier 67.
	/// </summary>
	protected virtual int selectFromRevivalSkill()
	{
		int index;
		int num;
		BattleMonster sel;
		SkillBase selSkill = null;
		int mode;
		
		int monsId = _owner.m_manager.m_aiManager.getReviveId(_owner.m_bDivEnemy);
		if( monsId < 0 ){ //no target
			return -1;
		}
		
		_skillPool.resetList(getSkillListCategory(3));
		num = _skillPool.getNum();
		if( num == 0 ){ //no skill
			return -1;
		}
		
		// Only the count of revivable monsters in the owner's division is used, to decide whether
		// 66 and 67 may override a self-target choice.
		ArrayList revObj = _owner.m_manager.getRevivableMonsters(_owner.m_division);
				
		num = revObj.Count;
		sel = null;
		
		mode = -1;
		foreach( SkillBase sk in _skillPool.m_skills ) {
			switch(sk.m_id){
			case 66 :
				if( num > 1 && (mode == 68 || mode == 215) ){
					break;
				}
				if( sk.m_id == 66 && mode == 67 ){
					break;
				}
				// A failed lookup leaves mode unchanged but sets sel to null, which also discards
				// any earlier pick. With pool [68, 66] and one revivable monster, 66 overrides 68.
				// If this lookup fails, the method then returns -1.
				sel = _owner.m_manager.getMonster(monsId);
				if( sel != null ){
					mode = sk.m_id;
					selSkill = sk;
				}
				break;
			case 67 :
				if( num > 1 && (mode == 68 || mode == 215) ){
					break;
				}
				if( sk.m_id == 66 && mode == 67 ){
					break;
				}
				sel = _owner.m_manager.getMonster(monsId);
				if( sel != null ){
					mode = sk.m_id;
					selSkill = sk;
				}
				break;
			case 215 :
				if( mode == 68 ){
					break;
				}
				sel = _owner;
				mode = sk.m_id;
				selSkill = sk;
				break;
			case 68 :
				sel = _owner;
				mode = sk.m_id;
				selSkill = sk;
				break;
			}
		}
		
		
		
		if( sel == null ){ //no target
			return -1;
		}
		
		index = selSkill.m_id;
		if( index < 0 ){ //no skill
			return -1;
		}
				
		// Stored so that GETENEMYID method 4 aims the revival at the chosen monster.
		_autoTargetId = sel.m_uniqId;
		
		return index;
	}

	/// <summary>
	/// Reseeds the pool with category 0 skills, asks the pool for one that suits a target, and
	/// records that target in _autoTargetId. It returns -1 with _autoTargetId unchanged when either
	/// step finds nothing. The weaken, cure and power helpers below follow the same steps for
	/// categories 1, 4 and 5.
	/// </summary>
	protected virtual int selectFromAttackSkill()
	{
		int skillid;
		int num;		
		
		_skillPool.resetList(getSkillListCategory(0));
		
		num = _skillPool.getNum();
		
		if( num == 0 ){ //no skill
			return -1;
		}
		
		skillid = _skillPool.getSkillIdFromTargetCategory(_owner, 0);
		if( skillid < 0 ) { //no skill
			return -1;				
		}
		 _autoTargetId = _skillPool.getUniqIdForTarget();
				
		return skillid;
	}

	protected virtual int selectFromWeakenSkill()
	{
		int skillid;
		int num;
		
		_skillPool.resetList(getSkillListCategory(1));
		
		num = _skillPool.getNum();
		
		if( num == 0 ){ //no skill
			return -1;
		}
		
		skillid = _skillPool.getSkillIdFromTargetCategory(_owner, 1);
		if( skillid < 0 ) { //no skill
			return -1;				
		}
		 _autoTargetId = _skillPool.getUniqIdForTarget();
				
		return skillid;
	}
	
	/// <summary>
	/// Unlike the other helpers, this one first asks the AI manager whether the owner's side has
	/// monsters in life warning. When there are none it returns -1 before touching the pool.
	/// </summary>
	protected virtual int selectFromHealSkill()
	{
		int skillid;
		int num;
		
		AIManager2 aiManager = _owner.m_manager.m_aiManager;
		
		num = aiManager.getLifeWarningEnemy(_owner.m_bDivEnemy);
		if( num == 0) {
			return -1;
		}
		
		_skillPool.resetList(getSkillListCategory(2));
		num = _skillPool.getNum();
		
		if( num == 0 ){ //no skill
			return -1;
		}
		
		skillid = _skillPool.getSkillIdFromTargetCategory(_owner, 2);
		if( skillid < 0 ) { //no skill
			return -1;				
		}
		 _autoTargetId = _skillPool.getUniqIdForTarget();
				
		return skillid;
	}
	
	protected virtual int selectFromCureSkill()
	{
		int skillid;
		int num;
		
		_skillPool.resetList(getSkillListCategory(4));
		num = _skillPool.getNum();
		
		if( num == 0 ){ //no skill
			return -1;
		}
		
		skillid = _skillPool.getSkillIdFromTargetCategory(_owner, 4);
		if( skillid < 0 ) { //no skill
			return -1;				
		}
		_autoTargetId = _skillPool.getUniqIdForTarget();
				
		return skillid;
	}
	
	protected virtual int selectFromPowerSkill()
	{
		int skillid;
		int num;
		
		_skillPool.resetList(getSkillListCategory(5));
		num = _skillPool.getNum();
		
		if( num == 0 ){ //no skill
			return -1;
		}
		
		skillid = _skillPool.getSkillIdFromTargetCategory(_owner, 5);
		if( skillid < 0 ) { //no skill
			return -1;				
		}
		_autoTargetId = _skillPool.getUniqIdForTarget();
				
		return skillid;
	}

	/// <summary>
	/// A flying target, when the owner is on the ground and flagged close remote, gets a remote
	/// action instead of a melee one. An unknown target falls back to a formation action. It
	/// returns true in every case, so the script's request is always marked as used.
	/// </summary>
	protected virtual bool doAttack(int uniqId) 
	{
		MultiBattleMonster targetMons = getMonster(uniqId);;
		if( targetMons != null ){
			bool sw = targetMons.m_bTacticalSky && _owner.m_bTacticalGround && _owner.m_bCloseRemote;
			if(sw) {
				_request.setActionRemote(uniqId);
			}else {
				_request.setActionAttack(uniqId);
			}
			return true;
		}
		doNothing();
		return true;
	}
	
	/// <summary>
	/// Always sets a remote action for a known target, whatever the positions. The fallback and
	/// return value are the same as doAttack.
	/// </summary>
	protected virtual bool doAttackInd(int uniqId) 
	{
		MultiBattleMonster targetMons = getMonster(uniqId);;
		if( targetMons != null ){
			_request.setActionRemote(uniqId);
			return true;
		}
		doNothing();
		return true;
	}
	
	protected virtual bool doAttackApproach(int uniqId) 
	{
		MultiBattleMonster targetMons = getMonster(uniqId);;
		if( targetMons != null ){
			_request.setActionFollow(uniqId);
			return true;
		}
		doNothing();
		return true;
	}
	
	/// <summary>
	/// Sets the formation action. It is the fallback for every exec with a missing target, and for
	/// EXECEXT.
	/// </summary>
	protected virtual bool doNothing() 
	{
		_request.setActionFormation();
		return true;		
	}
	
	/// <summary>
	/// The skill must be one of the owner's available skills. The action is written to the request
	/// before validation, so a false result still leaves it set. The target is read back from
	/// _request.m_targetId after setActionSkill. The result is valid when that target exists and
	/// fits the skill's category. It is also valid when the skill needs no target and
	/// searchBoundMonsterDivision finds at least one monster.
	/// </summary>
	protected virtual bool doUseSkill(int uniqId, int skillid) 
	{
		MultiBattleMonster targetMons;
		
		SkillBase skill = getSkillById(skillid);
		if(skill == null) {
			return false;
		}
		
		_request.setActionSkill(uniqId, skill);
		
		targetMons = getMonster(_request.m_targetId);
		
		bool valid = false;
		if(skill != null) {
			if(targetMons != null && isValidEnemyForSkill(targetMons, skill)) {
				valid = true;
			}
			if( !skill.m_bNeedTarget ) {
				ArrayList objs = skill.searchBoundMonsterDivision();
				if(objs.Count > 0) {
					valid = true;
				}
			}
		}
		if(!valid) {
			return false;
		}
		
		
		return true;
	}
	
	protected virtual bool doUseSkillWhimsy(string msg) 
	{
		MultiBattleMonster mons = _owner;
		int uniqId = mons.m_uniqId;
		SkillBase skill = mons.createWhimsySkill(msg);
		if(skill == null) {
			return false;
		}
		
		_request.setActionSkill(uniqId, skill);
		
		return true;
	}
	
	/// <summary>
	/// Skips names already in the dictionary, so each file is loaded once. The bytecode is added
	/// before its loading is known to be done; m_bInitialized reports when every script reports
	/// isLoadDone.
	/// </summary>
	private void _loadAI(string aiFileName)
	{
		if( _scriptByteCodeDic.ContainsKey(aiFileName) ){
			return;
		}
		EventScriptByteCode byteCode = new EventScriptByteCode(null, null, 0u);
		byteCode.loadFile(aiFileName, 0u);
		_scriptByteCodeDic.Add(aiFileName, byteCode);
	}
}
