using UnityEngine;

/// <summary>
/// Posts go to the device's share sheet; the share reward is paid by the windows when the player comes back.
/// </summary>
public class PluginSocialAOS : PluginSocial
{
	public override void Init()
	{
		Singleton<Plugins>.Inst.FaceBookEnd();
	}

	public override void ShareText()
	{
		AndroidShare.Share(captions[index], messages[index], null);
	}

	public override void FBPostMessage()
	{
		AndroidShare.Share(captions[index], messages[index], tex);
	}

	public override void TwitterPostMessage()
	{
		AndroidShare.Share(captions[index], messages[index], tex);
	}

	public override void PostScreenShot()
	{
		AndroidShare.Share(captions[index], string.Empty, tex);
	}

	public override void TwitterLogout()
	{
		AndroidShare.Logout();
	}

	public override void FBLogout()
	{
		AndroidShare.Logout();
	}

	public override bool Login()
	{
		return AndroidShare.Login();
	}
}
