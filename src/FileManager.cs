/*
 * Loads the game's CSV tables from Resources once and keeps them in public lists and dictionaries
 * for the rest of the game. If no instance is cached, Manager creates a host GameObject with this
 * component, and Awake then runs Init and keeps the object across scene loads. Init fills all 79
 * stageinfo slots before the loaders run, because LoadTraningData writes into them, and isInit
 * stops a second load. LoadFileToString rejoins the text with a '\n' after every line, so each
 * split ends in an empty element, which most loaders skip with Length-1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class FileManager : MonoBehaviour 
{
	private static FileManager manager = null;
	private bool isInit;

	public Dictionary<int, string> ballspeed = new Dictionary<int, string>();
	public Dictionary<int, string> ballgold = new Dictionary<int, string>();

	public List<int> stage = new List<int>();
	public List<string> ball = new List<string>();
	/// <summary>
	/// Slot i+1 holds training row i, and the loader never fills slot 0.
	/// </summary>
	public List<int>[] stageinfo = new List<int>[79];
	public List<int>[] delete = new List<int>[3]{new List<int>(),new List<int>(),new List<int>()};
	public List<int>[] add = new List<int>[3]{new List<int>(),new List<int>(),new List<int>()};
	
	
	public static FileManager Manager {
		get {
			if(manager == null)
			{
				GameObject go = new GameObject("FileManager");
				manager = go.AddComponent(typeof(FileManager))as FileManager;
			}
			return manager;
		}
	}
	
	public void Init()
	{
		if(!isInit)
		{
			for(int i = 0; i < 79; i++)
			{
				stageinfo[i] = new List<int>();
			}
			LoadballinfoData();
			LoadstageData();
			LoadaddData();
			LoaddeleteData();
			LoadTraningData();
			Loadball();
		}
		
		isInit = true;
	}
	
	void LoadballinfoData()
	{
		string _file = LoadFileToString(GetDataPath(FILE_TYPE.DATA, "ball_table"));
		
		string[] listItem = _file.Split('\n');
		
		for( int i = 1; i < listItem.Length-1; i++)
		{
			// Row 0 is skipped as a header. Row i is stored under key i, with column 6 going into
			// ballspeed and column 3 into ballgold.
			ballspeed.Add(i,listItem[i].Split(',')[6]);
			ballgold.Add(i,listItem[i].Split(',')[3]);
		}
	}
	
	
	void Loadball()
	{
		string _file = LoadFileToString(GetDataPath(FILE_TYPE.DATA, "ball"));
		
		string[] listItem = _file.Split('\n');


		
		// Unlike the other loaders, this one keeps every element, including the empty one after
		// the final newline.
		for( int i = 0; i <listItem.Length; i++)
		{
			ball.Add(listItem[i]);
		}
		
		
	}
	
	void LoadstageData()	// stage를 읽은다
	{
		
		// Index 0 is seeded with 1 before the file rows, so the first value from the file lands at
		// index 1.
		stage.Add(1);
		
		string _file = LoadFileToString(GetDataPath(FILE_TYPE.DATA, "Stage"));
		
		string[] listItem = _file.Split('\n');
		string[] fields = null;
		
		for( int i = 1; i < listItem.Length-1; i++)
		{
			
			fields= listItem[i].Split(',');
			
			// Each row adds five integers in order, and row 0 is skipped as a header.
			for( int j = 0; j < 5; j++)
			{		
				stage.Add(int.Parse(fields[j]));
			}
		}
	}
	
	void LoadaddData()
	{
		string _file = LoadFileToString(GetDataPath(FILE_TYPE.DATA, "add"));
		
		string[] listItem = _file.Split('\n');
		
		// The loop starts at row 0, so this file has no header. The three columns fill three
		// parallel lists with matching indices.
		for( int i = 0; i < listItem.Length-1; i++)
		{
			
			add[0].Add(int.Parse(listItem[i].Split(',')[0]));
			add[1].Add(int.Parse(listItem[i].Split(',')[1]));
			add[2].Add(int.Parse(listItem[i].Split(',')[2]));
		}
	}
	
	void LoaddeleteData()
	{
		string _file = LoadFileToString(GetDataPath(FILE_TYPE.DATA, "delete"));
		
		string[] listItem = _file.Split('\n');
		
		for( int i = 0; i <listItem.Length-1; i++)
		{
			
			delete[0].Add(int.Parse(listItem[i].Split(',')[0]));
			delete[1].Add(int.Parse(listItem[i].Split(',')[1]));
			delete[2].Add(int.Parse(listItem[i].Split(',')[2]));
		}
		
	}
	void LoadTraningData()
	{
		// 브릭 갯수에 브릭 속성 을 읽은다

		string _file = LoadFileToString(GetDataPath(FILE_TYPE.DATA, "Training"));
		
		string[] listItem = _file.Split('\n');
		string[] fields = null;
		
		for(int i = 0; i < listItem.Length-1; i++)
		{
			fields = listItem[i].Split(',');
			
			//브릭갯수 읽은다
			
			int count  = int.Parse(fields[0]);
			//브릭 갯수만큼 브릭 속성 읽은다
			count += 5;

			// Field 0 is the brick count, and the row holds count plus five values, field 0
			// included; e.g. a row starting with 3 copies its first 8 fields.
			for( int j = 0; j < count; j++)
			{		
				stageinfo[i+1].Add(int.Parse(fields[j]));
			}
		}
		
	}
	
	
	void OnApplicationQuit()
	{
		manager = null;
	}


	void Awake()
	{
		Init();
		
		DontDestroyOnLoad(this);
	}
	
	string LoadFile(string file)
	{
		string strPath = pathForDocumentsFile("objlist1-1.bytes");
		
		if(!File.Exists(strPath))
			return null;
		
		
		FileStream fs=new FileStream(strPath,FileMode.Open,FileAccess.Read);
		StreamReader sr=new StreamReader(fs,Encoding.Default);
		
		StringBuilder sb = new StringBuilder();
		
		
		
		string strLine=string.Empty;
		
		while((strLine = sr.ReadLine())!=null)
		{
			sb.Append(strLine);
			sb.Append("\n");
		}
		
		sr.Close();

		return sb.ToString();
	}		
	
	/// <summary>
	/// type is compared with FILE_TYPE constants, and any other value gives null.
	/// </summary>
	public string GetDataPath(int type, string value) 
	{
		switch(type)
		{
		case FILE_TYPE.MASTER:
			return "Data/" + "Stages" + "/" + value;
		case FILE_TYPE.DATA:
			return "Data/" + "Tables" + "/" + value;
		}
		return null;
	}
	
	/// <summary>
	/// Resources.Load takes the path without an extension and returns null for a missing asset, in
	/// which case this method returns null too.
	/// </summary>
	public string LoadFileToString(string fileName)
	{
		TextAsset textAsset = Resources.Load(fileName) as TextAsset;
		
		if(textAsset == null)
		{
			return null;
		}
		Stream ms = new MemoryStream(textAsset.bytes);
		
		// StreamReader에 MemoryStream을 넣어준다.
		StreamReader sr=new StreamReader(ms,Encoding.UTF8);
		
		StringBuilder sb = new StringBuilder();
		
		string strLine=string.Empty;
		
		while((strLine = sr.ReadLine())!=null)
		{
			sb.Append(strLine);
			sb.Append("\n");
		}
		
		sr.Close();

		return sb.ToString();
	}
	
	public string pathForDocumentsFile(string filename)
	{
		return Application.dataPath+"/"+"Stages"+"/"+filename;
	}

	public string FileToStringballtableAll()
	{
		return LoadFileToString(GetDataPath(FILE_TYPE.DATA, "ball_table"));
	}

	/// <summary>
	/// Builds 200 ball entries, with flag true for number 1 and false for 2 to 200, and hands them
	/// to SaveBall. It then empties the in-memory list, so SaveBall must persist the list before
	/// the Clear.
	/// </summary>
	public void FirstBall()
	{
		gift _gift = new gift();
		
		_gift.no = 1;
		_gift.flag = true;
		
		GameInstanse.Instance.ball.Add(_gift);
		
		for(int i = 2; i < 201; i++)
		{
			gift _giftagain = new gift();
			_giftagain.no = i;
			_giftagain.flag = false;
			
			GameInstanse.Instance.ball.Add(_giftagain);
		}
		
		GameCtrlManager.manager.SaveBall();
		GameInstanse.Instance.ball.Clear();
		
		
	}
	
}
