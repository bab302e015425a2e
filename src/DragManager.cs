/*
 * Lets the user drag scene objects with the left mouse button and, on release, copies a dragged
 * ball's position into the matching pair of UI input fields. Each frame Update first moves the
 * held object to the cursor, then handles press and release. Picking goes through
 * GetClickedObject, which returns null while ToolInstance has a tool selected, so no drag can
 * start during tool placement.
 */
using UnityEngine;
using System.Globalization;
public class DragManager : MonoBehaviour {
    private bool mouseState;
    private Vector3 mousePos;
    private GameObject target;
    public UIInput[] ballPosInputX;
    public UIInput[] ballPosInputY;
	
	void Update () {
        InputDrag();
	}
    void InputDrag()
    {
        if (mouseState)
        {
            // A held object destroyed mid-drag compares equal to null in Unity, which ends the
            // drag.
            if (target == null)
            {
                mouseState = false;
            }
            else
            {
                // The depth is the camera's distance to the z = 0 plane for a camera looking along
                // +z (a camera at z = -10 gives depth 10); only x and y are applied, so the object
                // keeps its own z.
                mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
                target.transform.position = new Vector3(mousePos.x, mousePos.y, target.transform.position.z);
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            target = GetClickedObject();
            if (target != null)
            {
                mouseState = true;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Re-picks under the cursor, where the dragged object has just been moved. Its tag
            // chooses the input pair (Ball 0, Balltwo 1, Ballthree 2), written in invariant
            // culture so GameToolManager can parse it back.
            target = GetClickedObject();
            if (target != null)
            {
                if (target.CompareTag("Ball"))
                {
                    Vector2 ballPos = target.transform.position;
                    ballPosInputX[0].value = ballPos.x.ToString(CultureInfo.InvariantCulture);
                    ballPosInputY[0].value = ballPos.y.ToString(CultureInfo.InvariantCulture);
                }
            }
            if (target != null)
            {
                if (target.CompareTag("Balltwo"))
                {
                    Vector2 ballPos = target.transform.position;
                    ballPosInputX[1].value = ballPos.x.ToString(CultureInfo.InvariantCulture);
                    ballPosInputY[1].value = ballPos.y.ToString(CultureInfo.InvariantCulture);
                }
            }
            if (target != null)
            {
                if (target.CompareTag("Ballthree"))
                {
                    Vector2 ballPos = target.transform.position;
                    ballPosInputX[2].value = ballPos.x.ToString(CultureInfo.InvariantCulture);
                    ballPosInputY[2].value = ballPos.y.ToString(CultureInfo.InvariantCulture);
                }
            }
            mouseState = false;
        }
    }
    private GameObject GetClickedObject()
    {
        // While a tool is selected (targetNumber 0 or more), nothing can be picked.
        if (ToolInstance.Instance.targetNumber >= 0)
            return null;

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray.origin, ray.direction, out hit,Mathf.Infinity,0x0600))
        {
            if (hit.collider.CompareTag("Brick"))
            {
                // A brick's collider leads through BrickHit to the Brick whose object is moved.
                return hit.collider.GetComponent<BrickHit>().brick.gameObject;
            }
            else
            {
                return hit.collider.gameObject;
            }
        }

        return null;
    }
}
