/// <summary>
/// Stands in for the missing labels of the menu sound bank that the area map names: the walking
/// sound of the field (the area map's default move sound).
/// </summary>
public enum SOUND_LABEL_MENU00
{
	FLD_P_WALK2 = 84,
}
