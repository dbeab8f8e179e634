using System.Collections;

/// <summary>
/// ゲームサービス (サインイン・実績) の窓口
/// Written from its callers (the title's sign-in button, the home and area screens' achievement
/// reports, the player profile). The store's game service is a sign-in service and is not
/// here: a plain stand-in that never signs in, so nothing is reported and every achievement
/// stays in m_aErrorAchievements for a later try.
/// </summary>
public class SocialWrapper {
	private static SocialWrapper _instance = null;
	public static SocialWrapper getInstance() {
		if (_instance == null) _instance = new SocialWrapper();
		return _instance;
	}

	public bool isAuthenticated { get; private set; }
	public ArrayList m_aErrorAchievements { get; private set; }

	private SocialWrapper() {
		m_aErrorAchievements = new ArrayList();
	}

	public void Init() {
	}

	public void AuthenticateSilent() {
	}

	public void Authenticate(ZnCallback.BoolCallback callback) {
		if (callback != null) callback(isAuthenticated);
	}

	public void SignOut() {
		isAuthenticated = false;
	}

	public void ReportAchievementList(ArrayList aAchievement, ZnCallback.DefaultCallback callback) {
		m_aErrorAchievements = aAchievement != null ? new ArrayList(aAchievement) : new ArrayList();
		if (callback != null) callback();
	}

	public void showAchievements() {
	}
}
