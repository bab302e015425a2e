/*
 * Holds the rank, name and score labels plus the images and sprite for one ranking row.
 */
using UnityEngine;

public class RankItem : MonoBehaviour {
	public UILabel rank;
	public UILabel name;
	public UILabel score;
	public GameObject[] Rankimage;
	public UISprite oddnumber;
}
