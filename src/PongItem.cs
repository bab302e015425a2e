/*
 * Handles one entry in the ball shop, drawn from its PongShopData. Start sets the ball sprite, the
 * price label and the owned state; SetSelect derives state from data.isbuy, and SetPongItem draws
 * buttons, icons and colors from state, isgold and price. A click, accepted only while select is
 * set, either equips an owned ball or buys an unowned one by store purchase, by coin purchase
 * through PongShopDataManager, or by video, depending on isgold, price and pongID. Equipping and a
 * successful coin purchase both write selectPongID in GameInstanse, save it and fire
 * EventManager.OnBallChange so other views redraw the ball.
 */
using UnityEngine;

public class PongItem : MonoBehaviour
{
    /// <summary>
    /// 1 when data.isbuy is 1, otherwise 0. SetPongItem also uses it as an index into bgbutton.
    /// </summary>
    public int state = 0;
    public PongShopData data;
    public UILabel ballnamelabel;
    public UILabel priceLabel;
    public UILabel funcLabel;
    public UILabel coinLabel;
    public UISprite pongSprite;
    public UISprite btncolor;
    public TweenPosition pongSpriteTP;
    public UILabel cashlabel;

    public Transform cointf;
    public GameObject ballbasego;
    public GameObject[] sprite;
    public GameObject[] bgbutton;
    public GameObject[] box;
    public GameObject Extra;
    public GameObject cash;
    public GameObject hide;
    public GameObject ballgo;
    public TweenScale twscale;
    public Collider itemcoll;

    /// <summary>
    /// Clicks are ignored unless this is true. Nothing in this class sets it.
    /// </summary>
    public bool select = false;

    void Awake ()
    {
        // Caches the tween and the first background button's sprite, which SetPongItem recolors.
        twscale = ballbasego.GetComponent<TweenScale> ();
        btncolor = bgbutton [0].GetComponent<UISprite> ();
    }

    void Start ()
    {
        pongSprite.spriteName = "c_" + (data.pongID - 1).ToString ();
        Setlabel ();
        invalid ();
    }

    public void SetSelect ()
    {
        pongSprite.color = Color.white;

        // Owned items get a blue name and the others grey; both paths then redraw the item.
        if (data.isbuy == 1) {
            state = 1;
            ballnamelabel.color = new Color32 (51, 131, 166, 255);
            SetPongItem ();
        } else {
            state = 0;
            ballnamelabel.color = new Color32 (208, 208, 208, 255);
            SetPongItem ();
        }
    }

    public void invalid ()
    {
        SetSelect ();
    }


    void OnClick ()
    {
        if (select) {
            // Not owned: non-gold items go through a store purchase, and gold items through a coin
            // purchase or a video.
            if (state == 0) {
                if (data.isgold == 0) {
                    // Only IDs 83 and 84 start a store purchase. If the matching PlayerPrefs key
                    // already exists, message 120 is shown instead. Other non-gold IDs do nothing.
                    if (data.pongID == 83) {
                        if (PlayerPrefs.HasKey ("IS_CASH01")) {
                            UIManager.manager.ShowSytemPopupString (StringDataManager.Manager.menuStringData [120]);
                        } else {
	                        Singleton<Plugins>.Inst.Billing.Purchase("com.raltania.superballadv.cash01");   	
                        }
                        return;
                    } else if (data.pongID == 84) {
                        if (PlayerPrefs.HasKey ("IS_CASH02")) {
                            UIManager.manager.ShowSytemPopupString (StringDataManager.Manager.menuStringData [120]);
                        } else {
	                        Singleton<Plugins>.Inst.Billing.Purchase("com.raltania.superballadv.cash02");
                        }
                        return;
                    }
                } else {

                    // The coin purchase runs when the price is above 1, or for ID 1 at any price
                    // other than 1. Price 1 asks RankServer to play a video for this ID, and a
                    // gold item priced 0 other than ID 1 does nothing here.
                    if ((data.price != 0 || data.pongID == 1) && data.price != 1) {
                        Partytrack.sendEvent ("ball20000buy");
                        int result = PongShopDataManager.Manager.buypong (data.pongID);

                        // buypong result 1 is success, 2 shows ERROR, 3 calls Onnomoney and 4
                        // shows message 37; any other result is ignored.
                        switch (result) {
                            case 1:

                                // The new ball becomes both the equipped ball and newlottery, and
                                // both are saved before the shop refresh and the OnBallChange
                                // event.
                                GameInstanse.Instance.selectPongID = data.pongID.ToString ();
                                GameInstanse.Instance.newlottery = data.pongID;
                                GameCtrlManager.Manager.SaveNewLottery ();
                                GameCtrlManager.manager.SaveSelectPongID ();

                                UIManager.manager.pongShopWindow.Pongshopupdate ();
                                UIManager.manager.pongShopWindow.OnSelect ();
                                EventManager.Manager.OnBallChange ();
                                break;
                            case 2:
                                UIManager.manager.ShowSytemPopupString ("ERROR");
                                break;
                            case 3:
                                UIManager.manager.Onnomoney ();
                                break;
                            case 4:
                                UIManager.manager.ShowSytemPopupString (StringDataManager.Manager.menuStringData [37]);
                                break;
                            default:

                                break;
                        }
                    } else if (data.price == 1) {
                        Singleton<RankServer>.Inst.videoplay(data.pongID);
                    }
                }
            } else {
                // Owned: equips, saves and notifies, then closes the shop and both lottery
                // windows. The shop is also removed from backList.
                GameInstanse.Instance.selectPongID = data.pongID.ToString ();
                GameCtrlManager.manager.SaveSelectPongID ();
                EventManager.Manager.OnBallChange ();
                UIManager.manager.pongShopWindow.gameObject.SetActive (false);
                GameInstanse.Instance.backList.Remove (UIManager.manager.pongShopWindow.gameObject);
                UIManager.manager.lotteryWindow.gameObject.SetActive (false);
                UIManager.manager.lotteryitemWindow.gameObject.SetActive (false);
            }
        }
    }



    /// <summary>
    /// Gold items: ID 1 shows Get Free. Price 0 shows a fixed coin price by ID formatted with
    /// string 147, and unlisted IDs show 0. Price 1 uses string 145, and any other price shows the
    /// number. Non-gold items use string 146.
    /// </summary>
    void Setlabel ()
    {
        if (data.isgold == 1) {
            if (data.pongID == 1) {
                priceLabel.text = "Get Free";
            } else if (data.price == 0) {
                int buyprice = 0;
                switch (data.pongID) {
                    case 2:
                        buyprice = 50;
                        break;
                    case 5:
                        buyprice = 100;
                        break;
                    case 7:
                        buyprice = 150;
                        break;
                    case 12:
                        buyprice = 200;
                        break;
                    case 23:
                        buyprice = 300;
                        break;
                    case 28:
                        buyprice = 400;
                        break;
                    case 33:
                        buyprice = 500;
                        break;
                    case 36:
                        buyprice = 600;
                        break;
                    case 39:
                        buyprice = 700;
                        break;
                    case 46:
                        buyprice = 800;
                        break;
                    case 50:
                        buyprice = 900;
                        break;
                    case 54:
                        buyprice = 1000;
                        break;
                    case 61:
                        buyprice = 3000;
                        break;
                    case 64:
                        buyprice = 5000;
                        break;
                    case 76:
                        buyprice = 10000;
                        break;
                }
                priceLabel.text = string.Format (StringDataManager.Manager.menuStringData [147], buyprice);
            } else if (data.price == 1) {
                priceLabel.text = StringDataManager.Manager.menuStringData [145];
            } else {
                priceLabel.text = data.price.ToString ();
            }
        } else {
            priceLabel.text = StringDataManager.Manager.menuStringData [146];
        }
    }

    /// <summary>
    /// Turns every icon and box off, then turns on what fits. bgbutton[0] stays on and
    /// bgbutton[state] is turned on, so an owned item shows both backgrounds.
    /// </summary>
    void SetPongItem ()
    {
        ballgo.SetActive (false);
        bgbutton [0].SetActive (true);
        bgbutton [1].SetActive (false);
        bgbutton [state].SetActive (true);
        for (int i = 0; i < sprite.Length; i++) {
            sprite [i].SetActive (false);
        }
        for (int i = 0; i < box.Length; i++) {
            box [i].SetActive (false);
        }

        // Button color index is 0 for price-0 items other than ID 1, 3 for price 1 and 1
        // otherwise; non-gold items are recolored to index 2 further down.
        if (data.price == 0 && data.pongID != 1) {
            btncolor.color = GameInstanse.Instance.colorbtn [0];
        } else if (data.price == 1) {
            btncolor.color = GameInstanse.Instance.colorbtn [3];
        } else {
            btncolor.color = GameInstanse.Instance.colorbtn [1];
        }

        Extra.SetActive (false);
        cash.SetActive (false);
        // basegold above 10 shows a bonus of 2 when it is exactly 20 and 1 otherwise, e.g. 15
        // gives 1. Values of 10 or less show no label.
        if (data.basegold > 10) {
            coinLabel.text = string.Format (StringDataManager.Manager.menuStringData [115], data.basegold == 20 ? 2 : 1);
        } else {
            coinLabel.text = string.Empty;
        }
        // Gold price 1 shows sprite[3], gold prices other than 0 or 1 show sprite[1], and gold
        // price 0 shows none. Non-gold items show the Extra and cash parts, with 20000 for ID 88
        // and 10000 for the rest.
        if (data.isgold == 1) {
            if (data.price == 0) {
            } else if (data.price == 1) {
                sprite [3].SetActive (true);
            } else {
                sprite [1].SetActive (true);
            }
        } else {
            btncolor.color = GameInstanse.Instance.colorbtn [2];
            Extra.SetActive (true);
            cash.SetActive (true);
            int p = 0;
            if (data.pongID == 88) {
                p = 20000;
            } else {
                p = 10000;
            }
            cashlabel.text = string.Format (StringDataManager.Manager.menuStringData [177], p);
        }

        // The ball itself is visible when owned or non-gold; an unowned gold item shows box[0]
        // instead.
        if (state == 1) {
            ballgo.SetActive (true);
        } else {
            if (data.isgold == 1) {
                box [0].SetActive (true);
            } else {
                ballgo.SetActive (true);
            }
        }
    }

}
