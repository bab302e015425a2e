/*
 * Shows one of several brick-size shadow variants and rotates this object around the Z axis.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    public int brickSizeType;
    public GameObject ShadowBrick;          //벽돌
    public GameObject[] ShadowBrickSizes;   //벽돌크기
    public float angle;
    
    public void SizeChange()
    {
        // Hides every variant first so that only the chosen one stays active. brickSizeType must
        // be a valid index into ShadowBrickSizes.
        for (int i = 0; i < ShadowBrickSizes.Length; i++)
        {
            ShadowBrickSizes[i].SetActive(false);
        }

        ShadowBrickSizes[brickSizeType].SetActive(true);
    }

    public void SetAngle(float value)
    {
        angle = value;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }
}
