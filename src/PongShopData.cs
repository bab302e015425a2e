/*
 * Plain data record for one shop item, with id, image name, speed, price and gold fields, plus int
 * and string flags.
 */
using UnityEngine;
using LitJson;

public class PongShopData {
	public int pongID;
	public string pongimg;
	public float speed;
	public int price;
	public int basegold;
	public int gold;
	public int again;
	public int isbuy;
	public int islottery;
	public int isdraw;
	public string isnew;
	public string skillinfo;
	public int isgold;
	public int sort;
}
