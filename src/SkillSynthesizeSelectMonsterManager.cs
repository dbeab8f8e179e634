/*
 * Keeps the working selection for skill synthesis and a saved copy of it. Each property setter
 * writes into the working status and, when the value changes, raises m_updateSelectStatus with a
 * clone. setSelectStatus, resetIgnoreBase and forceNotify also notify. save stores a clone of the
 * working status, and rollback restores from it and notifies.
 */
using System;
using System.Collections.Generic;


public class SkillSynthesizeSelectMonsterManager
{
	private SkillSynthesizeSelectMonsterStatus _selectStatus = new SkillSynthesizeSelectMonsterStatus();
	//選択を確定した時のデータ(ダイアログ終了時にロールバック)
	private SkillSynthesizeSelectMonsterStatus _savedSelectStatus = new SkillSynthesizeSelectMonsterStatus();

	public event Action<SkillSynthesizeSelectMonsterStatus> m_updateSelectStatus = ( SkillSynthesizeSelectMonsterStatus a ) => {};
	
	public SkillSynthesizeSelectMonsterManager(){}
	
	public SkillSynthesizeSelectMonsterStatus m_selectStatus {
		// Each read calls Clone() on the working status.
		get {
			return (SkillSynthesizeSelectMonsterStatus)_selectStatus.Clone();
		}
	}

	public ProfileMonster m_baseMonster {
		get {
			return _selectStatus.m_baseMonster;
		} set {
			if ( _selectStatus.m_baseMonster != value ) {
				_selectStatus.m_baseMonster = value;
				m_updateSelectStatus( m_selectStatus );
			}
		}
	}

	public SkillSynthesizeSkillSlot? m_skillSlot {
		get {
			return _selectStatus.m_skillSlot;
		} set {
			if ( _selectStatus.m_skillSlot != value ) {
				_selectStatus.m_skillSlot = value;
				m_updateSelectStatus( m_selectStatus );
			}
		}
	}

	public ProfileMonster m_instructor {
		get {
			return _selectStatus.m_instructor;
		} set {
			if ( _selectStatus.m_instructor != value ) {
				_selectStatus.m_instructor = value;
				m_updateSelectStatus( m_selectStatus );
			}
		}
	}

	public List<ProfileMonster> m_aSupporter {
		get {
			return _selectStatus.m_aSupporter;
		} set {
			// List comparison is by reference, so changing the current list in place and assigning
			// it back raises nothing; forceNotify covers that case.
			if ( _selectStatus.m_aSupporter != value ) {
				_selectStatus.m_aSupporter = value;
				m_updateSelectStatus( m_selectStatus );
			}
		}
	}

	public List<ProfileMonster> getConsumeMonsterList()
	{
		return (_selectStatus != null) ? _selectStatus.getConsumeMonsterList() : new List<ProfileMonster>();
	}

	public void setSelectStatus( SkillSynthesizeSelectMonsterStatus selectStatus )
	{
		_selectStatus = (SkillSynthesizeSelectMonsterStatus)selectStatus.Clone();
		m_updateSelectStatus( m_selectStatus );
	}

	public void forceNotify()
	{
		m_updateSelectStatus( m_selectStatus );
	}

	public void release()
	{
		m_updateSelectStatus = null;
	}

	public void resetIgnoreBase()
	{
		_selectStatus.reset( SkillSynthesizeSelectMonsterStatus.RESET_MODE.IGNORE_BASE );
		m_updateSelectStatus( m_selectStatus );
	}

	/// <summary>
	/// The instructor comes first, then the supporters in their order. The base monster is not
	/// included, and duplicates are kept.
	/// </summary>
	public List<ProfileMonster> getDeleteTargets()
	{
	    var aTarget = new List<ProfileMonster>();
		if ( m_instructor != null ) {
			aTarget.Add( m_instructor );
		}
		if ( m_aSupporter != null )
		{
			aTarget.AddRange( m_aSupporter );
		}
		return aTarget;
	}

	public void save()
	{
		_savedSelectStatus = (SkillSynthesizeSelectMonsterStatus)_selectStatus.Clone();
	}

	/// <summary>
	/// Restores from the last save. With no earlier save, it restores the empty status created with
	/// the field.
	/// </summary>
	public void rollback()
	{
		_selectStatus = (SkillSynthesizeSelectMonsterStatus)_savedSelectStatus.Clone();
		m_updateSelectStatus( _selectStatus );
	}

}
