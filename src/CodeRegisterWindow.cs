using UnityEngine;

/// <summary>
/// The coupon window: the typed code goes to the coupon server (RankServer.FTicket), which empties
/// the field and closes the window when the coupon pays.
/// </summary>
public class CodeRegisterWindow : MonoBehaviour
{
	public UIInput input;

	void OnEnable()
	{
		GameInstanse.Instance.backList.Add(gameObject);
	}

	public void send()
	{
		Singleton<RankServer>.Inst.FTicket(input.value);
	}

	public void close()
	{
		GameInstanse.Instance.backList.Remove(gameObject);
		gameObject.SetActive(false);
	}
}
