using System;
using UnityEngine;
using Xunit;

// Local push notices through the game's PushNotificationPlugin, as the game books them
// (ParadeEventBar, ProfileUser), with its native side standing in.
[Collection("engine")]
public class PushNotificationTests
{
	[Fact]
	public void ABookedNoticeStaysUntilTakenOffAndAPastOneIsNotBooked()
	{
		new GameObject("PushNotificationPlugin").AddComponent<PushNotificationPlugin>();
		int id = (int)PushNotificationPlugin.ELocalPushMsgType.BOOST_SP_REPLAY;

		PushNotificationPlugin.RegistLocalPushNotification(id, DateTime.Now.AddHours(1), "title", "body");
		Assert.True(PushNotificationPlugin.IsRegisteredLocalPushNotification(id));
		// スタミナ回復で外すのは同じ通知
		PushNotificationPlugin.UnregistLocalPushNotification((int)PushNotificationPlugin.ENUM_DESIGNATED_ID.STAMINA);
		Assert.False(PushNotificationPlugin.IsRegisteredLocalPushNotification(id));

		PushNotificationPlugin.RegistLocalPushNotification(id, DateTime.Now.AddHours(-1), "title", "body");
		Assert.False(PushNotificationPlugin.IsRegisteredLocalPushNotification(id));
	}
}
