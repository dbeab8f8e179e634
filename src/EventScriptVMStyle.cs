/*
 * Holds the parent sprite a VM attaches its root sprite to; clone copies that reference into a new
 * instance.
 */
using pumpkin.display;

public class EventScriptVMStyle
{
	private Sprite _parent;

    public EventScriptVMStyle()
    {
        _parent = null;
    }

    public Sprite m_parent {
		get {
			return _parent;
		}
		set {
			_parent = value;
		}
	}

    public EventScriptVMStyle clone() {
        EventScriptVMStyle c = new EventScriptVMStyle();
        c._parent = _parent;
        return c;
    }
}
