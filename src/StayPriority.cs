/// <summary>
/// Stands in for the missing names of ProcessMain's priority layers (AccountChangeMailAddress,
/// AccountChangePassword): system is the layer of the system dialogs, the one ProcessMain opens its
/// error and confirm windows on.
/// </summary>
public enum StayPriority
{
	system = 16,
}
