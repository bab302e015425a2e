using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The program's start (scene "Login"): creates the lasting singletons, waits for the plug-in chain
/// (Plugins.NotificationEnd sets flag), writes a new game's saves where none exist, loads them and
/// opens the tutorial or the game.
/// </summary>
public class IntroManager : MonoBehaviour
{
	public static bool flag = false;

	void Start()
	{
		// A Plugins kept from an earlier start has already run its chain.
		if (FindObjectOfType(typeof(Plugins)) == null)
			flag = false;

		GameCtrlManager.Manager.Init();
		// Kept across scene loads also when the scene holds them.
		DontDestroyOnLoad(Singleton<Plugins>.Inst);
		DontDestroyOnLoad(Singleton<RankServer>.Inst);
		DontDestroyOnLoad(Singleton<Crossshock>.Inst);
	}

	void Update()
	{
		if (!flag)
			return;
		enabled = false;

		GameCtrlManager ctrl = GameCtrlManager.Manager;
		if (!PlayerPrefs.HasKey(GameDefine.GET_IS_BALL))
			FileManager.Manager.FirstBall();
		if (!PlayerPrefs.HasKey(GameDefine.GET_INGAMETUTORIAL))
		{
			GameInstanse.Instance.Ingametutorial = new List<bool> { false, false, false, false, false };
			ctrl.Saveingametuto();
		}
		if (!PlayerPrefs.HasKey(GameDefine.GET_LOT))
		{
			GameInstanse.Instance.lot = Random.Range(1, 1001);
			ctrl.SaveLot();
		}
		if (!PlayerPrefs.HasKey(GameDefine.GET_TUTORIAL_STR))
			ctrl.SaveTutorial(false);
		// The destroyed-brick gift starts at level 1 (ADWindow: level 0 is the table's empty first row).
		if (!PlayerPrefs.HasKey(GameDefine.GET_IS_DESTORYLV))
		{
			GameInstanse.Instance.DestoryGiftLv = 1;
			ctrl.SaveDestoryLv();
		}

		ctrl.ServerKeyLoad();
		ctrl.LoadData();

		Application.LoadLevel(GameInstanse.Instance.isTutorial ? "InGameScene" : "TutorialScene");
	}
}
