// Stands in for the NGUI UI library: a grid's cell size (callers place the children themselves).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
}
