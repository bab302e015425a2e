/*
 * Runs the stage editor: it builds three balls, places bricks and black holes from stage text,
 * lets the user edit them with mouse and keys, and writes the layout back as text for saving or
 * play. The text travels through GameInstanse.Instance.brickString. spawn parses it into objects
 * kept in ToolInstance.Instance.bricks and balls, and GetInfoDataPath serialises those objects
 * back into data in the same comma-separated field order. Files live under a relative Stages
 * folder, and OnStart hands the serialised text to the game scene. Start must build the ball list
 * before spawn, since ball lines index into it.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
public class GameToolManager : MonoBehaviour {
    public SavePopupWindow savePopupWindow;
    public MessagePopupWindow messagePopupWindow;
    public AttachWall attachWall;

    /// <summary>
    /// Prefabs cloned by SetBrick and SetBlackHole; ball is the scene's own ball, kept as index 0
    /// and cloned twice by Start.
    /// </summary>
    public GameObject brick;
    public GameObject blackHole;
    public GameObject ball;
    public UIInput[] ballSpeedInput;
    public UIInput[] ballAngleInput;
    public UIInput[] ballPosInputX;
    public UIInput[] ballPosInputY;
    public UIInput brokenbrick;
    public UIInput rayselect;
    public UIInput stageLabel;
    public UIInput BallCount;
    public UIInput copybrickx;
    public UIInput copybricky;

    /// <summary>
    /// Last serialised or loaded stage text; null until GetInfoDataPath or OnLoadData fills it.
    /// </summary>
    public string data = null;
    public string path = null;
    /// <summary>
    /// Full save path set by SaveData and reused by OnSaveOK.
    /// </summary>
    private string sPath;
    
    /// <summary>
    /// Offset added to a brick's position when the E key copies it; onChangeInput sets it from the
    /// copybrickx and copybricky inputs.
    /// </summary>
    private float copyx;
    private float copyy;
    /// <summary>
    /// Number of ball lines spawn has read so far, which is also the index of the next ball and its
    /// input fields.
    /// </summary>
    private int spawnball;
    private int aimingBall = 0;
    private int temp = 0;
    static Dictionary<string, int> tr = new Dictionary<string, int> { 
    {"stage1.bytes", 4},
    {"stage2.bytes", 5},
    {"stage3.bytes", 6},
    {"stage4.bytes", 7},
    {"stage5.bytes", 8},
    {"stage6.bytes", 9},
    {"stage7.bytes", 3},
    {"stage8.bytes", 2},
    {"stage9.bytes", 1},
    {"stage10.bytes",10},
    {"stage11.bytes",11},
    {"stage12.bytes",12},
    {"stage13.bytes",13},
    {"stage14.bytes",14},
    {"stage15.bytes",15},
    {"stage16.bytes",16},
     };
    void Start () {
        BallCount.label.text = ToolInstance.Instance.saveball.ToString();
        rayselect.label.text = "1";
        // The scene ball is index 0; two hidden clones become indices 1 and 2 and are retagged
        // Balltwo and Ballthree, matching the tag checks here and in DragManager.
        ToolInstance.Instance.balls.Clear();
        ToolInstance.Instance.balls.Add(ball);
        GameObject temp = (GameObject)Instantiate(ball, Vector3.zero, Quaternion.identity);
        temp.SetActive(false);
        ToolInstance.Instance.balls.Add(temp);
        temp = (GameObject)Instantiate(ball, Vector3.zero, Quaternion.identity);
        temp.SetActive(false);
        ToolInstance.Instance.balls.Add(temp);
        ToolInstance.Instance.balls[1].tag = "Balltwo";
        ToolInstance.Instance.balls[2].tag = "Ballthree";
        aimingBall = 0;
        spawnball = 0;
        // Ball lines fill balls by spawnball, so the list must be complete and the counter reset
        // before this call.
        spawn();
    }
	void Update () {
        ShortcutsKey();
        BallMouseAngle();
	}
    /// <summary>
    /// Right-button drag from a ball sets that ball's launch angle toward the cursor; aimingBall
    /// is ball index plus one, 0 meaning none.
    /// </summary>
    void BallMouseAngle() {
        // Returns while a placement tool is selected (targetNumber 0 or more).
        if (ToolInstance.Instance.targetNumber > -1)
            return;

        if (Input.GetMouseButtonDown(1))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only colliders in the layers set in 0x0400 are tested; a hit whose tag matches none
            // of the three leaves aimingBall unchanged.
            if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, 0x0400))
            {
                if (hit.collider.CompareTag("Ball"))
                {
                    aimingBall = 1;
                    print(22);
                }
                if (hit.collider.CompareTag("Balltwo"))
                {
                    aimingBall = 2;
                }
                if (hit.collider.CompareTag("Ballthree"))
                {
                    aimingBall = 3;
                }
            }
        }
        if(Input.GetMouseButtonUp(1))
            aimingBall = 0;

        if (aimingBall > 0)
        {
            // The angle from the aimed ball to the cursor is negated and then brought into 0..360:
            // if GetAngle returned 30, angle becomes -30 and then 330. While the button is held it
            // is written every frame to both ballangle and the ball's angle field.
            float angle = -GlobalFunction.GetAngle(ToolInstance.Instance.balls[aimingBall - 1].transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition));    
            if (angle < 0)
                angle += 360;
            print(angle);
                            
            ToolInstance.Instance.ballangle[aimingBall - 1] = angle;
            ballAngleInput[aimingBall-1].value = angle.ToString(CultureInfo.InvariantCulture);
        }

    }

    void ShortcutsKey()
    {

        // GetKey is true every frame while the key is held, so the label is rewritten each frame;
        // only label text changes, and GetInfoDataPath reads that text.
        if (Input.GetKey(KeyCode.Keypad0))
        {
            ballSpeedInput[0].label.text = "250";
        }
        if (Input.GetKey(KeyCode.Keypad1))
        {
            ballSpeedInput[1].label.text = "250";
        }
        if (Input.GetKey(KeyCode.Keypad2))
        {
            ballSpeedInput[2].label.text = "250";
        }
        // A right-button release first cancels any selected tool; only when no tool is selected
        // does it act on the object under the cursor. This runs before BallMouseAngle in Update.
        if (Input.GetMouseButtonUp(1))
        {
            if (ToolInstance.Instance.targetNumber > -1)
            {
                ToolInstance.Instance.targetNumber = -1;
            }
            else
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Black holes are removed by their collider's own object; any other hit is taken
                // to carry a BrickHit that leads to the Brick object stored in bricks.
                if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, 0x0200))
                {
                    if (hit.collider.CompareTag("BlackHole"))
                    {
                        
                        ToolInstance.Instance.bricks.Remove(hit.collider.gameObject);
                        Destroy(hit.collider.gameObject);
                    }
                    else
                    {
                        BrickHit brickHit = hit.collider.gameObject.GetComponent<BrickHit>();
                        // Finds the list entry for the clicked brick; the held key picks exactly
                        // one action, checked in the order Ctrl, Shift, Q, W, A, S, D, F, E, and
                        // with none held the brick is deleted.
                        for (int i = 0; i < ToolInstance.Instance.bricks.Count; i++)
                        {
                            if (ToolInstance.Instance.bricks[i] == brickHit.brick.gameObject)
                            {
                                Brick tempBrick = brickHit.brick;
                                if (Input.GetKey(KeyCode.LeftControl))
                                {
                                    // Ctrl overwrites the brick's motion, rotation, hit points and
                                    // angle with the current tool settings but keeps its colour
                                    // and size.
                                    tempBrick.MoveDir = ToolInstance.Instance.targetMoveDir;
                                    tempBrick.MoveSpeed = ToolInstance.Instance.targetMoveSpeed;
                                    tempBrick.RotateDir = ToolInstance.Instance.targetRotateDir;
                                    tempBrick.RotateSpeed = ToolInstance.Instance.targetRotateSpeed;
                                    tempBrick.HP = ToolInstance.Instance.targetHp;
                                    tempBrick.SetAngle(ToolInstance.Instance.angle);
                                    messagePopupWindow.SetMessage(101);
                                }
                                else if (Input.GetKey(KeyCode.LeftShift))
                                {
                                    // Shift cycles the colour from 0 to 9 and wraps around, so 9
                                    // becomes 10 and then 0.
                                    tempBrick.color += 1;
                                    if (tempBrick.color > 9)
                                        tempBrick.color = 0;
                                    tempBrick.ColorChange();
                                    tempBrick.SizeChange();
                                }
                                else if(Input.GetKey(KeyCode.Q))
                                {
                                    // Q/W, A/S and D/F turn the brick by +/-5, +/-90 and +/-45
                                    // degrees from its current z rotation.
                                    tempBrick.SetAngle(tempBrick.transform.rotation.eulerAngles.z + 5);
                                }
                                else if (Input.GetKey(KeyCode.W))
                                {
                                    tempBrick.SetAngle(tempBrick.transform.rotation.eulerAngles.z - 5);
                                }
                                else if (Input.GetKey(KeyCode.A))
                                {
                                    tempBrick.SetAngle(tempBrick.transform.rotation.eulerAngles.z + 90);
                                }
                                else if (Input.GetKey(KeyCode.S))
                                {
                                    tempBrick.SetAngle(tempBrick.transform.rotation.eulerAngles.z - 90);
                                }
                                else if (Input.GetKey(KeyCode.D))
                                {
                                    tempBrick.SetAngle(tempBrick.transform.rotation.eulerAngles.z + 45);
                                }
                                else if (Input.GetKey(KeyCode.F))
                                {
                                    tempBrick.SetAngle(tempBrick.transform.rotation.eulerAngles.z - 45);
                                }
                                else if (Input.GetKey(KeyCode.E))
                                {
                                    // E copies the brick to its own position plus (copyx, copyy).
                                    Vector3 pos = ToolInstance.Instance.bricks[i].transform.position;
                                    pos.x += copyx;
                                    pos.y += copyy;
                                    brickcopy(i, pos);
                                }
                                else
                                {
                                    // The entry is removed before the object is destroyed, so
                                    // bricks never keeps a destroyed object.
                                    ToolInstance.Instance.bricks.Remove(ToolInstance.Instance.bricks[i]);
                                    Destroy(brickHit.brick.gameObject);
                                }
                                
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Clones bricks[i] and adds the clone to bricks, so it is saved and cleared like the others;
    /// how it is set up depends on the selected tool, not on the source.
    /// </summary>
    void brickcopy(int i, Vector3 pos)
    {

        GameObject temp = (GameObject)(Instantiate(ToolInstance.Instance.bricks[i], transform.position, Quaternion.identity));
        // With tool 3 selected, only the colour is copied, and the clone takes the current
        // blackHoleID.
        if (ToolInstance.Instance.targetNumber == 3)
        {           
            Brick thisBrick = temp.GetComponent<Brick>();
            thisBrick.color = ToolInstance.Instance.bricks[i].GetComponent<Brick>().color;
            temp.GetComponent<BlackHole>().SetBlackHole(ToolInstance.Instance.blackHoleID);
        } 
        else
        {
            // Otherwise the source gives only its colour; size, angle, hit points, motion and
            // rotation come from the current tool settings, and the clone is moved to pos after
            // its visuals are refreshed.
            Brick thisBrick = temp.GetComponent<Brick>();
            thisBrick.color = ToolInstance.Instance.bricks[i].GetComponent<Brick>().color;
            thisBrick.brickSizeType = ToolInstance.Instance.targetSizeNumber;
            thisBrick.SetAngle(ToolInstance.Instance.angle);
            thisBrick.HP = ToolInstance.Instance.targetHp;
            thisBrick.SetHp(ToolInstance.Instance.targetHp);
            thisBrick.MoveDir = ToolInstance.Instance.targetMoveDir;
            thisBrick.MoveSpeed = ToolInstance.Instance.targetMoveSpeed;
            thisBrick.RotateDir = ToolInstance.Instance.targetRotateDir;
            thisBrick.RotateSpeed = ToolInstance.Instance.targetRotateSpeed;
            thisBrick.ColorChange();
            thisBrick.SizeChange();
            thisBrick.transform.position = pos;
        }
        ToolInstance.Instance.bricks.Add(temp);
    }


    /// <summary>
    /// Each line is "type,..."; 0-2 and 4-10 are brick colours, 3 a black hole, 1000 a ball.
    /// </summary>
    void spawn()
    {
        // The stage label and existing bricks are reset even when there is no text to parse.
        stageLabel.value = ToolInstance.Instance.stageStr;
        BricksClear();
        if (GameInstanse.Instance.brickString == string.Empty || GameInstanse.Instance.brickString == null)
            return;

        string[] lines;
        lines = GameInstanse.Instance.brickString.Split('\n');

        // Every line ends in '\n', so the last split element is empty and skipped: "a\nb\n" splits
        // into three parts and two are parsed. A type code not listed in the switch is ignored.
        for (int i = 0; i < lines.Length-1; i++)
        {
            string[] fields = lines[i].Split(',');
            switch (fields[0])
            {
                case "0":
                case "1":
                case "2":
                    SetBrick(fields);
                    break;
                case "3":
                    SetBlackHole(fields);
                    break;
                case "4":
                case "5":
                    SetBrick(fields);
                    break;
                case "6":
                case "7":
                case "8":
                case "9":
                case "10":
                    SetBrick(fields);
                    break;
                case "1000":
                    SetBall(fields);
                    break;
            }

        }
    }
    /// <summary>
    /// Reads each input label through getStringReplace and applies every value that is not null:
    /// ball positions and angles go to the balls, the traced ball and ball count are taken only in
    /// 1..3, and the copy offsets go to the E key. Numbers are parsed in invariant culture, the
    /// form DragManager and GetInfoDataPath write.
    /// </summary>
    public void onChangeInput()
    {
        string bangle0Input = GlobalFunction.getStringReplace(ballAngleInput[0].label.text);
        string bangle1Input = GlobalFunction.getStringReplace(ballAngleInput[1].label.text);
        string bangle2Input = GlobalFunction.getStringReplace(ballAngleInput[2].label.text);

        string bposx0Input = GlobalFunction.getStringReplace(ballPosInputX[0].label.text);
        string bposy0Input = GlobalFunction.getStringReplace(ballPosInputY[0].label.text);

        string bposx1Input = GlobalFunction.getStringReplace(ballPosInputX[1].label.text);
        string bposy1Input = GlobalFunction.getStringReplace(ballPosInputY[1].label.text);

        string bposx2Input = GlobalFunction.getStringReplace(ballPosInputX[2].label.text);
        string bposy2Input = GlobalFunction.getStringReplace(ballPosInputY[2].label.text);

        string brokenbrickInput = GlobalFunction.getStringReplace(brokenbrick.label.text);
        string rayselectInput = GlobalFunction.getStringReplace(rayselect.label.text);

        string copybrickxInput = GlobalFunction.getStringReplace(copybrickx.label.text);
        string copybrickyInput = GlobalFunction.getStringReplace(copybricky.label.text);
        
        if (bposx0Input != null && bposy0Input != null)
        {
            ToolInstance.Instance.balls[0].transform.position = new Vector2(float.Parse(bposx0Input, CultureInfo.InvariantCulture), float.Parse(bposy0Input, CultureInfo.InvariantCulture));
        }
        if(bposx1Input != null && bposy1Input != null)
        {
            ToolInstance.Instance.balls[1].transform.position = new Vector2(float.Parse(bposx1Input, CultureInfo.InvariantCulture), float.Parse(bposy1Input, CultureInfo.InvariantCulture));
        }
        if (bposx2Input != null && bposy2Input != null)
        {
            ToolInstance.Instance.balls[2].transform.position = new Vector2(float.Parse(bposx2Input, CultureInfo.InvariantCulture), float.Parse(bposy2Input, CultureInfo.InvariantCulture));
        }
        if(bangle0Input != null && bangle0Input != string.Empty)
        {
            ToolInstance.Instance.ballangle[0] = float.Parse(GlobalFunction.getStringReplace(bangle0Input), CultureInfo.InvariantCulture);
        }
        if (bangle1Input != null)
        {
            ToolInstance.Instance.ballangle[1] = float.Parse(GlobalFunction.getStringReplace(bangle1Input), CultureInfo.InvariantCulture);
        }
        if (bangle2Input != null)
        {
            ToolInstance.Instance.ballangle[2] = float.Parse(GlobalFunction.getStringReplace(bangle2Input), CultureInfo.InvariantCulture);
        }
        if(rayselectInput != null)
        {
            // A value outside 1..3 leaves ballrayselect unchanged.
            int traceBall = int.Parse(rayselectInput);
            if (traceBall > 0 && traceBall <4)
                ToolInstance.Instance.ballrayselect = traceBall;
        }
        string ballCountText = GlobalFunction.getStringReplace(BallCount.label.text);
        if(ballCountText != null)
        {
            // A count of 1 to 3 shows that many balls and is stored in saveball, which sets how
            // many ball lines GetInfoDataPath writes.
            int ballCount = int.Parse(ballCountText);
            if(ballCount > 0 && ballCount < 4)
            {
                ballcountchange(ballCount);
                ToolInstance.Instance.saveball = ballCount;
            }
        }
        if(copybrickxInput != null)
        {
            copyx = float.Parse(copybrickxInput, CultureInfo.InvariantCulture);
        }
        if (copybrickyInput != null)
        {
            copyy = float.Parse(copybrickyInput, CultureInfo.InvariantCulture);
        }

    }
    /// <summary>
    /// Hides all three balls, then shows the first id of them; an id outside 1..3, such as 0,
    /// leaves all hidden.
    /// </summary>
    void ballcountchange(int id)
    {
        for (int i = 0; i < 3; i++)
        {
            ToolInstance.Instance.balls[i].SetActive(false);
        }
        switch (id)
        {
            case 1:
                ToolInstance.Instance.balls[0].SetActive(true);
                break;
            case 2:
                ToolInstance.Instance.balls[0].SetActive(true);
                ToolInstance.Instance.balls[1].SetActive(true);
                break;
            case 3:
                ToolInstance.Instance.balls[0].SetActive(true);
                ToolInstance.Instance.balls[1].SetActive(true);
                ToolInstance.Instance.balls[2].SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Ball line fields: 1 speed, 2 angle, 3 x, 4 y. They fill the inputs of ball spawnball and
    /// place and show that ball; only the first ball line calls attachWall.SetWall.
    /// </summary>
    private void SetBall(string[] strs)
    {
        ballSpeedInput[spawnball].value = strs[1];
        ballAngleInput[spawnball].value = strs[2];
        ballPosInputX[spawnball].value = strs[3];
        ballPosInputY[spawnball].value = strs[4];

        ToolInstance.Instance.balls[spawnball].transform.position = new Vector2(float.Parse(strs[3], CultureInfo.InvariantCulture), float.Parse(strs[4], CultureInfo.InvariantCulture));
        ToolInstance.Instance.balls[spawnball].SetActive(true);
        if (spawnball == 0)
            attachWall.SetWall();
        spawnball++;
    }

    /// <summary>
    /// Brick line fields in order: 0 colour, 1 x, 2 y, 3 angle, 4 size type, 5 move direction, 6
    /// move speed, 7 rotate direction, 8 rotate speed, 9 hit points, the order GetInfoDataPath
    /// writes. The brick is created at z = 0.
    /// </summary>
    private void SetBrick(string[] strs)
    {
        int color = int.Parse(strs[0]);
        float x = float.Parse(strs[1], CultureInfo.InvariantCulture);
        float y = float.Parse(strs[2], CultureInfo.InvariantCulture);
        float angle = float.Parse(strs[3], CultureInfo.InvariantCulture);
        int sizeType = int.Parse(strs[4]);
        int moveDir = int.Parse(strs[5]);
        float moveSpeed = float.Parse(strs[6], CultureInfo.InvariantCulture);
        int rotateDir = int.Parse(strs[7]);
        float rotateSpeed = float.Parse(strs[8], CultureInfo.InvariantCulture);
        int hp = int.Parse(strs[9]);
        GameObject temp = (GameObject)Instantiate(brick, new Vector3(x, y, 0), Quaternion.identity);
        Brick thisBrick = temp.GetComponent<Brick>();
        thisBrick.color = color;
        thisBrick.brickSizeType = sizeType;
        thisBrick.SetAngle(angle);
        thisBrick.MoveDir = moveDir;
        thisBrick.MoveSpeed = moveSpeed;
        thisBrick.RotateDir = rotateDir;
        thisBrick.RotateSpeed = rotateSpeed;
        thisBrick.HP = hp;
        thisBrick.ColorChange();
        thisBrick.SizeChange();
        ToolInstance.Instance.bricks.Add(temp);
    }

    /// <summary>
    /// Black-hole lines reuse the brick layout: x and y in fields 1 and 2, and the hole ID in field
    /// 4, where bricks keep their size type; field 3 is not read.
    /// </summary>
    private void SetBlackHole(string[] strs)
    {
        float x = float.Parse(strs[1], CultureInfo.InvariantCulture);
        float y = float.Parse(strs[2], CultureInfo.InvariantCulture);
        int id = int.Parse(strs[4]);
        
        GameObject temp = (GameObject)Instantiate(blackHole, new Vector3(x, y, 0), Quaternion.identity);
        temp.GetComponent<BlackHole>().SetBlackHole(id);
        ToolInstance.Instance.bricks.Add(temp);
    }

    void OnBricksClear()
    {
        BricksClear();
        messagePopupWindow.SetMessage(3);
    }

    private void BricksClear()
    {
        // The step i--, i++ leaves i at 0, so each pass destroys and removes the first entry until
        // the list is empty.
        for (int i = 0; i < ToolInstance.Instance.bricks.Count; i--,i++)
        {
            Destroy(ToolInstance.Instance.bricks[i]);
            ToolInstance.Instance.bricks.Remove(ToolInstance.Instance.bricks[i]);
        }
    }

    void OnStart()
    {
        // Serialises the current editor state and passes it to the game scene through brickString;
        // the state assignment after LoadLevel still runs within this call.
        ToolInstance.Instance.stageStr = stageLabel.label.text;
        GetInfoDataPath();
        GameInstanse.Instance.brickString = data;
        Destroy(SoundManager.Manager.gameObject);
        Application.LoadLevel("InGameScene");
        GameInstanse.Instance.state = GAME_STATE.GAME_AGAIN;
    }

    /// <summary>
    /// Rebuilds data and path before SaveData, which needs both.
    /// </summary>
    void OnSave()
    {
        GetInfoDataPath();
        SaveData();
    }
    void OnSaveOK()
    {
        // Uses sPath and data from the preceding OnSave, so it must follow one.
        File.WriteAllText(sPath, data);
        messagePopupWindow.SetMessage(0);
    }
    void OnLoadData()
    {
        // Reset so that loaded ball lines fill indices from 0.
        spawnball = 0;
        data = LoadFile(stageLabel.value);
        // A missing file and an empty one both come back as null.
        if (data != null)
        {
            ToolInstance.Instance.stageStr = stageLabel.label.text;
            GameInstanse.Instance.brickString = data;
            // All balls are shown first; after spawn only as many stay shown as the file had ball
            // lines, and that count goes into the ball-count field.
            ballcountchange(3);
            spawn();
            ballcountchange(spawnball);
            BallCount.label.text = spawnball.ToString();
            messagePopupWindow.SetMessage(1);
        }
        else
            messagePopupWindow.SetMessage(2);
        // Applies the input fields whether or not loading succeeded.
        onChangeInput();
    }


    /// <summary>
    /// Builds the stage text: ball 0 with wall value, balls 1..saveball-1, then one line per brick.
    /// Floats are written with a point, whatever the machine's culture.
    /// </summary>
    void GetInfoDataPath()
    {
        // Starting from null works because string concatenation treats null as empty.
        data = null;

        path = stageLabel.label.text + ".bytes";

        // ball 0
        data += "1000,";
        data += GlobalFunction.getStringReplace(ballSpeedInput[0].label.text)+ ",";
        data += GlobalFunction.getStringReplace(ballAngleInput[0].label.text) + ",";
        data += ToolInstance.Instance.balls[0].transform.position.x.ToString(CultureInfo.InvariantCulture) + ",";
        data += ToolInstance.Instance.balls[0].transform.position.y.ToString(CultureInfo.InvariantCulture) + ",";
        // Only ball 0's line has a sixth field, the wall value.
        data += attachWall.currentValue.ToString();
        data += "\n";
        // Balls 1 to saveball - 1 follow, so a saveball of 1 writes only ball 0.
        for (int i = 1; i < ToolInstance.Instance.saveball; i++)
        {
            data += "1000,";
            data += GlobalFunction.getStringReplace(ballSpeedInput[i].label.text) + ",";
            data += GlobalFunction.getStringReplace(ballAngleInput[i].label.text) + ",";
            data += ToolInstance.Instance.balls[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + ",";
            data += ToolInstance.Instance.balls[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "\n";
        }

        print("length : "+ToolInstance.Instance.bricks.Count);
        for (int i = 0; i < ToolInstance.Instance.bricks.Count; i++)
        {
            // Every entry, black holes included, is read through its Brick component.
            Brick temp = ToolInstance.Instance.bricks[i].GetComponent<Brick>();
            data += temp.color + ",";
            data += temp.transform.position.x.ToString(CultureInfo.InvariantCulture) + ",";
            data += temp.transform.position.y.ToString(CultureInfo.InvariantCulture) + ",";

            // Colour 3 marks a black hole: field 3 is written as 0 and field 4 holds its holeID,
            // the layout SetBlackHole reads.
            if (temp.color == 3)
            {
                data += "0,";
                data += ToolInstance.Instance.bricks[i].GetComponent<BlackHole>().holeID + ",";
            }
            else
            {
                data += temp.transform.rotation.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + ",";
                data += temp.brickSizeType + ",";
            }
            data += temp.MoveDir + ",";
            data += temp.MoveSpeed.ToString(CultureInfo.InvariantCulture) + ",";
            data += temp.RotateDir + ",";
            data += temp.RotateSpeed.ToString(CultureInfo.InvariantCulture) + ",";
            data += temp.hp;
            data += '\n';
        }

    }
    bool SaveData()
    {
        // Returns false only when nothing has been built; otherwise true, whether the file was
        // written here or the overwrite popup was opened.
        if (data == null)
            return false;
        string folder = "Stages";
        sPath = folder + "/" + path;

        // The Stages folder is relative to the working directory and is created if it is missing.
        DirectoryInfo directoryInfo = new DirectoryInfo(folder);
        if (!directoryInfo.Exists)
            directoryInfo.Create();

        // A new file is written at once; an existing one is left untouched here, and the save
        // popup is opened instead.
        if (!File.Exists(sPath))
        {
            File.WriteAllText(sPath, data);
            messagePopupWindow.SetMessage(0);
        }
        else
        {
            savePopupWindow.gameObject.SetActive(true);
        }

        return true;
    }
    string LoadFile(string file)
    {
        // Looks in the same folder and with the same extension that SaveData uses.
        string filePath = "Stages/" + file + ".bytes";
        if (!File.Exists(filePath))
        {
            return null;
        }

        FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        StreamReader sr = new StreamReader(fs, Encoding.Default);
        string text = null;
        string line;
        // ReadLine drops each line ending, \n or \r\n, and one '\n' is added back, so the text
        // always uses '\n' and ends with it, as spawn expects.
        while ((line = sr.ReadLine()) != null)
        {
            text += line;
            text += '\n';
        }
        
        sr.Close();
        return text;
    }

}
