/// <summary>
/// One chapter's saved state: stat 0 locked, 1 open, 2 cleared (STAGE_STAT), and its stars 0..3.
/// </summary>
public class StageSaveData
{
	public int id;
	public int stat;
	public int starScore;
}
