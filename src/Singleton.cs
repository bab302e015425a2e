using UnityEngine;

/// <summary>
/// One shared behaviour of type T: Inst hands back the scene's T, or creates a GameObject named
/// after T holding one, kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T inst;

	public static T Inst {
		get {
			if (inst == null) {
				inst = FindObjectOfType(typeof(T)) as T;
				if (inst == null) {
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					inst = go.AddComponent<T>();
				}
			}
			return inst;
		}
	}
}
