/*
 * Turns state into Hashtable resume data and back, under a key.
 */
using System.Collections;

public interface IMultiBattleResumeData
{
	MultiBattleResumeDataKey m_resumeDatakey { get; }

	Hashtable convertToResumeData();

	void convert( Hashtable data );
}
