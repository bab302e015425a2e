/*
 * Holds one ranking row, with rank, nickname and best score all kept as strings.
 */
using UnityEngine;


public class UserRank
{
	public string Ranking;
	public string Nickname;
	public string MaxScore;
}
