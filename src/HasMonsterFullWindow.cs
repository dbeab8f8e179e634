/// <summary>
/// Builds a four-choice window warning that the monster box is over capacity. Message 1466 is
/// filled with the scout unit text, the excess, the total and the maximum; for example, a total of
/// 105 with a max of 100 gives an excess of 5. On close, the owner's delegate learns which of the
/// four choices was picked, unless release() cleared it first. isMonsterFull is true only when the
/// total strictly exceeds the maximum.
/// </summary>
public class HasMonsterFullWindow
{
    public delegate void ClosedDelegate(bool wasExtendBox, bool wasSynthe, bool wasSell, bool wasClose);

    WindowYesNoWindow _window;
    ClosedDelegate _closed;

    public HasMonsterFullWindow(ClosedDelegate closed, string scoutUnit)
    {
        _closed = closed;

        int overCount = ProfileSystem.m_profileUser.m_totalMonster - ProfileSystem.m_profileUser.m_monsterMax;

        _window = new WindowYesNoWindow(
            new WindowYesNoWindowConfig()
        .addTitle(1465)
        .addTexts(new string[] {
            Printf.printf(MessageManager.getInstance().getMessage(1466), scoutUnit, overCount, ProfileSystem.m_profileUser.m_totalMonster, ProfileSystem.m_profileUser.m_monsterMax)
        })
        .add4ChoiceButton(708, 701, 709, 10)
        .addClosedCallback(_cbClosed));
    }

    public static bool isMonsterFull() { return ProfileSystem.m_profileUser.m_monsterMax < ProfileSystem.m_profileUser.m_totalMonster; }

    public void release()
    {
        _closed = null;

        if (_window != null)
        {
            _window.release();
            _window = null;
        }
    }

    void _cbClosed(WindowYesNoWindow window) { if (_closed != null) { _closed(window.m_bWasChoiceA, window.m_bWasChoiceB, window.m_bWasChoiceC, window.m_bWasChoiceD); } }
}
