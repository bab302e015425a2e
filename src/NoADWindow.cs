/*
 * Adds the window to backList each time it is enabled; nothing here removes it.
 */
using UnityEngine;

public class NoADWindow : MonoBehaviour
{
    void OnEnable ()
    {
        GameInstanse.Instance.backList.Add (gameObject);
    }
}
