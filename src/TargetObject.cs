/*
 * Level-editor cursor that follows the mouse, previews the selected brick or black hole and places
 * copies on click. ToolInstance.targetNumber picks the mode: a negative value shows nothing, 100
 * traces the selected ball's bounce path into LineRender, 200 clears that trace, and any other
 * value indexes targetList for the preview. ChangeTarget applies a new mode. Each Update then
 * moves this object to the mouse and shows the preview only over layer 8. On left-button release
 * it instantiates target there and appends the copy to ToolInstance.bricks. BrickSettingChangeText
 * copies the edit fields into ToolInstance once Start has filled them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
///  目标物体，生成的砖块会跟着鼠标移动
/// </summary>
public class TargetObject : MonoBehaviour
{
	/// <summary>
	///  砖目标物体
	/// </summary>
	public GameObject BrickTarget;

	/// <summary>
	///  黑洞目标物体
	/// </summary>
	public GameObject BlackHoleTarget;

	/// <summary>
	///  目标物体，选取后的物体
	/// </summary>
	public GameObject SelectTarget;

	/// <summary>
	///  物体数组
	/// </summary>
	public GameObject[] targetList;

	/// <summary>
	///  目标物体
	/// </summary>
	public GameObject target;
    public UnityEngine.LineRenderer LineRender;
    public UnityEngine.LineRenderer LineRender1;
    public UnityEngine.LineRenderer LineRender2;

    public UIInput brickMoveDirInput;
	public UIInput brickMoveSpeedInput;
	public UIInput brickRotateDirInput;
	public UIInput brickRotateSpeedInput;
	public UIInput angleInput;
	public UIInput hpInput;
	public UIInput brokenbrick;

    // 鼠标位置
    private Vector3 m_position;
    /// <summary>
    /// Output of Guide: m_position is the last hit point and m_direction the reflected direction,
    /// both carried into the next bounce.
    /// </summary>
    private Vector3 m_direction;
    /// <summary>
    /// Snapshot taken before each Guide call; if Guide leaves both values unchanged, the trace has
    /// ended.
    /// </summary>
    private Vector3 m_prevposition;
    private Vector3 m_prevdirection;

    private Vector3 mousePos;

    /// <summary>
    /// Points of the ball trace: the ball's position first, then each hit point in order.
    /// </summary>
    public List<Vector3> Linepos = new List<Vector3>();

	/// <summary>
	///  黑洞的ID
	/// </summary>
	private int targetBlackHoleID;

    /// <summary>
    /// Loop index at which the last trace stopped; reset to 0 when the trace is cleared.
    /// </summary>
    private int raycount;

	/// <summary>
	///  已经做了初始化
	/// </summary>
	private bool isInit = false;

	private void Start()
	{
        raycount = 0;

        // The three renderers are looked up by name, replacing any inspector values, and drawn 0.1
        // wide in black. Only LineRender is filled by the trace.
        LineRender = GameObject.Find("LineRenderer").GetComponent<UnityEngine.LineRenderer>();
        LineRender.SetWidth(0.1f, 0.1f);
        LineRender.SetColors(Color.black, Color.black);

        LineRender1 = GameObject.Find("LineRenderer1").GetComponent<UnityEngine.LineRenderer>();
        LineRender1.SetWidth(0.1f, 0.1f);
        LineRender1.SetColors(Color.black, Color.black);

        LineRender2 = GameObject.Find("LineRenderer2").GetComponent<UnityEngine.LineRenderer>();
        LineRender2.SetWidth(0.1f, 0.1f);
        LineRender2.SetColors(Color.black, Color.black);


		// 初始化变速按钮的文字信息
		brickMoveDirInput.value = ToolInstance.Instance.targetMoveDir.ToString();
		// Written with InvariantCulture so BrickSettingChangeText can parse the value back with
		// the same culture.
		brickMoveSpeedInput.value = ToolInstance.Instance.targetMoveSpeed.ToString(CultureInfo.InvariantCulture);
		brickRotateDirInput.value = ToolInstance.Instance.targetRotateDir.ToString();
		brickRotateSpeedInput.value = ToolInstance.Instance.targetRotateSpeed.ToString(CultureInfo.InvariantCulture);
		angleInput.value = ToolInstance.Instance.angle.ToString(CultureInfo.InvariantCulture);
		hpInput.value = ToolInstance.Instance.targetHp.ToString();

		// Set last, so BrickSettingChangeText does nothing while the fields above are being
		// filled.
		isInit = true;
	}

	private void Update()
	{
		// A z distance of -camera.z puts the point on the z = 0 plane when the camera sits at
		// negative z. The two-argument Vector3 below also sets z to 0.
		mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
		
		// 鼠标所在的坐标作为自己的坐标，移动
		transform.position = new Vector3(mousePos.x, mousePos.y);
		
		
		// 可视化
		VisibleTarget();
		
		// 设置砖块类型
		CreateTarget();
	}

    /// <summary>
    ///  改变目标物体
    /// </summary>
    public void ChangeTarget()
    {
        // Every preview is hidden and dropped first so at most one entry of targetList is active
        // after a change, and none for the trace tools.
        for (int i = 0; i < targetList.Length; i++)
        {
            targetList[i].SetActive(false);
        }
        SelectTarget = null;


        // Negative: nothing is previewed, since every entry was hidden above.
        if (ToolInstance.Instance.targetNumber < 0)
        {
            return;
        }
        else if (ToolInstance.Instance.targetNumber == 200)
        {
            // Clearing isray on every placed brick lets the next trace bounce off them again.
            raycount = 0;
            for (int i = 0; i < ToolInstance.Instance.bricks.Count; i++)
            {
                ToolInstance.Instance.bricks[i].GetComponent<Brick>().isray = false;
            }
            Linepos.Clear();
            LineRender.SetVertexCount(0);
            return;
        }
        else if(ToolInstance.Instance.targetNumber == 100)
        {
            Linepos.Clear();
            // ballrayselect is 1-based. Angle a becomes 360 - a degrees and dir = (sin, cos), so a
            // = 0 points up (0, 1) and a = 90 points left (-1, 0).
            float angle = (360.0f - ToolInstance.Instance.ballangle[ToolInstance.Instance.ballrayselect - 1]) * Mathf.Deg2Rad;

            Vector3 dir = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0);

            Linepos.Add(ToolInstance.Instance.balls[ToolInstance.Instance.ballrayselect - 1].transform.position);
            // The trace starts at the ball, so a first sweep that hits nothing new ends it there.
            m_position = ToolInstance.Instance.balls[ToolInstance.Instance.ballrayselect - 1].transform.position;
            m_direction = dir;

            Guide(ToolInstance.Instance.balls[ToolInstance.Instance.ballrayselect - 1].transform.position, dir);
            
                // At most 20 more bounces, so the line has at most 21 points. The loop stops early
                // when Guide moves nothing and stores that index in raycount.
                for (int i = 0; i < 20; i++)
                {
                    Linepos.Add(m_position);
                    m_prevposition = m_position;
                    m_prevdirection = m_direction;
                    Guide(m_position, m_direction);
                    if (m_position == m_prevposition && m_prevdirection == m_direction)
                    {
                        raycount = i;
                        break;
                    }
                }

                LineRender.SetVertexCount(Linepos.Count);
                for (int i = 0; i < Linepos.Count; i++)
                    LineRender.SetPosition(i, Linepos[i]);
            
        }
        else
        {
            // targetNumber is also the index into targetList: 3 is the black hole and the other
            // entries are bricks.
            SelectTarget = targetList[ToolInstance.Instance.targetNumber];
            SelectTarget.SetActive(true);

            if (ToolInstance.Instance.targetNumber == 3)
            {
                target = BlackHoleTarget;

                // 设置黑洞的ID
                SelectTarget.GetComponent<BlackHole>().SetBlackHole(ToolInstance.Instance.blackHoleID);
            }
            else
            {
                target = BrickTarget;

                // 颜色
                Brick brick = SelectTarget.GetComponent<Brick>();

                // 类型变化
                brick.color = ToolInstance.Instance.targetNumber;

                // 大小变化
                brick.brickSizeType = ToolInstance.Instance.targetSizeNumber;

                // Called right after colour is reset to targetNumber, so the variant's +4 lands on
                // the base colour.
                BrickSettingChangeText();

                brick.ColorChange();
                brick.SizeChange();
            }
        }
    }

 

    /// <summary>
    /// Casts a sphere of radius 0.175 from position along dir against layers 9 and 11. Three cases
    /// leave the outputs unchanged, and ChangeTarget's loop reads that as the end of the trace: a
    /// brick already marked isray, a hit with any other tag, or no hit at all.
    /// </summary>
    public void Guide(Vector3 position, Vector3 dir)
    {
        RaycastHit Hit;
        if (Physics.SphereCast(position, 0.175f, dir, out Hit, float.PositiveInfinity,
            1 << 9 | 1 << 11))
        {
            if (Hit.collider.gameObject.CompareTag("Brick"))
            {
                // The brick is looked up on the root of the hit collider, so a child collider
                // counts as its parent brick. Each brick reflects the trace only once per trace.
                if (!Hit.collider.gameObject.transform.root.GetComponent<Brick>().isray)
                {
                    Hit.collider.gameObject.transform.root.GetComponent<Brick>().isray = true;
                    m_position = Hit.point;
                    m_direction = Vector3.Reflect(dir, Hit.normal);
                }

            }
            else if (Hit.collider.gameObject.CompareTag("fourwall"))
            {
                m_position = Hit.point;
                m_direction = Vector3.Reflect(dir, Hit.normal);
            }
        }
    }

    /// <summary>
    ///  设置砖块
    /// </summary>
	public void BrickSettingChangeText()
	{
		if(!isInit)
		{
			return;
		}
		string str = null;
		
		// Each field goes through GlobalFunction.getStringReplace. A null result keeps the current
		// ToolInstance value. A non-numeric string makes Parse throw, and the fields after it are
		// not read.
		str = GlobalFunction.getStringReplace(brokenbrick.value);
		
		if(str != null)
		{
			// bricktype is read first, so the variant check below uses the new value.
			ToolInstance.Instance.bricktype = int.Parse(str);
		}
		if(SelectTarget != null && SelectTarget.CompareTag("Brick")
		   && ToolInstance.Instance.bricktype == 1
		   && ToolInstance.Instance.targetNumber != 7
		   && ToolInstance.Instance.targetNumber != 8
		   && ToolInstance.Instance.targetNumber != 9)
		{
			Brick brick = SelectTarget.GetComponent<Brick>();

			brick.SetAngle(ToolInstance.Instance.angle);

			// bricktype 1 moves the colour up by 4 to its alternate variant; colours 7, 8 and 9
			// have no variant.
			brick.color = brick.color + 4;

			brick.ColorChange();
			brick.SizeChange();

		}

		str = GlobalFunction.getStringReplace(hpInput.value);
		
		if(str != null)
		{
			ToolInstance.Instance.targetHp = int.Parse(str);
		}
		
		
		str = GlobalFunction.getStringReplace(brickMoveDirInput.value);
		
		if(str != null)
		{
			ToolInstance.Instance.targetMoveDir = int.Parse(str);
		}

		
		str = GlobalFunction.getStringReplace(brickMoveSpeedInput.value);
		
		if(str != null)
		{
			ToolInstance.Instance.targetMoveSpeed = float.Parse(str, CultureInfo.InvariantCulture);
		}

		
		str = GlobalFunction.getStringReplace(brickRotateDirInput.value);
		
		if(str != null)
		{
			ToolInstance.Instance.targetRotateDir = int.Parse(str);
		}

		
		str = GlobalFunction.getStringReplace(brickRotateSpeedInput.value);
		if(str != null)
		{
			ToolInstance.Instance.targetRotateSpeed = float.Parse(str, CultureInfo.InvariantCulture);
		}
        
		// The angle is read from the label's displayed text rather than from value.
		str = GlobalFunction.getStringReplace(angleInput.label.text);

        
		if(str != null)
		{
			ToolInstance.Instance.angle = float.Parse(str, CultureInfo.InvariantCulture);
	        
			// A new angle is applied to the preview brick at once. HP, move and rotate values are
			// used only when CreateTarget places a brick.
			if(SelectTarget != null && SelectTarget.CompareTag("Brick"))
			{
				Brick brick = SelectTarget.GetComponent<Brick>();

				brick.SetAngle(ToolInstance.Instance.angle);
				brick.ColorChange();
				brick.SizeChange();
			}
		}
		
	}

	public void OnSliderChange(float stepValue)
	{
	}

	/// <summary>
	///  可视化目标
	/// </summary>
	private void VisibleTarget()
	{
		// 没有设置要可视化的风格，就不管了
		if(ToolInstance.Instance.targetNumber <= -1)
		{
			// Nothing is selected, so every preview is hidden.
			for(int i = 0; i < targetList.Length; i++)
			{
				targetList[i].SetActive(false);
			}
			return;
		}
		
		// 射出射线
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// The preview shows only while the mouse ray hits layer 8. In modes 100 and 200,
		// SelectTarget is null, so nothing changes.
		if(Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << 8))
		{
			// 没有找到目标，不管了
			if(SelectTarget == null)
			{
				return;
			}
			
			// 目标可视化
			SelectTarget.gameObject.SetActive(true);
		}
		else
		{
			
			// 没有找到目标，不管了
			if(SelectTarget == null)
			{
				return;
			}
			
			SelectTarget.gameObject.SetActive(false);
		}
	}

	/// <summary>
	///  创建物体
	/// </summary>
	private void CreateTarget()
	{
		// 当点击鼠标左键
		if(Input.GetMouseButtonUp(0))
		{
			// 没有设置要创建的风格，就没有必要创建了
			if(ToolInstance.Instance.targetNumber < 0)
			{
				return;
			}

            // The trace modes place nothing.
            if (ToolInstance.Instance.targetNumber == 100)
            {
                return;
            }
            else if (ToolInstance.Instance.targetNumber == 200)
            {
                return;
            }

			// 射出射线
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << 8))
			{
				// target is BrickTarget or BlackHoleTarget, as last chosen by ChangeTarget, and is
				// spawned at the mouse position set in Update this frame.
				GameObject brick = (GameObject)Instantiate(target, this.transform.position, Quaternion.identity);
				
				// 黑洞
				if(ToolInstance.Instance.targetNumber == 3)
				{
					// 黑洞类型
					Brick thisBrick = brick.GetComponent<Brick>();
					// The black hole's Brick is given colour 3.
					thisBrick.color = ToolInstance.Instance.targetNumber;
					
					brick.GetComponent<BlackHole>().SetBlackHole(ToolInstance.Instance.blackHoleID);
				}
				else
				{
					// 砖块类型
					Brick thisBrick = brick.GetComponent<Brick>();
                    // Colours 7, 8 and 9 have no variant, as in the preview.
                    if (ToolInstance.Instance.bricktype == 1
                        && ToolInstance.Instance.targetNumber != 7
                        && ToolInstance.Instance.targetNumber != 8
                        && ToolInstance.Instance.targetNumber != 9)
                    {
                        // For example, targetNumber 2 with bricktype 1 places colour 6.
                        thisBrick.color = ToolInstance.Instance.targetNumber + 4;
                    }
                    else
                    {
                        thisBrick.color = ToolInstance.Instance.targetNumber;
                    }
					
					// 砖块大小
					thisBrick.brickSizeType = ToolInstance.Instance.targetSizeNumber;
					thisBrick.SetAngle(ToolInstance.Instance.angle);
					
					// 砖块HP
					thisBrick.HP = ToolInstance.Instance.targetHp;
					// HP is set both on the field and through SetHp.
					thisBrick.SetHp(ToolInstance.Instance.targetHp);
					
					// 砖块变速
					thisBrick.MoveDir = ToolInstance.Instance.targetMoveDir;
					thisBrick.MoveSpeed = ToolInstance.Instance.targetMoveSpeed;
					
					// 砖块自转
					thisBrick.RotateDir = ToolInstance.Instance.targetRotateDir;
					thisBrick.RotateSpeed = ToolInstance.Instance.targetRotateSpeed;

                    thisBrick.ColorChange();
                    thisBrick.SizeChange();
				}

				// Recorded so that the 200 branch of ChangeTarget can reset isray on this object.
				ToolInstance.Instance.bricks.Add(brick);
			}
		}
	}
}
