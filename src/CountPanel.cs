using UnityEngine;

/// <summary>
/// The countdown before a run: n, n-1 … 1 a second apart on scaled time (a pause stops it), then the
/// stage starts (GMAE_START).
/// </summary>
public class CountPanel : MonoBehaviour
{
	public UILabel countLabel;
	int count;

	public void SetCount(int n)
	{
		CancelInvoke("Count");
		count = n;
		countLabel.text = count.ToString();
		SoundManager.Manager.SetSound(SOUND.CountDown);
		Invoke("Count", 1f);
	}

	void Count()
	{
		count--;
		if (count > 0)
		{
			countLabel.text = count.ToString();
			SoundManager.Manager.SetSound(SOUND.CountDown);
			Invoke("Count", 1f);
		}
		else
		{
			SoundManager.Manager.SetSound(SOUND.CountStart);
			GameInstanse.Instance.state = GAME_STATE.GMAE_START;
			gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		CancelInvoke("Count");
	}
}
