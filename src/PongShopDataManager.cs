/*
 * Reads the ball_table CSV from the system data path to build the shop list and to price
 * purchases, and records owned balls in GameInstanse. getFile rebuilds shopData, hides upgrade
 * balls until they are owned, and sorts by the table's sort column. buypong spends gold on a ball
 * and returns a status code. pay grants a ball without spending gold and can also select it. Both
 * purchase paths mark the ball owned, save it, raise the lottery count, report count achievements
 * through RankServer, and refresh events.
 */
using UnityEngine;
using System.Collections.Generic;

public class PongShopDataManager : MonoBehaviour
{
    public List<PongShopData> shopData = new List<PongShopData>();
    private static PongShopDataManager manager = null;
    /// <summary>
    /// Lazy accessor that reuses an instance found in the scene, or else creates a new GameObject
    /// with this component. Awake then keeps it alive across scene loads.
    /// </summary>
    public static PongShopDataManager Manager
    {
        get
        {
            if (manager == null)
            {
                manager = FindObjectOfType(typeof(PongShopDataManager)) as PongShopDataManager;
                if (manager == null)
                {
                    GameObject container = new GameObject("PongShopDataManager");
                    manager = container.AddComponent(typeof(PongShopDataManager)) as PongShopDataManager;
                }
            }
            return PongShopDataManager.manager;
        }
    }

    /// <summary>
    /// Returns 4 if the ball is already owned, 1 after a successful purchase and 3 when gold is
    /// short. For example, a price of 300 with 250 gold returns 3 and changes nothing.
    /// </summary>
    public int buypong(int id)
    {
        // List.Find returns null for an id that is not in the ball list, so the id must exist in
        // GameInstanse.Instance.ball before flag is read.
        if(GameInstanse.Instance.ball.Find(x => x.no == id).flag)
            return 4;

        string instring = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath((int)DATATYPE.DT_SYSTEM, "ball_table"));
        //여기서 줄단위로 짜른다. 
        string[] bt = instring.Split('\n');
        string[] fields = null;
        string[] ballRow = null;
        // Starts at 1, skipping the first line, and stops before the last split element, which is
        // empty when the file ends with a newline. Column 0 holds the ball id as text.
        for (int i = 1; i < bt.Length - 1; i++)
        {
            fields = bt[i].Split(',');
            if (fields[0] == id.ToString())
            {
                ballRow = bt[i].Split(',');
                break;
            }
        }

        // Column 2 holds the price. The id must have a row in the table, because ballRow is set
        // only on a match.
        if (GameInstanse.Instance.currentGold >= int.Parse(ballRow[2]))
        {
            GameInstanse.Instance.ball.Find(x => x.no == id).flag = true;
            GameCtrlManager.manager.SaveBall();
            GameInstanse.Instance.balllotterycount++;
            GameCtrlManager.manager.Saveballlotterycount();
            Singleton<RankServer>.Inst.Lotteryps();
            // Ownership and the lottery count are saved before gold is taken; the new gold total
            // is saved just after.
            GameInstanse.Instance.currentGold -= int.Parse(ballRow[2]);
            GameCtrlManager.manager.SaveGold();

            EventManager.Manager.Refresh();

            return 1;
        }
        else
        {
            return 3;
        }
    }

    public void getFile()
    {
        shopData.Clear();


        string instring = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath((int)DATATYPE.DT_SYSTEM, "ball_table"));
        //여기서 줄단위로 짜른다. 
        string[] bt = instring.Split('\n');

        string[] rdataStr = null;
        // Excluding the last split element keeps a trailing newline from producing an empty row,
        // which int.Parse would reject.
        int maxlen = bt.Length - 1;
        for (int i = 1; i < maxlen; i++)
        {
            rdataStr = bt[i].Split(',');
            int pongid = int.Parse(rdataStr[0]);

            PongShopData spongData = new PongShopData();
            spongData.pongID = pongid;
            spongData.pongimg = rdataStr[1];
            spongData.price = int.Parse(rdataStr[2]);
            spongData.basegold = int.Parse(rdataStr[3]);
            spongData.gold = int.Parse(rdataStr[4]);
            spongData.again = int.Parse(rdataStr[5]);
            spongData.speed = float.Parse(rdataStr[6]);
            spongData.isdraw = int.Parse(rdataStr[7]);
            // Columns 8 to 10 are not read; skillinfo comes from column 11.
            spongData.skillinfo = rdataStr[11];
            spongData.isgold = int.Parse(rdataStr[12]);
            spongData.sort = int.Parse(rdataStr[13]);
            if (GameInstanse.Instance.ball.Find(x => x.no == int.Parse(rdataStr[0])).flag)
                spongData.isbuy = 1;
            else
                spongData.isbuy = 0;

            // Gold and super balls are always listed. The five upgrade balls are listed only once
            // owned. Any other id is listed whether owned or not.
            switch (pongid)
            {
                case (int)SPECIAL_BALL_ID.SPB_GOLD:
                case (int)SPECIAL_BALL_ID.SPB_SUPER:
                    shopData.Add(spongData);
                    break;
                case (int)SPECIAL_BALL_ID.SPB_UPGRADE_BASIC:
                case (int)SPECIAL_BALL_ID.SPB_UPGRADE_BRICK_GUARD:
                case (int)SPECIAL_BALL_ID.SPB_UPGRADE_STABLE:
                case (int)SPECIAL_BALL_ID.SPB_UPGRADE_DESTROYER:
                case (int)SPECIAL_BALL_ID.SPB_UPGRADE_HYPER:
                    if (GameInstanse.Instance.ball.Find(x => x.no == pongid).flag)
                        shopData.Add(spongData);
                    break;
                default:
                    shopData.Add(spongData);
                    break;
            }
        }
        
        // Sorts ascending by the sort column. List.Sort is not stable, so rows with equal sort
        // values can come out in any order.
        shopData.Sort((PongShopData left, PongShopData right)=>
        {
                return left.sort - right.sort;
        });


    }

    /// <summary>
    /// string.CompareTo compares by the current culture and returns a negative, zero or positive
    /// result.
    /// </summary>
    public int compare(string x, string y)
    {
        return x.CompareTo(y);
    }

    /// <summary>
    /// Grants ownership with no gold check or deduction. With select set to true, it also makes the
    /// ball the chosen and newest one, and saves both, before refreshing the shop window.
    /// </summary>
    public void pay(int id, bool select)
    {
        GameInstanse.Instance.ball.Find(x => x.no == id).flag = true;
        GameCtrlManager.manager.SaveBall();
        GameInstanse.Instance.balllotterycount++;
        GameCtrlManager.manager.Saveballlotterycount();
        Singleton<RankServer>.Inst.Lotteryps();

        EventManager.Manager.Refresh();

        if (select)
        {
            GameInstanse.Instance.selectPongID = id.ToString();
            GameInstanse.Instance.newlottery = id;
            GameCtrlManager.Manager.SaveNewLottery();
            GameCtrlManager.manager.SaveSelectPongID();
        }
        UIManager.manager.pongShopWindow.Pongshopupdate();
        UIManager.manager.pongShopWindow.OnSelect();
        EventManager.Manager.OnBallChange();
    }

    /// <summary>
    /// Clears the static reference on quit so the accessor does not return a destroyed component
    /// afterwards.
    /// </summary>
    void OnApplicationQuit()
    {
        manager = null;
    }

    /// <summary>
    /// Keeps the manager across scene loads so shopData and the static reference persist.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
    }


}
