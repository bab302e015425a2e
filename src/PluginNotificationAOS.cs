/*
 * Registers for cloud messages, then reports the notification step to Plugins.
 */
using UnityEngine;

public class PluginNotificationAOS : PluginNotification
{
	public override void Init()
	{
		GoogleCloudMessageService.instance.Register();
		Singleton<Plugins>.Inst.NotificationEnd();
	}
}
