/*
 * gift pairs a number with a flag, and GameCtrlManager saves a list of them as encrypted JSON.
 * Collection holds per-ball flags.
 */
using UnityEngine;
using LitJson;

public class gift {
	public int no;
    public bool flag;
}

public class Collection
{
    public bool isLottery;
    public int ballid;
    public bool isslowball;
}
