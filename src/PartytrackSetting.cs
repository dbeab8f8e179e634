/*
 * Exposes compile-time constants for the partytrack app ID and app key.
 */
using UnityEngine;

/// <summary>
/// partytrackの挙動設定
/// </summary>
public class PartytrackSetting
{
	public const int	PartytrackAppId			= 0;
	public const string	PartytrackAppKey		= "YOUR_PARTYTRACK_APP_KEY";
}
