/*
 * Draws one stage tile on the stage-select screen, with stars and lock or clear state taken from
 * the saved StageSaveData for stageId. Selection takes two taps: the first tap on an open or
 * cleared stage runs resetSelect on the select window and marks this tile, and Select then
 * enlarges it and sets flag. A tap while flag is set starts the stage: after 0.4 seconds it fills
 * the shared GameInstanse run state from FileManager.stageinfo, loads the stage's brick file and
 * switches to GAME_COUNT. Unselected tiles are scaled to 0.84 and the selected one to 1.
 */
using UnityEngine;
using System.Collections;


public class NewStageItem : MonoBehaviour
{
    public GameObject[] star;
    public GameObject selecttext;
    public GameObject select;
    public GameObject noclear;
    public GameObject clear;
    public GameObject stagetextgo;
    public UISprite stage;

    public Transform stageTF;
    public Transform Text;
    public UILabel stageLabel;
    public UILabel TopLabel;
    public UILabel bottomLabel;
    public UILabel messageLabel;
    public int stageId;
    /// <summary>
    /// True only after Select ran with isselect set; the next tap then starts the stage instead of
    /// selecting it.
    /// </summary>
    public bool flag = false;
    /// <summary>
    /// Set by OnClick and cleared by resetSelect; load and Select read it to keep the selected tile
    /// enlarged.
    /// </summary>
    public bool isselect = false;

    /// <summary>
    /// Per-stage offset subtracted from stageId to choose the tile sprite. It has 79 entries, so
    /// stageId must be 0 to 78.
    /// </summary>
    int[] minus = {
0,
0,
1,
2,
3,
4,
5,
6,
6,
7,
8,
9,
10,
11,
12,
12,
13,
14,
15,
16,
17,
18,
18,
19,
20,
21,
22,
23,
24,
24,
25,
26,
27,
28,
29,
30,
30,
31,
32,
33,
34,
35,
36,
36,
37,
38,
39,
40,
41,
42,
42,
43,
44,
45,
46,
47,
48,
48,
49,
50,
51,
52,
53,
54,
54,
55,
56,
57,
58,
59,
60,
61,
62,
63,
64,
65,
66,
67,
68
};

    public void load ()
    {
        stageTF.localScale = new Vector2 (0.84f, 0.84f);
        // Example: stageId 3 reads minus[3], which is 2, giving the sprite sstage1.
        stage.spriteName = string.Format ("sstage{0}", stageId - minus [stageId]);
        StageSaveData data = Singleton<StageSaveDataManager>.Inst.GetData (stageId);
        // A missing save counts as zero stars. A starScore above 3 matches no case and leaves the
        // stars as they were.
        switch (data == null ? 0 : data.starScore) {
            case 0:
                star [0].SetActive (false);
                star [1].SetActive (false);
                star [2].SetActive (false);
                break;
            case 1:
                star [0].SetActive (true);
                star [1].SetActive (false);
                star [2].SetActive (false);
                break;
            case 2:
                star [0].SetActive (true);
                star [1].SetActive (true);
                star [2].SetActive (false);
                break;
            case 3:
                star [0].SetActive (true);
                star [1].SetActive (true);
                star [2].SetActive (true);
                break;
        }
        // No save, or a stat other than CLEAR or OPEN, shows the locked look and hides the stage
        // text. OPEN shows neither marker but keeps the text.
        if (data == null) {
            noclear.SetActive (true);
            clear.SetActive (false);
            stagetextgo.SetActive (false);
        } else {
            if (data.stat == (int)STAGE_STAT.CLEAR) {
                noclear.SetActive (false);
                clear.SetActive (true);
                stagetextgo.SetActive (true);
            } else if (data.stat == (int)STAGE_STAT.OPEN) {
                noclear.SetActive (false);
                clear.SetActive (false);
                stagetextgo.SetActive (true);
            } else {
                noclear.SetActive (true);
                clear.SetActive (false);
                stagetextgo.SetActive (false);
            }
        }
        // Reapplied last because the first line of load shrinks the tile.
        if (isselect) {
            stageTF.localScale = Vector3.one;
        }
    }

    public void resetScale ()
    {
        stageTF.localScale = new Vector2 (0.84f, 0.84f);
    }

    public void resetSelect ()
    {
        isselect = false;
        stageTF.localScale = new Vector2 (0.84f, 0.84f);
    }

    public void Select ()
    {
        if (isselect) {
            flag = true;
            select.SetActive (true);
            selecttext.SetActive (true);
            stageTF.localScale = Vector3.one;
        } else {
            flag = false;
            select.SetActive (false);
            selecttext.SetActive (false);
            stageTF.localScale = new Vector2 (0.84f, 0.84f);
        }
    }

    void Start ()
    {
        select.SetActive (false);
        selecttext.SetActive (false);
        stageTF.localScale = new Vector2 (0.84f, 0.84f);
    }

    /// <summary>
    /// Same clear and lock logic as load, but it leaves the stars and stage text untouched.
    /// </summary>
    public void Clear ()
    {
        StageSaveData data = Singleton<StageSaveDataManager>.Inst.GetData (stageId);

        if (data == null) {
            noclear.SetActive (true);
            clear.SetActive (false);
        } else {
            if (data.stat == (int)STAGE_STAT.CLEAR) {
                noclear.SetActive (false);
                clear.SetActive (true);
            } else if (data.stat == (int)STAGE_STAT.OPEN) {
                noclear.SetActive (false);
                clear.SetActive (false);
            } else {
                noclear.SetActive (true);
                clear.SetActive (false);
            }
        }
    }

    void OnClick ()
    {
        // flag is cleared before the coroutine starts, so the next tap goes to the selection
        // branch instead of starting another coroutine.
        if (flag) {
            flag = false;
            Partytrack.sendEvent ("stagemodestart" + stageId);
            StartCoroutine (waitscale ());
        } else {
            StageSaveData data = Singleton<StageSaveDataManager>.Inst.GetData (stageId);
            // Taps on locked or unsaved stages are ignored.
            if (data != null && (data.stat == (int)STAGE_STAT.CLEAR || data.stat == (int)STAGE_STAT.OPEN)) {
                // resetSelect runs on the select window's object before this tile sets isselect,
                // so that call comes first.
                UIManager.manager.selectWindow.SendMessage ("resetSelect");
                isselect = true;
                UIManager.manager.selectWindow.Select (stageId);
            }
        }
    }

    IEnumerator waitscale ()
    {
        yield return new WaitForSeconds (0.4f);
        UIManager.manager.topMenuWindow.destorybrickgo.SetActive (false);
        UIManager.manager.gameTopMenuWindow.Chapter.SetActive (true);
        // no is the zero-based index stored in laststageid. stno equals stageId and indexes
        // stageinfo, whose column 5 holds the stage number used for the brick file.
        int no = stageId - 1;
        UIManager.manager.gameTopMenuWindow.setChapter ((no + 1).ToString ());
        UIManager.manager.gameTopMenuWindow.setMaster (string.Empty);
        UIManager.manager.gameTopMenuWindow.SetStageScore (0);
        UIManager.manager.gameTopMenuWindow.best.SetActive (false);
        GameInstanse.Instance.laststageid = no;
        int stno = no + 1;
        int stagenumber = FileManager.Manager.stageinfo [stno] [5];
        GameInstanse.Instance.stageNumber = stagenumber;
        // stagemodecount is one more than the sum of column 0 over all earlier stages; for stageId
        // 3 it is stageinfo[1][0] + stageinfo[2][0] + 1.
        int count = 0;
        for (int i = 1; i < stno; i++) {
            count += FileManager.Manager.stageinfo [i] [0];
        }
        GameInstanse.Instance.stagemodecount = count + 1;
        // Per-run counters and scores are reset before the state change below starts the
        // countdown.
        GameInstanse.Instance.clearcount = 0;
        GameInstanse.Instance.stagemodeclearcount = 1;
        GameInstanse.Instance.destoryblockcount = 0;
        GameInstanse.Instance.Score = 0;
        GameInstanse.Instance.resultScore = 0;
        
        EventManager.Manager.Refresh ();
        UIManager.manager.Setprogress ();
        
        // Brick data is read from the MASTER-type path named by the stage number taken from
        // stageinfo.
        GameInstanse.Instance.brickString = FileManager.Manager.LoadFileToString (FileManager.Manager.GetDataPath (FILE_TYPE.MASTER, stagenumber.ToString ()));
        UIManager.manager.selectWindow.changeClipping (false);
        StageSaveData saveDatastage = Singleton<StageSaveDataManager>.Inst.GetData (no+1);
        GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
        // After one second, this tile restores the select window's scale.
        Invoke ("dlay", 1f);
    }

    public void dlay ()
    {
        UIManager.manager.selectWindow.resetScale ();
    }
}
