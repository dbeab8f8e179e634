/*
 * Owns one SkillSynthesizeEditData and passes it to m_editDataUpdated after initialize and after
 * removeMonsters. varifyToMonster changes the skills without raising that event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SkillSynthesizeEditDataManager
{
	private SkillSynthesizeEditData _editData = new SkillSynthesizeEditData();
	
	//編集データが更新された時のイベント
	public Action<SkillSynthesizeEditData> m_editDataUpdated = ( SkillSynthesizeEditData a ) => {};

	public SkillSynthesizeEditDataManager()
	{
	}

	public void initialize()
	{
		_editData.initialize();
		m_editDataUpdated( _editData );
	}

	public void release()
	{
		_editData.release();
		_editData = null;
		m_editDataUpdated = null;
	}

	//強化後のモンスターデータを反映
	public void varifyToMonster( Hashtable updateHash )
	{
		_editData.varifySkills( updateHash );
	}

	public void removeMonsters( List<ProfileMonster> aDeleteMonster )
	{
		_editData.removeMonsters( aDeleteMonster );
		m_editDataUpdated( _editData );
	}
}
