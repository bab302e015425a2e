/*
 * Drives the game one typed line at a time. Do splits a line into words and hands them to an
 * action method, which either sets input state on Host or calls a handler directly. It then runs
 * frames through Frame, which advances Host by Step and prints any exception instead of letting it
 * escape. After most commands, Status prints a one-line summary, but only when that line differs
 * from the one printed before. Show prints a fuller dump of windows, labels, buttons, balls and
 * bricks. Find turns the object words into game objects. Start registers the scenes and loads the
 * first one, and Program calls it before passing lines to Do.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A player at the screen: each typed line is one action (a tap, a key, a touch, a ball meeting a
/// brick...), followed by a frame at the fixed step. What the game shows is printed; the game's own
/// code decides everything else.
/// </summary>
public class Player
{
	/// <summary>
	/// Printed by the help command; the words in the left column are the ones the switch in Do
	/// matches.
	/// </summary>
	public const string Help =
@"tap <object>                  tap a button (its OnClick: NGUI onClick delegates and handlers)
call <object> <method> [arg]  run a handler or public method of the object by name
back                          the back key (Escape) for a frame
key <KeyCode> [down|up]       hold / release a key (no state: press it for a frame)
mouse <x> <y> [down|up|click] [button]   move the mouse (and press / release / click a button)
touch down|up                 touch the screen / let go
hit <ball> <brick>            a ball meets a brick (ball: 'ball' = the stage's first ball, or a name;
                              brick: index in the stage's brick list, or a name)
drag <object> <dx> <dy>       drag a scroll view
type <input> <text>           type into an input field
pause / resume                leave the app / come back
wait <seconds>                let time run
scene <name>                  load a scene
show                          what is on screen
quit                          quit the app
<object> is a name (name#n: the n-th of that name) or the text of a label on it.";

	/// <summary>
	/// Every message starts with two spaces, so output can be told apart from the input lines that
	/// Program echoes with "&gt; ".
	/// </summary>
	public readonly TextWriter Out;
	/// <summary>
	/// Seconds per frame passed to Host.Frame. Run divides by it, so it must stay positive; at
	/// 0.02, one second is 50 frames.
	/// </summary>
	public float Step = 0.02f;
	/// <summary>
	/// Null at first, so the first Status call always prints.
	/// </summary>
	string lastStatus;

	public Player(TextWriter output)
	{
		Out = output;
	}

	// An app start: from the start scene until the scene after it has run its first frames. The
	// coupon and cross-promotion servers' hosts point at the stand-ins on this machine.
	public void Start()
	{
		// Set only when the variable is missing, so a value already in the environment takes
		// precedence.
		if (Environment.GetEnvironmentVariable("UNITY_LOCAL_HOSTS") == null)
			Environment.SetEnvironmentVariable("UNITY_LOCAL_HOSTS", "coupon-server.example,crossshock.com");
		// Scenes.Register clears and registers the scene builders that LoadScene looks up by name,
		// so it runs before the Login load.
		StubServers.Start();
		Host.Reset();
		Scenes.Register();
		Host.LoadScene("Login");
		// Runs frames while the Login scene stays loaded, up to 1000 frames (20 seconds at the
		// default Step); if Login never moves on, the loop just ends at the cap.
		for (int i = 0; i < 1000 && Application.loadedLevelName == "Login"; i++) Frame();
		// Five more frames let the next scene run its first-frame work before the status line is
		// printed.
		for (int i = 0; i < 5; i++) Frame();
		Status();
	}

	/// <summary>
	/// An exception from game code during the frame is printed and swallowed, so one failing frame
	/// does not end a script.
	/// </summary>
	public void Frame()
	{
		try { Host.Frame(Step); }
		catch (Exception e) { Error(e); }
	}

	public void Run(float seconds)
	{
		// Rounds up to whole frames. Without the 1e-4, a float quotient a hair above a whole
		// number (0.1 / 0.02 landing just over 5) would round up to an extra frame. Zero or
		// negative seconds give no frames.
		int n = (int)Math.Ceiling(seconds / Step - 1e-4);
		for (int i = 0; i < n; i++) Frame();
	}

	void Error(Exception e)
	{
		// The first non-empty stack trace line is the innermost frame, where the throw happened;
		// an exception with no trace prints nothing there.
		string where = e.StackTrace?.Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0) ?? "";
		Out.WriteLine("  error: " + e.GetType().Name + ": " + e.Message + " " + where);
	}

	/// <summary>Runs one typed line; false once the player quits.</summary>
	public bool Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without a frame or a status line.
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		if (w[0] == "quit")
		{
			// The session ends even if Host.Quit throws; false tells the caller to stop reading
			// lines.
			try { Host.Quit(); }
			catch (Exception e) { Error(e); }
			Out.WriteLine("  quit");
			return false;
		}
		// Everything after the first word, with its inner spacing kept, so tap can take a label
		// text that contains spaces. The other commands read the split words.
		string rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
		try
		{
			// help, show and unknown words return before Status; every other command falls through
			// to it. A missing word throws an index error, which is caught below and printed.
			switch (w[0].ToLowerInvariant())
			{
				case "help": Out.WriteLine(Help); return true;
				case "show": Show(); return true;
				case "tap": Tap(rest); break;
				case "call": Call(w); break;
				// Escape is held for exactly one frame and then released, with no frame after the
				// release.
				case "back": Host.SetKey(KeyCode.Escape, true); Frame(); Host.SetKey(KeyCode.Escape, false); break;
				case "key": Key(w); break;
				case "mouse": Mouse(w); break;
				case "touch": Touch(w); break;
				case "hit": Hit(w); break;
				case "drag": Drag(w); break;
				case "type": Type(w, line); break;
				// pause runs no frame; resume runs one so the game sees it is back.
				case "pause": Host.Pause(true); break;
				case "resume": Host.Pause(false); Frame(); break;
				case "wait": Run(Num(w, 1)); break;
				case "scene": Host.LoadScene(w[1]); Frame(); break;
				default: Out.WriteLine("  unknown command (help lists them)"); return true;
			}
		}
		catch (Exception e) { Error(e); }
		// Runs even when the action threw, so any change the action made before failing is still
		// reported.
		Status();
		// Checked after every command, so a quit the app requests itself also ends the session.
		if (!Host.QuitRequested) return true;
		// The app asked to quit (Application.Quit): its behaviours hear OnApplicationQuit.
		try { Host.Quit(); }
		catch (Exception e) { Error(e); }
		Out.WriteLine("  the app quit");
		return false;
	}

	// ---------------------------------------------------------------- actions

	void Tap(string spec)
	{
		// With clickable set, a label-text match resolves to the nearest ancestor that has an
		// OnClick method.
		GameObject go = Find(spec, true);
		if (go == null) return;
		if (!go.activeInHierarchy) { Out.WriteLine("  " + go.name + " is not on screen"); return; }
		UIButton button = go.GetComponent<UIButton>();
		// A disabled UIButton refuses the tap, the same as an inactive object above.
		if (button != null && !button.isEnabled) { Out.WriteLine("  " + go.name + " is disabled"); return; }
		// Calls OnClick on each behaviour of the object that has one. With DontRequireReceiver, an
		// object that has none silently does nothing, and a frame still runs.
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Frame();
	}

	void Call(string[] w)
	{
		GameObject go = Find(w[1], false);
		if (go == null) return;
		string method = w[2];
		// Every word after the method name is joined into one string argument.
		object arg = w.Length > 3 ? string.Join(" ", w.Skip(3)) : null;
		// Looks only at behaviours on the object itself, inactive ones included, through public
		// and non-public instance methods. It takes the first method with the right parameter
		// count: 0 without an argument, 1 with one.
		MethodInfo m = go.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.gameObject == go)
			.SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
		if (m == null) { Out.WriteLine("  " + go.name + " has no " + method + (arg == null ? "()" : "(arg)")); return; }
		if (arg != null)
		{
			Type pt = m.GetParameters()[0].ParameterType;
			// An enum is parsed by name, ignoring case. Any other type goes through Convert with
			// the invariant culture, so "1.5" becomes 1.5 for a float parameter.
			arg = pt.IsEnum ? Enum.Parse(pt, (string)arg, true) : Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture);
		}
		// SendMessage dispatches by name to the object's behaviours; m only supplied the parameter
		// type for the conversion.
		go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		Frame();
	}

	void Key(string[] w)
	{
		KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
		// "press" (the default) holds the key for one frame, releases it and runs a second frame.
		// "up" releases it and runs one frame. Any other word holds the key down and runs one
		// frame.
		string how = w.Length > 2 ? w[2] : "press";
		if (how != "up") Host.SetKey(k, true);
		if (how == "press") { Frame(); Host.SetKey(k, false); }
		if (how == "up") Host.SetKey(k, false);
		Frame();
	}

	void Mouse(string[] w)
	{
		Host.SetMouse(new Vector3(Num(w, 1), Num(w, 2), 0));
		string how = w.Length > 3 ? w[3] : "move";
		// Button 0 unless a fifth word gives another index.
		int b = w.Length > 4 ? int.Parse(w[4]) : 0;
		// "click" presses, runs a frame, releases and runs a second frame. "down" and "up" change
		// the button and run one frame. "move" or any other word only moves the mouse.
		if (how == "down" || how == "click") Host.SetMouseButton(b, true);
		if (how == "click") Frame();
		if (how == "up" || how == "click") Host.SetMouseButton(b, false);
		Frame();
	}

	void Touch(string[] w)
	{
		// Any word other than "down" lets go.
		Host.SetTouch(w[1] == "down");
		Frame();
	}

	void Hit(string[] w)
	{
		// "ball" takes the first entry of the stage's ball list, which is null when the list is
		// empty.
		GameObject ball = w[1] == "ball" ? GameInstanse.Instance.ballList.FirstOrDefault() : Find(w[1], false);
		GameObject brick;
		if (int.TryParse(w[2], out int i))
		{
			List<GameObject> bricks = GameInstanse.Instance.brickList;
			// An index outside the list gives null, which is reported below.
			brick = i >= 0 && i < bricks.Count ? bricks[i] : null;
			// A brick's collider sits on its BrickHit child, as Scenes builds bricks, so the
			// collision goes to that child when there is one and to the root otherwise.
			if (brick != null) brick = brick.GetComponentInChildren<BrickHit>(true)?.gameObject ?? brick;
		}
		else brick = Find(w[2], false);
		if (ball == null || brick == null) { Out.WriteLine("  no such ball or brick"); return; }
		// A false return is reported, and a frame runs either way.
		if (!Host.Collide(ball, brick)) Out.WriteLine("  no collision (not both on the field)");
		Frame();
	}

	void Drag(string[] w)
	{
		GameObject go = Find(w[1], false);
		if (go == null) return;
		SpringPanel spring = go.GetComponent<SpringPanel>();
		// Switched off so that a running spring does not keep moving the panel toward its own
		// target.
		if (spring != null) spring.enabled = false;
		Vector2 d = new Vector2(Num(w, 2), Num(w, 3));
		// Moving the panel by d while shifting its clip offset by -d scrolls the content. Dragging
		// by (0, 100) adds 100 to the panel's y and subtracts 100 from clipOffset.y.
		go.transform.localPosition += new Vector3(d.x, d.y, 0);
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= d;
		// Whatever listens for the end of a drag runs as it would after a real one.
		go.GetComponent<UIScrollView>()?.onDragFinished?.Invoke();
		Frame();
	}

	void Type(string[] w, string line)
	{
		GameObject go = Find(w[1], false);
		if (go == null) return;
		UIInput input = go.GetComponent<UIInput>();
		if (input == null) { Out.WriteLine("  " + go.name + " is not an input field"); return; }
		// The text starts right after the first occurrence of the object word that follows the
		// command word. The rest is trimmed but keeps its inner spaces: "type StageName my  stage"
		// sets "my  stage".
		int at = line.IndexOf(w[1], line.IndexOf(w[0]) + w[0].Length) + w[1].Length;
		input.value = line.Substring(at).Trim();
		Frame();
	}

	/// <summary>
	/// Uses the invariant culture, so "0.5" parses the same everywhere; a missing word throws, and
	/// Do catches it.
	/// </summary>
	static float Num(string[] w, int i) => float.Parse(w[i], CultureInfo.InvariantCulture);

	// A name (name#n: the n-th live object of that name, clones included), else the text of a label:
	// then the nearest object up from it that takes a tap.
	GameObject Find(string spec, bool clickable)
	{
		string name = spec;
		int nth = 1, hash = spec.LastIndexOf('#');
		// The split happens only when the text after the last # is an integer and # is not the
		// first character. "Button#2" gives name Button and n 2; "#3" stays a literal name.
		if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out int n)) { name = spec.Substring(0, hash); nth = n; }
		List<GameObject> all = Host.Objects.ToList();
		// Matches the exact name or the name with Unity's "(Clone)" suffix. The ordering is stable
		// and puts active objects first, so #n counts the active ones first.
		List<GameObject> found = all.Where(g => g.name == name || g.name == name + "(Clone)").OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();
		if (found.Count == 0)
		{
			string text = Norm(name);
			// The label fallback uses active labels only and compares them after Norm, so "start
			// game" matches a label reading "Start\nGame".
			found = all.Where(g => g.activeInHierarchy && g.GetComponent<UILabel>() != null && Norm(g.GetComponent<UILabel>().text) == text)
				.Select(g => clickable ? Clickable(g) ?? g : g).ToList();
		}
		// n counts from 1; 0 or a negative n skips nothing and gives the first match.
		GameObject go = found.Skip(nth - 1).FirstOrDefault();
		if (go == null) Out.WriteLine("  nothing called " + spec);
		return go;
	}

	static string Norm(string s, bool lower = true)
	{
		// Collapses each run of whitespace to one space and trims the ends; a null string gives
		// "".
		string n = string.Join(" ", (s ?? "").Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		return lower ? n.ToLowerInvariant() : n;
	}

	// The first label text on a button, as it reads on screen.
	static string Caption(GameObject b)
	{
		// Only active labels are searched, because inactive children are excluded here.
		UILabel l = b.GetComponentsInChildren<UILabel>().FirstOrDefault(x => x.text != "");
		return l == null ? "" : "[" + Norm(l.text, false) + "]";
	}

	static GameObject Clickable(GameObject g)
	{
		// Starts at g itself and walks up to the root.
		for (Transform t = g.transform; t != null; t = t.parent)
			if (Takes(t.gameObject, "OnClick")) return t.gameObject;
		return null;
	}

	/// <summary>
	/// Counts only behaviours on g itself, inactive ones included, and non-public methods too.
	/// </summary>
	static bool Takes(GameObject g, string method) =>
		g.GetComponentsInChildren<MonoBehaviour>(true).Any(b => b.gameObject == g && b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);

	// ---------------------------------------------------------------- the screen

	// One line: scene, state, gold and open windows; printed when it changes.
	void Status()
	{
		GameInstanse gi = GameInstanse.Instance;
		// The mode appears only when it is not NONE; the window names come from Windows in their
		// enumeration order.
		string s = "[" + Application.loadedLevelName + " " + gi.state + (gi.gameMode != GAME_MODE.NONE ? " " + gi.gameMode : "")
			+ " gold " + PlayerPrefs.GetInt(GameDefine.GET_GOLD_STR) + " | " + string.Join(" ", Windows().Select(x => x.name)) + "]";
		if (s != lastStatus) Out.WriteLine("  " + s);
		lastStatus = s;
	}

	// The interface's windows on screen: active children of UIManager or of a "UI Root".
	static IEnumerable<GameObject> Windows() =>
		Host.Objects.Where(g => g.activeInHierarchy && (g.GetComponent<UIManager>() != null || g.name == "UI Root" || g.GetComponent<LoginUIManager>() != null))
			.SelectMany(g => g.transform.Cast<Transform>().Select(t => t.gameObject)).Where(g => g.activeInHierarchy);

	public void Show()
	{
		GameInstanse gi = GameInstanse.Instance;
		Out.WriteLine("  scene " + Application.loadedLevelName + "  state " + gi.state + "  mode " + gi.gameMode
			+ "  time x" + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture));
		Out.WriteLine("  gold " + PlayerPrefs.GetInt(GameDefine.GET_GOLD_STR) + "  ball " + gi.selectPongID + "  chapter " + (gi.laststageid + 1)
			+ "  stage file " + gi.stageNumber + "  bricks left " + gi.brickCount + "  score " + gi.Score);
		foreach (GameObject win in Windows())
		{
			Out.WriteLine("  " + win.name + ":");
			List<GameObject> tree = win.GetComponentsInChildren<Transform>().Select(t => t.gameObject).ToList();
			// The window object itself is not listed as a button.
			List<GameObject> buttons = tree.Where(g => g != win && Takes(g, "OnClick")).ToList();
			// Every object under a button or an input field, so that labels are shown as button
			// captions or input values and not repeated in the labels line.
			HashSet<GameObject> onButtons = new HashSet<GameObject>(buttons.Concat(tree.Where(g => g.GetComponent<UIInput>() != null))
				.SelectMany(b => b.GetComponentsInChildren<Transform>().Select(t => t.gameObject)));
			Line("labels", tree.Where(g => !onButtons.Contains(g)).Select(g => g.GetComponent<UILabel>()).Where(l => l != null && l.text != "")
				.Select(l => l.name + "=\"" + Norm(l.text, false) + "\""));
			Line("sprites", tree.Select(g => g.GetComponent<UISprite>()).Where(s => s != null && !string.IsNullOrEmpty(s.spriteName)).Select(s => s.name + "=" + s.spriteName));
			Line("inputs", tree.Select(g => g.GetComponent<UIInput>()).Where(i => i != null).Select(i => i.name + "=\"" + i.value + "\""));
			Line("buttons", buttons.Select(b => b.name + Caption(b)));
		}
		List<GameObject> balls = gi.ballList.Where(b => b != null && b.activeInHierarchy).ToList();
		if (balls.Count > 0)
			Out.WriteLine("  balls: " + string.Join("  ", balls.Select(b => b.name + " colour " + b.GetComponent<Ball>().color)));
		if (gi.brickList.Count > 0)
			Out.WriteLine("  bricks: " + string.Join("  ", gi.brickList.Select((b, i) => b == null || !b.activeInHierarchy ? i + ":-"
				: i + ":colour " + b.GetComponent<Brick>().color + (b.GetComponent<Brick>().hp > 0 ? " hp " + b.GetComponent<Brick>().hp : "") + " " + Pos(b))));
		List<CreditBrick> credit = Host.Objects.Select(g => g.GetComponent<CreditBrick>()).Where(c => c != null && c.gameObject.activeInHierarchy).ToList();
		if (credit.Count > 0) Out.WriteLine("  bricks: " + string.Join("  ", credit.Select(c => c.name + " colour " + c.color)));
		if (Application.loadedLevelName == "GameToolScene")
		{
			ToolInstance ti = ToolInstance.Instance;
			// When targetNumber is 3, the field shows blackHoleID instead of the size.
			Out.WriteLine("  tool " + ti.targetNumber + " size/id " + (ti.targetNumber == 3 ? ti.blackHoleID : ti.targetSizeNumber) + "  placed: "
				+ string.Join("  ", ti.bricks.Select((b, i) => i + ":" + (b == null ? "-" : Placed(b)))));
			GameObject preview = Host.Find("TargetObject")?.GetComponent<TargetObject>().SelectTarget;
			if (preview != null && preview.activeInHierarchy && preview.GetComponent<Brick>() != null) Out.WriteLine("  preview: " + Placed(preview));
			Out.WriteLine("  balls: " + string.Join("  ", ti.balls.Where(b => b != null && b.activeSelf).Select(b => b.name + " " + Pos(b))));
			LineRenderer trace = Host.Find("LineRenderer")?.GetComponent<LineRenderer>();
			if (trace != null && trace.positionCount > 0) Out.WriteLine("  trace: " + string.Join(" ", trace.positions.Select(p => Pos(p))));
		}
		// What the play service (stand-in) was sent: achievements unlocked, the last score of each board.
		GooglePlayManager play = GooglePlayManager.instance;
		Out.WriteLine("  play service: achievements " + string.Join(" ", play.unlocked) + "  scores " + string.Join(" ", play.scores.Select(p => p.Key + "=" + p.Value)));
		if (gi.backList.Count > 0) Out.WriteLine("  back list: " + string.Join(" ", gi.backList.Select(g => g == null ? "-" : g.name)));
		// What is heard: the music (the start screen's or the shop's), a shop ball's sound, the last effect.
		SoundManager sm = SoundManager.manager;
		if (sm != null)
			Out.WriteLine("  sound " + (sm.effect.mute ? "muted" : "on") + "  music: " + string.Join(" ", sm.sounds.Take(2).Select((a, i) => a.isPlaying ? ((SOUND)i).ToString() : null).Where(x => x != null))
				+ (sm.ballSound.isPlaying ? "  ball sound: " + sm.ballSound.clip.name : "") + "  last effect: " + sm.effect.lastOneShot?.name);
	}

	void Line(string what, IEnumerable<string> items)
	{
		List<string> list = items.ToList();
		if (list.Count == 0) return;
		// Shows at most 12 items, or 30 for inputs, then a count of the rest: 15 buttons print 12
		// names and "(+3 more)".
		int max = what == "inputs" ? 30 : 12;
		Out.WriteLine("    " + what + ": " + string.Join("  ", list.Take(max)) + (list.Count > max ? "  (+" + (list.Count - max) + " more)" : ""));
	}

	// A placed brick or black hole as the editor's board shows it.
	static string Placed(GameObject b)
	{
		Brick br = b.GetComponent<Brick>();
		BlackHole hole = b.GetComponent<BlackHole>();
		// A black hole shows its id. Any other brick shows its size, its z angle rounded to two
		// places, and its hp when positive.
		return "colour " + br.color + (hole != null ? " id " + hole.holeID : " size " + br.brickSizeType + " angle " + Math.Round(b.transform.rotation.eulerAngles.z, 2)
			+ (br.hp > 0 ? " hp " + br.hp : "")) + " " + Pos(b);
	}

	static string Pos(GameObject g) => Pos(g.transform.position);
	/// <summary>
	/// Prints x and y only, with at most two decimals and the invariant culture: (1.5, -3).
	/// </summary>
	static string Pos(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y);
}
