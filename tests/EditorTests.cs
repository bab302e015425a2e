using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The stage editor (GameToolScene) as a player uses it: tools from the palette, the mouse over the
/// board (layer 8), keys held during right clicks, the input fields, save / load in Stages/ and the
/// play test. Each test works in its own temporary folder, where Stages/ is made.
/// </summary>
public class EditorTests : GameTest, IDisposable
{
	readonly string home = Directory.GetCurrentDirectory();
	readonly string dir = Directory.CreateTempSubdirectory("editor").FullName;

	void Editor()
	{
		StartInGame();
		Do("tap ToolButton");
		Assert.Equal("GameToolScene", Application.loadedLevelName);
		Assert.Equal(MODE_STATE.TOOL_MODE, G.mode);
		// Resources stay where they were found; Stages/ goes to the temporary folder.
		Environment.SetEnvironmentVariable("UNITY_RESOURCES", Path.Combine(Application.dataPath, "Resources"));
		Directory.SetCurrentDirectory(dir);
	}

	void IDisposable.Dispose()
	{
		Directory.SetCurrentDirectory(home);
		Directory.Delete(dir, true);
		Dispose();
	}

	static ToolInstance T => ToolInstance.Instance;
	static List<GameObject> Placed => T.bricks;
	static Brick B(int i) => Placed[i].GetComponent<Brick>();
	static float Angle(int i) => (float)Math.Round(Placed[i].transform.rotation.eulerAngles.z, 3);
	static string Field(string name) => Host.Find(name).GetComponent<UIInput>().value;
	static string Message => Host.Find("messageLabel").GetComponent<UILabel>().text;
	static string Stage(string name) => File.ReadAllText("Stages/" + name + ".bytes");
	static Vector3 Pos(GameObject g) => g.transform.position;
	static string Round(Vector3 v) => $"{Math.Round(v.x, 3)} {Math.Round(v.y, 3)}";

	// The stage text as numbers (a brick's angle comes back from its rotation, to float precision).
	static void SameStage(string expected, string actual)
	{
		Func<string, double[][]> nums = t => t.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(',').Select(f => Math.Round(double.Parse(f), 3)).ToArray()).ToArray();
		Assert.Equal(nums(expected), nums(actual));
	}

	void Place(string tool, float x, float y) => Do("tap " + tool, $"mouse {x} {y} click", $"mouse {x} {y} click 1");
	void RightClick(string key, float x, float y) => Do($"key {key} down", $"mouse {x} {y} click 1", $"key {key} up");

	[Fact]
	public void PlacesABrickAndAHolePlayTestsTheStageAndComesBackToIt()
	{
		Editor();
		Place("Tool0", 0, 3);
		Place("Tool1-1", 2, 3);
		Place("Tool3-2", -2, 0);
		Do("tap PlayButton");
		Assert.Equal("InGameScene", Application.loadedLevelName);
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(2, G.brickList.Count);
		Assert.Equal(2, G.blackHoleList.Single().GetComponent<BlackHole>().holeID);
		// The ball is colour 0 until touched: brick 0, then brick 1 while touching.
		Do("hit ball 0", "touch down 0 0", "hit ball 1", "touch up");
		Assert.Equal("GameClear", Host.Find("SystemPopup").GetComponentInChildren<UILabel>().text);
		Assert.True(Active("SystemPopup"));
		Do("tap CloseButton");
		Assert.Equal("GameToolScene", Application.loadedLevelName);
		Assert.Equal(new[] { 0, 1, 3 }, Placed.Select(b => b.GetComponent<Brick>().color));
		Assert.Equal(new Vector3(2, 3, 0), Pos(Placed[1]));
		Assert.Equal(1, B(1).brickSizeType);
		Assert.Equal(2, Placed[2].GetComponent<BlackHole>().holeID);
	}

	[Fact]
	public void AWrongColourInThePlayTestShowsGameOver()
	{
		Editor();
		Place("Tool1", 0, 3);
		Do("tap PlayButton", "hit ball 0");
		Assert.Equal("GameOver", Host.Find("SystemPopup").GetComponentInChildren<UILabel>().text);
		Do("tap CloseButton");
		Assert.Equal(1, B(0).color);
	}

	[Theory]
	[InlineData("Tool0", "", 0, 0)]
	[InlineData("Tool2-2", "", 2, 2)]
	[InlineData("Tool9-1", "", 9, 1)]
	[InlineData("Tool1", "1", 5, 0)]     // brick type 1: the colour's variant, 4 up
	[InlineData("Tool7", "1", 7, 0)]     // 7, 8 and 9 have none
	[InlineData("Tool9", "1", 9, 0)]
	[InlineData("Tool3-1", "", 3, 1)]    // a black hole and its id
	public void AToolPlacesWhereThePreviewIs(string tool, string type, int colour, int sizeOrId)
	{
		Editor();
		Do("type BrickType " + type, "tap BrickApplyButton", "tap " + tool, "mouse 1 2");
		GameObject preview = Host.Find("TargetObject").GetComponent<TargetObject>().SelectTarget;
		Assert.True(preview.activeInHierarchy);
		Assert.Equal(new Vector3(1, 2, 0), Pos(preview));
		// Off the board the preview hides and a release places nothing.
		Do("mouse 10 10 click");
		Assert.False(preview.activeInHierarchy);
		Assert.Empty(Placed);
		Do("mouse 1 2 click");
		Brick placed = B(0);
		Assert.Equal(new Vector3(1, 2, 0), Pos(Placed[0]));
		Assert.Equal(colour, placed.color);
		if (colour != 3) Assert.Equal(colour, preview.GetComponent<Brick>().color);
		Assert.Equal(sizeOrId, colour == 3 ? Placed[0].GetComponent<BlackHole>().holeID : placed.brickSizeType);
	}

	[Theory]
	[InlineData("Q", 35)]
	[InlineData("W", 25)]
	[InlineData("A", 120)]
	[InlineData("S", 300)]
	[InlineData("D", 75)]
	[InlineData("F", 345)]
	public void KeysTurnARightClickedBrick(string key, float angle)
	{
		Editor();
		Do("type Angle 30", "tap BrickApplyButton");
		Place("Tool0", 0, 2);
		RightClick(key, 0, 2);
		Assert.Equal(angle, Angle(0), 2);
	}

	[Fact]
	public void RightClicksEditDeleteAndCopyBricks()
	{
		Editor();
		Do("tap Tool9");
		Do("mouse 0 2 click");
		// The first right release only drops the tool.
		Do("mouse 0 2 click 1");
		Assert.Equal(-1, T.targetNumber);
		Assert.Single(Placed);
		// Shift: the next colour, 9 back to 0.
		RightClick("LeftShift", 0, 2);
		Assert.Equal(0, B(0).color);
		// Ctrl: the settings applied.
		Do("type Hp 4", "type MoveDir 1", "type MoveSpeed 0.5", "type RotateDir 2", "type RotateSpeed 10", "type Angle 45", "tap BrickApplyButton");
		RightClick("LeftControl", 0, 2);
		Assert.Equal((4, 1, 0.5f, 2, 10f), (B(0).hp, B(0).MoveDir, B(0).MoveSpeed, B(0).RotateDir, B(0).RotateSpeed));
		Assert.Equal(45, Angle(0), 2);
		Assert.Equal("블럭의 속성이 변경되었습니다.", Message);
		// E: a copy moved by the copy offset, with the source's colour and the settings.
		Do("type CopyX 1.5", "type CopyY -1", "tap ApplyButton", "type Hp 2", "type Angle 0", "tap BrickApplyButton");
		RightClick("E", 0, 2);
		Assert.Equal(2, Placed.Count);
		Assert.Equal(new Vector3(1.5f, 1, 0), Pos(Placed[1]));
		Assert.Equal((0, 2, 0f), (B(1).color, B(1).hp, Angle(1)));
		// No key: the brick goes; a black hole goes the same way.
		Do("mouse 1.5 1 click 1");
		Assert.Single(Placed);
		Place("Tool3", -2, 0);
		Do("mouse -2 0 click 1");
		Assert.Single(Placed);
		Assert.Equal(0, B(0).color);
	}

	[Fact]
	public void DraggedBricksAndBallsMoveAndTheBallFieldsFollow()
	{
		Editor();
		Place("Tool0", 1, 2);
		Do("mouse 1 2 down", "mouse 2 3", "mouse 2 3 up");
		Assert.Equal(new Vector3(2, 3, 0), Pos(Placed[0]));
		Do("type BallCount 3", "type BallX2 2", "type BallY2 -4", "tap ApplyButton");
		Do("mouse 0 -3 down", "mouse 1 -2", "mouse 1 -2 up");
		Do("mouse 0 0 down", "mouse -1 -4", "mouse -1 -4 up");
		Assert.Equal(new Vector3(1, -2, 0), Pos(T.balls[0]));
		Assert.Equal(("1", "-2"), (Field("BallX0"), Field("BallY0")));
		Assert.Equal(("-1", "-4"), (Field("BallX1"), Field("BallY1")));
		// With a tool chosen a press places instead of picking.
		Do("tap Tool1", "mouse 2 3 down", "mouse 0 4", "mouse 0 4 up");
		Assert.Equal(new Vector3(2, 3, 0), Pos(Placed[0]));
		Assert.Equal(2, Placed.Count);
	}

	[Theory]
	[InlineData(0, 1, 0)]
	[InlineData(1, 0, 270)]
	[InlineData(-1, 0, 90)]
	[InlineData(1, -1, 225)]
	public void ARightDragFromABallSetsItsAngle(float dx, float dy, float angle)
	{
		Editor();
		Do("mouse 0 -3 down 1", $"mouse {dx} {-3 + dy}", $"mouse {dx} {-3 + dy} up 1");
		Assert.Equal(angle, T.ballangle[0], 2);
		Assert.Equal(angle, float.Parse(Field("BallAngle0")), 2);
	}

	[Theory]
	[InlineData("3", 3, 3)]
	[InlineData("2", 2, 2)]
	[InlineData("0", 1, 1)]    // only 1..3
	[InlineData("4", 1, 1)]
	[InlineData("", 1, 1)]     // nothing to read: the field is skipped
	[InlineData("ab", 1, 1)]
	public void TheBallCountFieldShowsOneToThreeBalls(string typed, int shown, int saved)
	{
		Editor();
		Do("type BallCount " + typed, "tap ApplyButton");
		Assert.Equal(shown, T.balls.Count(b => b.activeSelf));
		Assert.Equal(saved, T.saveball);
	}

	[Fact]
	public void TheInputFieldsMoveAndTurnTheBallsAndSkipEmptyOnes()
	{
		Editor();
		Do("type BallCount 2", "type BallX1 -2", "type BallY1 -4", "type BallAngle1 45", "type RaySelect 2",
			"type BallX0 1", "type BallY0 -2", "type BallAngle0 20", "tap ApplyButton");
		Assert.Equal((new Vector3(1, -2, 0), new Vector3(-2, -4, 0)), (Pos(T.balls[0]), Pos(T.balls[1])));
		Assert.Equal((20f, 45f), (T.ballangle[0], T.ballangle[1]));
		Assert.Equal(2, T.ballrayselect);
		// A position needs both fields, an angle a number; the others stay.
		Do("type BallX0 3", "type BallY0 ", "type BallAngle0 x", "type RaySelect 5", "tap ApplyButton");
		Assert.Equal(new Vector3(1, -2, 0), Pos(T.balls[0]));
		Assert.Equal(20, T.ballangle[0]);
		Assert.Equal(2, T.ballrayselect);
	}

	[Fact]
	public void TheTraceBouncesOffBricksOnceAndOffWallsAndIsCleared()
	{
		Editor();
		Place("Tool0", 0, 3);
		Do("tap Trace");
		LineRenderer line = Host.Find("LineRenderer").GetComponent<LineRenderer>();
		// Up to the brick, down to the bottom wall, and no second bounce off the brick.
		string[] path = { "0 -3", "0 2.85", "0 -5.9" };
		Assert.Equal(path, line.positions.Take(line.positionCount).Select(Round));
		Assert.True(B(0).isray);
		// No brick preview follows the mouse while tracing; a second trace before clearing meets
		// only the marked brick, so it ends at the ball.
		Do("mouse 1 1");
		Assert.DoesNotContain(Host.Find("TargetObject").GetComponent<TargetObject>().targetList, t => t.activeSelf);
		Do("tap Trace");
		Assert.Equal(new[] { "0 -3", "0 -3" }, line.positions.Take(line.positionCount).Select(Round));
		Do("tap ClearTrace");
		Assert.Equal(0, line.positionCount);
		Assert.False(B(0).isray);
		Do("tap Trace");
		Assert.Equal(path, line.positions.Take(line.positionCount).Select(Round));
		// Between the side walls it bounces until the 20 passes are used: 21 points.
		Do("tap ClearTrace", "mouse 0 -3 click 1", "mouse 0 -3 down 1", "mouse -1 -3", "mouse -1 -3 up 1", "tap Trace");
		Assert.Equal(21, line.positionCount);
		Assert.Equal(("-3.9 -3", "3.9 -3"), (Round(line.positions[1]), Round(line.positions[2])));
	}

	[Fact]
	public void SavingANewFileWritesItAnExistingOneAsksFirst()
	{
		Editor();
		Place("Tool0", 0, 3);
		Do("type StageName mine", "tap SaveButton");
		Assert.Equal("1000,250,0,0,-3,0\n0,0,3,0,0,0,0,0,0,0\n", Stage("mine"));
		Assert.Equal("저장을 완료 하였습니다", Message);
		Place("Tool1", 2, 2);
		Do("tap SaveButton");
		Assert.True(Active("SavePopupWindow"));
		Do("tap NoButton");
		Assert.False(Active("SavePopupWindow"));
		Assert.Equal("1000,250,0,0,-3,0\n0,0,3,0,0,0,0,0,0,0\n", Stage("mine"));
		Do("tap SaveButton", "tap OkButton");
		Assert.False(Active("SavePopupWindow"));
		Assert.EndsWith("\n1,2,2,0,0,0,0,0,0,0\n", Stage("mine"));
	}

	[Fact]
	public void LoadRebuildsTheStageClearEmptiesTheBoardAMissingFileSaysSo()
	{
		Editor();
		Directory.CreateDirectory("Stages");
		File.WriteAllText("Stages/two.bytes", "1000,250,0,0,-3,0\r\n1000,300,90,2,-4\r\n1,1,1,0,2,0,0,0,0,0\r\n10,0,2,0,0,0,0,0,0,0\r\n");
		Do("type StageName two", "tap LoadButton");
		Assert.Equal("불러오기를 완료 하였습니다.", Message);
		Assert.Equal(2, T.balls.Count(b => b.activeSelf));
		Assert.Equal(new Vector3(2, -4, 0), Pos(T.balls[1]));
		Assert.Equal(("300", "90"), (Field("BallSpeed1"), Field("BallAngle1")));
		Assert.Equal((1, 2), (B(0).color, B(0).brickSizeType));
		// Colour 10, the sixth tool's variant, comes back as the others do.
		Assert.Equal(10, B(1).color);
		Do("tap ClearButton");
		Assert.Empty(Placed);
		Assert.Equal("블럭이 전부삭제 되었습니다.", Message);
		Do("type StageName none", "tap LoadButton");
		Assert.Equal("불러올 파일이 없습니다.", Message);
		Assert.Empty(Placed);
	}

	// On a machine whose decimal separator is a comma the stage text still has points.
	[Fact]
	public void ACommaCultureWritesAndReadsTheStageWithPoints()
	{
		Editor();
		Place("Tool0", 0.5f, 2.5f);
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Do("mouse 0 -3 down 1", "mouse 1 -1", "mouse 1 -1 up 1", "type StageName comma", "tap SaveButton", "tap PlayButton");
			Assert.Equal(new Vector3(0.5f, 2.5f, 0), Pos(G.brickList[0]));
			Do("hit ball 0", "tap CloseButton");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		SameStage("1000,250," + T.ballangle[0].ToString(CultureInfo.InvariantCulture) + ",0,-3,0\n0,0.5,2.5,0,0,0,0,0,0,0\n", Stage("comma"));
		Assert.Equal(new Vector3(0.5f, 2.5f, 0), Pos(Placed[0]));
	}

	// Every field read back is written again: three ball lines with the wall value on the first,
	// a brick with all its settings, and a black hole whose id sits in the size field.
	[Fact]
	public void AStageIsWrittenBackFieldForField()
	{
		Editor();
		string text = "1000,250,15,0,-3,2\n1000,300,45,-2,-4\n1000,350,315,2,-4\n"
			+ "1,0,3,30,2,1,0.5,2,10,3\n0,-2,1.5,90,1,0,0,0,0,0\n3,2,0,0,4,0,0,0,0,0\n";
		Directory.CreateDirectory("Stages");
		File.WriteAllText("Stages/round.bytes", text);
		Do("type StageName round", "tap LoadButton");
		Assert.Equal(4, Placed[2].GetComponent<BlackHole>().holeID);
		Assert.True(Host.Find("walls2").activeSelf);
		Do("type StageName again", "tap SaveButton");
		SameStage(text, Stage("again"));
		// The play test gets the same text and the editor rebuilds it on return.
		Do("tap PlayButton");
		SameStage(text, G.brickString);
		Assert.Equal(3, G.ballList.Count);
		Do("touch down 0 0", "hit ball 1", "touch up");
		Assert.True(Active("SystemPopup"));
		Do("tap CloseButton", "type StageName third", "tap SaveButton");
		SameStage(text, Stage("third"));
	}
}
