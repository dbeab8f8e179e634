using pumpkin.display;

/// <summary>
/// Stands in for the missing symbol of the area map: an icon that carries a command for AreaMap's
/// _runCommand (3 enter a town, 4 a road arrow, 5 a town's information, 7 to 10 moves to another
/// area, 14 bring the camera to it) and a name plate.
/// </summary>
public class AreaSymbol : AreaIconBase
{
	protected int _command;
	protected MovieClip _nameMc;

	public AreaSymbol(ProfileBase profile, PriorityAreaMap priority) : base(priority)
	{
	}

	public int m_command
	{
		get { return _command; }
	}

	//! 名前の札を置く
	protected void _setNameMc(MovieClip nameMc, string name)
	{
		if (_nameMc != null && _nameMc.parent != null) _nameMc.parent.removeChild(_nameMc);
		_nameMc = nameMc;
		_iconBaseMc.addChild(_nameMc);
		changeName(name);
	}

	public void changeName(string name)
	{
		if (_nameMc != null) TextControl.setText(_nameMc.getChildByTree("textMc.textDt"), name);
	}

	public void visibleName(bool bVisible)
	{
		if (_nameMc != null) _nameMc.visible = bVisible;
	}

	//! アイコンの絵を差し替える
	public void changeIconMc(string fileName, string symbolName)
	{
		_setIconMc(ResourceManager.getInstance().createResource(symbolName, fileName));
	}
}
