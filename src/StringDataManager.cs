using System.Collections.Generic;

/// <summary>
/// The game's texts, read once from Data/Tables/strings: one "table,key,text" a line, where table
/// is menu (menuStringData by index), ball (ballname by ball id), ment or level (agilityment /
/// agilitylevel by agility threshold). Text may hold commas.
/// </summary>
public class StringDataManager
{
	static StringDataManager manager;

	public Dictionary<int, string> menuStringData = new Dictionary<int, string>();
	public Dictionary<int, string> ballname = new Dictionary<int, string>();
	public Dictionary<int, string> agilityment = new Dictionary<int, string>();
	public Dictionary<int, string> agilitylevel = new Dictionary<int, string>();

	public static StringDataManager Manager {
		get {
			if (manager == null) {
				manager = new StringDataManager();
				manager.Load();
			}
			return manager;
		}
	}

	void Load()
	{
		string file = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.DATA, "strings"));
		foreach (string line in file.Split('\n')) {
			string[] item = line.Split(new char[] { ',' }, 3);
			if (item.Length < 3)
				continue;
			Dictionary<int, string> table = null;
			switch (item[0]) {
			case "menu": table = menuStringData; break;
			case "ball": table = ballname; break;
			case "ment": table = agilityment; break;
			case "level": table = agilitylevel; break;
			}
			table[int.Parse(item[1])] = item[2];
		}
	}
}
