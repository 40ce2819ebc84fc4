// Plays the engine's part for the scripts in src/: builds each scene's objects in code, wired as the
// editor would, runs the frames at a fixed step, and takes commands from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Length of one frame in seconds. Time.time grows by this much every frame, and Run turns
	/// seconds into frames by rounding seconds / Step, so "run 0.1" plays 5 frames.
	/// </summary>
	public const float Step = 0.02f;
	public string scene;
	public bool quit;
	/// <summary>
	/// Holds every object of the current scene in the order it was built. Frame and Load send their
	/// messages in this order, and Load replaces the whole list.
	/// </summary>
	List<GameObject> objects = new List<GameObject>();

	public static void Main()
	{
		var host = new Host();
		host.Load("MainScreen");
		Console.WriteLine(host.State());
		// Reading ends at end of input or once a command sets quit. The state is printed after
		// every command except the one that quits.
		for (string line; !host.quit && (line = Console.ReadLine()) != null; )
		{
			// An empty line or a missing number gives IndexOutOfRangeException, a bad number gives
			// FormatException, and an unknown key name gives ArgumentException from Enum.Parse.
			// All three print the usage line and then the state. Exceptions of any other type
			// still escape.
			try { host.Command(line); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("commands: run SECONDS [KEY...] | click TEXT");
			}
			if (!host.quit)
				Console.WriteLine(host.State());
		}
	}

	public void Command(string line)
	{
		// Empty entries are dropped, so runs of spaces don't matter. Key names must match KeyCode
		// exactly, as in "run 1 W UpArrow". For click, the rest of the line is joined back with
		// single spaces so that texts such as "Back to Main Menu" arrive whole.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "run")
			Run(float.Parse(words[1]), words.Skip(2).Select(Enum.Parse<KeyCode>).ToArray());
		else if (words[0] == "click")
			Click(string.Join(" ", words.Skip(1)));
		else
			throw new ArgumentException(line);
	}

	public GameObject Find(string name) => objects.Find(o => o.name == name);
	/// <summary>
	/// Needs an object with that name, since Find returns null when none is found. The result is
	/// null when the object has no T.
	/// </summary>
	public T Get<T>(string name) => Find(name).GetComponent<T>();

	public void Load(string name)
	{
		// Any other name only prints a message and leaves the current scene, objects and drawn
		// text as they were.
		if (name != "MainScreen" && name != "OnePlayer" && name != "TwoPlayers")
		{
			Console.WriteLine($"Scene '{name}' is not in this game");
			return;
		}
		scene = name;
		objects = new List<GameObject>();
		// Clears the old scene's text so that State shows nothing stale until the next OnGUI runs.
		GUI.drawn.Clear();
		if (name == "MainScreen")
			Add("Menu").AddComponent<ChangeScene>().click = Sound("Click");
		else
			Match(name == "TwoPlayers");
		// Start is sent only after every object is built and wired, so a Start can already reach
		// any object in the scene.
		foreach (var o in objects)
			o.SendMessage("Start");
	}

	GameObject Add(string name, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		objects.Add(o);
		return o;
	}

	/// <summary>
	/// Each sound gets its own object named after it, so playing it prints, for example, "Hit
	/// plays".
	/// </summary>
	AudioSource Sound(string name) => Add(name).AddComponent<AudioSource>();

	void Match(bool twoPlayers)
	{
		var cam = Add("Main Camera").AddComponent<Camera>();
		var ball = Add("Ball");
		var rb = ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<BoxCollider2D>().size = new Vector2(.3f, .3f);
		var cont = ball.AddComponent<BallCont>();
		cont.rb2D = rb;
		cont.vx = 10;
		cont.vy = 3;
		cont.mainCam = cam;
		cont.hit = Sound("Hit");
		var p1 = Paddle("P1");
		Keys(p1, KeyCode.W, KeyCode.S);
		var p2 = Paddle("P2");
		if (twoPlayers)
			Keys(p2, KeyCode.UpArrow, KeyCode.DownArrow);
		else
		{
			var cpu = p2.AddComponent<CPU>();
			cpu.Ball = ball.transform;
			cpu.PCU = p2.transform;
			cpu.velocity = new Vector2(0, 10);
			cpu.rb2D = p2.GetComponent<Rigidbody2D>();
			cpu.rbBall = rb;
		}
		// Setup and Setup1 have the same fields and no common type.
		var goal = twoPlayers ? typeof(Goal1) : typeof(Goal);
		// The fields are set by name at run time, so a field that is missing fails only when a
		// match scene loads.
		dynamic setup = Add("Setup").AddComponent(twoPlayers ? typeof(Setup1) : typeof(Setup));
		setup.mainCam = cam;
		setup.click = Sound("Click");
		setup.win = Sound("Win");
		setup.lose = Sound("Lose");
		setup.topWall = Wall("TWall", null);
		setup.botWall = Wall("BWall", null);
		// Only the side walls take a goal script. Top and bottom stay solid, and the ball bounces
		// off them in y.
		setup.leftWall = Wall("LWall", goal);
		setup.rightWall = Wall("RWall", goal);
		setup.P1 = p1.transform;
		setup.P2 = p2.transform;
		setup.Ball = ball.transform;
		setup.skin = new GUISkin();
	}

	GameObject Paddle(string name)
	{
		// The "Player" tag is what Touch uses to tell a paddle from a wall. The rigidbody makes
		// the paddle a moving body in Frame.
		var p = Add(name, "Player");
		p.AddComponent<Rigidbody2D>();
		p.AddComponent<BoxCollider2D>().size = new Vector2(.3f, 2f);
		return p;
	}

	static void Keys(GameObject paddle, KeyCode up, KeyCode down)
	{
		var keys = paddle.AddComponent<Thigies>();
		keys.velocity = new Vector2(0, 10);
		keys.up = up;
		keys.down = down;
	}

	// A goal wall is a trigger with its goal script; sizes and offsets come from Setup.
	BoxCollider2D Wall(string name, Type goal)
	{
		var wall = Add(name).AddComponent<BoxCollider2D>();
		if (goal != null)
		{
			wall.isTrigger = true;
			wall.gameObject.AddComponent(goal);
		}
		return wall;
	}

	public void Click(string text)
	{
		// On the menu, the button is called directly instead of through OnGUI. EndFrame then
		// carries out the load or quit that was asked for. In a match, the text is the clicked
		// button for one full frame only, so GUI.Button returns true just for a button drawn with
		// exactly that text.
		if (scene == "MainScreen")
		{
			var menu = Get<ChangeScene>("Menu");
			if (text == "Quit")
				menu.Quit();
			else
				menu.ChangeToScene(text);
			EndFrame();
		}
		else
		{
			GUI.clicked = text;
			Frame();
			GUI.clicked = null;
		}
	}

	public void Run(float seconds, params KeyCode[] keys)
	{
		// The keys stay held for every frame of the run and are released afterwards.
		Input.held = new HashSet<KeyCode>(keys);
		for (int i = 0; i < Math.Round(seconds / Step) && !quit; i++)
			Frame();
		Input.held.Clear();
	}

	// As the engine orders a frame: physics and its messages, coroutines, Update, then OnGUI.
	void Frame()
	{
		// Time moves forward first, so coroutines that fall due at the new time resume in this
		// same frame.
		Time.time += Step;
		var boxes = objects.Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
		foreach (var body in boxes.Select(b => b.attachedRigidbody).Where(b => b != null))
			body.position = new Vector2(body.position.x + body.velocity.x * Step, body.position.y + body.velocity.y * Step);
		// Only moving bodies are tested, so two moving bodies meet twice, once from each side. A
		// paddle meeting the ball does nothing there.
		foreach (var a in boxes.Where(b => b.attachedRigidbody != null))
			foreach (var other in boxes.Where(o => o != a && Meet(a, o)))
				Touch(a, other);
		objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList().ForEach(s => s.ResumeCoroutines());
		objects.ForEach(o => o.SendMessage("Update"));
		GUI.drawn.Clear();
		objects.ForEach(o => o.SendMessage("OnGUI"));
		EndFrame();
	}

	static Vector2 Centre(BoxCollider2D c) => new Vector2(c.transform.position.x + c.offset.x, c.transform.position.y + c.offset.y);

	/// <summary>
	/// The edges must strictly overlap. For example, boxes 0.3 wide whose centres are 0.29 apart
	/// give 0.58 &lt; 0.6, so they meet if y overlaps too.
	/// </summary>
	static bool Meet(BoxCollider2D a, BoxCollider2D b) =>
		Math.Abs(Centre(a).x - Centre(b).x) * 2 < a.size.x + b.size.x && Math.Abs(Centre(a).y - Centre(b).y) * 2 < a.size.y + b.size.y;

	// The moving body a meets b: triggers are told; paddles stop at walls; the ball bounces off
	// paddles in x and walls in y, and then is told what it met.
	static void Touch(BoxCollider2D a, BoxCollider2D b)
	{
		var body = a.attachedRigidbody;
		if (b.isTrigger)
			b.gameObject.SendMessage("OnTriggerEnter2D", a);
		else if (a.tag == "Player")
		{
			// A paddle is put back flush against a solid wall on its own side. With a wall at y
			// 5.5 of height 1 and a paddle of height 2 at y 4.8, the sign is 1, so the paddle goes
			// to 5.5 - 1.5 = 4.0.
			if (b.attachedRigidbody == null)
				body.position = new Vector2(body.position.x, Centre(b).y - Math.Sign(Centre(b).y - Centre(a).y) * (a.size.y + b.size.y) / 2);
		}
		else
		{
			var v = body.velocity;
			bool paddle = b.tag == "Player";
			// The ball turns only while it moves toward b, so one overlap that lasts several
			// frames flips it once. The message follows only that flip, after the velocity has
			// changed.
			if ((paddle ? (Centre(b).x - Centre(a).x) * v.x : (Centre(b).y - Centre(a).y) * v.y) > 0)
			{
				body.velocity = paddle ? new Vector2(-v.x, v.y) : new Vector2(v.x, -v.y);
				a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
			}
		}
	}

	void EndFrame()
	{
		var level = Application.levelToLoad;
		// Cleared before Load runs, so a load that a Start asks for during this Load waits for the
		// next EndFrame. Once set, quit stays set.
		Application.levelToLoad = null;
		if (level != null)
			Load(level);
		quit |= Application.quitRequested;
		Application.quitRequested = false;
	}

	public string State()
	{
		var ball = Find("Ball");
		if (ball == null)
			return scene;
		// Positions and velocities have two decimals, and the frame's drawn texts are joined with
		// " | ".
		return $"{scene} ball {Xy(ball.transform.position)} v {Xy(ball.GetComponent<Rigidbody2D>().velocity)}"
			+ $" P1 {Find("P1").transform.position.y:0.00} P2 {Find("P2").transform.position.y:0.00} GUI: {string.Join(" | ", GUI.drawn)}";
	}

	static string Xy(Vector2 v) => $"({v.x:0.00}, {v.y:0.00})";
}
