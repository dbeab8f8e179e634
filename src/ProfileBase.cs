/*
 * Base of the profile classes: setProfile and reset are empty virtual methods that each profile
 * overrides.
 */
using System.Collections;

// プロフィールの基底クラス
public class ProfileBase
{
	public ProfileBase() {
	}

	public virtual void setProfile(Hashtable objectData) {
	}

	public virtual void reset() {
	}
}
