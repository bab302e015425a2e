/*
 * Selects an editor tool on click: stores its number, sends its value to blackHoleID for tool 3
 * and to the size otherwise, then refreshes targetObject.
 */
using UnityEngine;

public class ObjectButton : MonoBehaviour {
    public int targetNumber;
    public int targetValue;

    public TargetObject targetObject;
    void OnTarget() {
        ToolInstance.Instance.targetNumber = targetNumber;
        if(targetNumber == 3)
        {
            ToolInstance.Instance.blackHoleID = targetValue;
        }
        else
        {
            ToolInstance.Instance.targetSizeNumber = targetValue;
        }
        targetObject.ChangeTarget();
    }
}
