/// <summary>
/// プロフィール情報作成用の情報クラス
/// </summary>
public class PlayerProfileCreated
{
	/// <summary>
	/// Each flag defaults to false until its property is set.
	/// </summary>
	private bool _noGuildButton;
	private bool _noSwitch;
	private bool _noSwitchGuild;

	/// <summary>
	/// 深いプロフィールには遷移できないパラメータ
	/// 遷移先が深プロフィールだからといって、それが呼び出したプロフィールと同じであるとは限らない
	/// のため、明示的に指定する
	/// </summary>
	private bool _noShift;

	public PlayerProfileCreated()
	{
	}

	public bool m_noGuildButton {
		get {
			return _noGuildButton;
		}
		set {
			_noGuildButton = value;
		}
	}

	public bool m_noSwitch {
		get {
			return _noSwitch;
		}
		set {
			_noSwitch = value;
		}
	}

	public bool m_noSwitchGuild {
		get {
			return _noSwitchGuild;
		}
		set {
			_noSwitchGuild = value;
		}
	}

	/// <summary>
	/// PlayerProfileControl.NoShift sets this flag on the instance it was built with, and any other
	/// holder of that same instance sees the change.
	/// </summary>
	public bool m_noShift {
		get {
			return _noShift;
		}
		set {
			_noShift = value;
		}
	}
}
