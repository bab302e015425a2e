/*
 * Holds one Transform reference named line for a stage line.
 */
using UnityEngine;

public class StageLine : MonoBehaviour {
	public Transform line;
}
