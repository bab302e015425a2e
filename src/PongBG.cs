/*
 * Logs the name of whichever child the attached UICenterOnChild centers. Awake replaces the
 * inspector reference with the component on this object.
 */
using UnityEngine;

public class PongBG : MonoBehaviour
{
    public UICenterOnChild gridcenter;

    void Awake ()
    {
        gridcenter = GetComponent<UICenterOnChild> ();

        gridcenter.onCenter = OnCenterCallback;
    }

    public void OnCenterCallback (GameObject centeredObject)
    {
        Debug.Log (centeredObject.name);
    }
}
