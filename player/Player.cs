// Stands in for the Unity player; it is not part of the game. Scene files are not part of this
// project, so each scene builder makes just the objects, components, tags and field values that the
// scripts look up, and records the handler each button, slider, toggle or input field is wired to.
// It loads the splash, then reads commands, one a line, from standard input or the file named as
// its argument; every Debug.Log line is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	static Dictionary<GameObject, Action> wired = new Dictionary<GameObject, Action>();

	static readonly string[][] layouts = {
		new[] { "brus brus1 -4 -1 DRAGGED_ROTATED", "box box1 -1 -3 DRAGGED", "book book1 3 2", "lotok lotok1 5 0.5", "truba truba1 -6 -3", "konus konus1 1 -1.5 ROTATED" },
		new[] { "pruzhina pruzhina1 -4 -2 DRAGGED_ROTATED", "brick brick1 -1 2", "brick brick2 1 2", "accelerator accelerator1 3 0", "katapulta katapulta1 -2 -3.5",
			"vertushka vertushka1 5 -1 SWITCHER", "konveer konveer1 -5 0 SWITCHER", "turbo turbo1 6 2 SWITCHER", "button button1 2 -3" },
		new[] { "avto avto1 -4 -3 SWITCHER", "magnet1 magnet1 2 0", "sball sball1 0.5 2", "sball sball2 3.5 2", "tnt tnt1 -1 -2 SWITCHER" },
	};

	public static void Main(string[] args)
	{
		Register();
		Engine.Open("splash");
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		for (string line; !Engine.quit && (line = input.ReadLine()) != null; ) Run(line);
	}

	public static void Register()
	{
		Engine.scenes["splash"] = () => Obj("splash").AddComponent<Splash>();
		Engine.scenes["start"] = StartScene;
		Engine.scenes["levels"] = LevelsScene;
		for (int n = 1; n <= 3; n++) { int k = n; Engine.scenes["level" + k] = () => LevelScene(k); }
		Engine.scenes["elements"] = ElementsScene;
		Engine.scenes["leditor"] = EditorScene;
		foreach (string p in new[] { "brus", "brick", "pruzhina", "konus", "vertushka", "treshka", "ugol", "truba", "box", "katapulta", "ball" })
			Engine.Prefab("prefabs/elements/" + p, Make(p, null, p, 0, 0));
	}

	/// <summary>Runs one command; an input command is followed by two frames so the scripts see it.</summary>
	public static void Run(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		string rest = string.Join(" ", a.Skip(1));
		try
		{
			switch (a[0])
			{
				case "wait": Engine.Step((int)Math.Round(F(a[1]) / Engine.frameTime)); return;
				case "down": Engine.Pointer(EventType.MouseDown, F(a[1]), F(a[2])); break;
				case "drag": Engine.Pointer(EventType.MouseDrag, F(a[1]), F(a[2])); break;
				case "up": Engine.Pointer(EventType.MouseUp, F(a[1]), F(a[2])); break;
				case "key": Engine.Key(Enum.Parse<KeyCode>(a[1])); break;
				case "click": Handler(Find(rest))(); break;
				case "set": Set(Find(a[1]), string.Join(" ", a.Skip(2))); break;
				case "contact": case "apart": Contact(a[0] == "apart", Find(a[1]), Find(a[2])); break;
				case "move":
					Transform t = Find(a[1]).transform;
					t.position = new Vector3(F(a[2]), F(a[3]), t.position.z);
					break;
				case "show": Show(Find(rest)); return;
				case "prefs": foreach (string p in PlayerPrefs.Dump()) Console.WriteLine(p); return;
				case "quit": Engine.quit = true; return;
				default: throw new Exception("unknown command");
			}
			Engine.Step(2);
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + line + ": " + e.Message);
		}
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>An active object by path, or an inactive one under an active root.</summary>
	static GameObject Find(string path)
	{
		int i = path.IndexOf('/');
		Transform t = i > 0 ? GameObject.Find(path.Substring(0, i))?.transform.Find(path.Substring(i + 1)) : null;
		return GameObject.Find(path) ?? t?.gameObject ?? throw new Exception("no object at " + path);
	}

	static Action Handler(GameObject o) => wired.TryGetValue(o, out Action a) ? a : throw new Exception("nothing is wired to " + o.name);

	static void Set(GameObject o, string v)
	{
		if (o.GetComponent<Slider>() is Slider s) s.value = F(v);
		else if (o.GetComponent<Toggle>() is Toggle t) { t.isOn = bool.Parse(v); return; }
		else if (o.GetComponent<InputField>() is InputField f) f.text = v;
		else throw new Exception("no slider, toggle or input field at " + o.name);
		Handler(o)();
	}

	/// <summary>Triggers when either collider is a trigger, else collisions; each body's trigger collider is taken first.</summary>
	static void Contact(bool apart, GameObject a, GameObject b)
	{
		Collider2D ca = a.GetComponents<Collider2D>().Where(c => c.enabled).OrderBy(c => !c.isTrigger).FirstOrDefault();
		Collider2D cb = b.GetComponents<Collider2D>().Where(c => c.enabled).OrderBy(c => !c.isTrigger).FirstOrDefault();
		if (ca == null || cb == null) throw new Exception("no enabled collider");
		if (apart || ca.isTrigger || cb.isTrigger)
		{
			string m = apart ? "OnTriggerExit2D" : "OnTriggerEnter2D";
			Engine.Send(a, m, cb);
			Engine.Send(b, m, ca);
		}
		else
		{
			Engine.Send(a, "OnCollisionEnter2D", new Collision2D { gameObject = b });
			Engine.Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = a });
		}
	}

	static void Show(GameObject o)
	{
		Transform t = o.transform;
		Console.WriteLine(o.name + ": position " + t.position + " rotation " + t.rotation.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture)
			+ " tag " + o.tag + " active " + o.activeSelf);
		foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
			Console.WriteLine("  " + c.GetType().Name + ": " + (c is Toggle g ? "isOn " + g.isOn + ", " : "") + string.Join(", ", c.GetType().GetFields()
				.Select(f => f.Name + " " + (f.GetValue(c) is UnityEngine.Object r ? (r ? r.name : "null") : Convert.ToString(f.GetValue(c) ?? "null", CultureInfo.InvariantCulture)))));
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		if (parent != null) o.transform.SetParent(parent.transform);
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static GameObject Button(string name, GameObject parent, Action handler)
	{
		GameObject o = Obj(name, parent);
		wired[o] = handler;
		return o;
	}

	static GameObject Img(string name, GameObject parent, float alpha = 1)
	{
		GameObject o = Obj(name, parent);
		o.AddComponent<Image>().color = new Color(1, 1, 1, alpha);
		return o;
	}

	static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0, float alpha = 1)
	{
		GameObject o = Obj(name, parent, x, y);
		o.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
		return o;
	}

	static T Ui<T>(string name, GameObject parent, Action<T> handler) where T : Component, new()
	{
		GameObject o = Obj(name, parent);
		T c = o.AddComponent<T>();
		wired[o] = () => handler(c);
		if (c is Toggle t) t.onValueChanged = wired[o];
		return c;
	}

	static GameObject MainCamera()
	{
		wired.Clear();
		GameObject cam = Obj("Main Camera", null, 0, 0, "MainCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>().volume = 0.8f;
		return cam;
	}

	/// <summary>The selection overlay: its obj is the marker object itself.</summary>
	static void Marker()
	{
		marker m = Sprite("marker", null, 0, -4.5f).AddComponent<marker>();
		m.obj = m.gameObject;
		m.rotator = Sprite("rotator", m.gameObject, 2, 0);
		m.vinoska = Sprite("vinoska", m.gameObject, 0, 1);
	}

	/// <summary>A part of the given kind: sprite, box collider, kinematic body, lamp, what its script looks up, then the script.</summary>
	static GameObject Make(string kind, GameObject parent, string name, float x, float y, string tag = "Untagged")
	{
		GameObject o = Obj(name, parent, x, y, tag);
		o.AddComponent<SpriteRenderer>();
		Collider2D col = o.AddComponent<Collider2D>();
		Rigidbody2D rb = o.AddComponent<Rigidbody2D>();
		rb.isKinematic = true;
		Sprite("iLamp", o, 0, 0, 0);
		switch (kind)
		{
			case "brus": col.size = new Vector2(3, 0.4f); break;
			case "accelerator": case "brick": case "korzina": case "moneta": case "vertushka": case "konveer": case "button":
				col.isTrigger = true;
				break;
			case "ball": case "sball": case "demoball":
				rb.isKinematic = false;
				col.size = new Vector2(0.5f, 0.5f);
				break;
		}
		switch (kind)
		{
			case "avto": case "demoavto":
				GameObject mass = Obj("mass", o);
				mass.AddComponent<WheelJoint2D>();
				mass.AddComponent<WheelJoint2D>();
				o.AddComponent<AudioSource>();
				break;
			case "button":
				GameObject push = Obj("button_push", o, 0, 0.3f);
				push.AddComponent<Rigidbody2D>();
				push.AddComponent<Collider2D>();
				break;
			case "konveer":
				for (int i = 1; i <= 3; i++) Obj("rolik" + i, o, i - 2, 0).AddComponent<HingeJoint2D>();
				break;
			case "magnet1":
				o.AddComponent<PointEffector2D>();
				o.AddComponent<PolygonCollider2D>().isTrigger = true;
				break;
			case "tnt":
				o.AddComponent<PointEffector2D>();
				GameObject ex = Sprite("explosion", o, 0, 0, 0);
				ex.AddComponent<explosion>();
				ex.AddComponent<Animator>().Clip("enabled", 0.5f, "onFinishAnimate");
				break;
			case "turbo":
				o.AddComponent<PointEffector2D>();
				Obj("kril", o).AddComponent<Rigidbody2D>();
				o.AddComponent<AudioSource>();
				o.AddComponent<AudioSource>();
				break;
			case "vertushka": o.AddComponent<HingeJoint2D>(); break;
		}
		if ("avto demoavto ball sball demoball konveer korzina pruzhina tnt turbo".Split(' ').Contains(kind)) o.AddComponent<AudioSource>();
		Type script = typeof(Level).Assembly.GetType(kind) ?? typeof(element);
		typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(script).Invoke(o, null);
		return o;
	}

	static void LevelScene(int n, bool editor = false)
	{
		Level lev = MainCamera().AddComponent<Level>();
		lev.curLevelNum = n;
		GameObject canvas = Obj("Canvas");
		Obj("timer", canvas).AddComponent<Text>();
		Obj("n", Obj("sticker", canvas)).AddComponent<Text>();
		GameObject btnStart = Button("btnStart", canvas, lev.onStartClick);
		Img("istart", btnStart);
		Img("istop", btnStart, 0);
		Button("btnHint", canvas, lev.onHintClick);
		Button("btnRestart", canvas, lev.onRestartClick);
		Button("btnHome", canvas, lev.onHomeClick);

		GameObject dlg = Obj("dialog", canvas, 0, 740);
		dlg.AddComponent<dialog>();
		dlg.AddComponent<CanvasGroup>();
		for (int i = 1; i <= 3; i++) Img("star1_1", Obj("star" + i, dlg), 0);
		Button("btnNext", dlg, lev.onNextLevelClick);
		Button("btnRestart", dlg, lev.onRestartLevelClick);
		Button("btnLevels", dlg, lev.onLevelsClick);
		GameObject dlg2 = Obj("dialog2", canvas, 0, 740);
		dlg2.AddComponent<dialog2>();
		dlg2.AddComponent<CanvasGroup>();
		Button("btnRestart", dlg2, lev.onRestartLevelClick2);
		Button("btnLevels", dlg2, lev.onLevelsClick2);
		GameObject help = Obj("help", canvas, 0, 740);
		Help h = help.AddComponent<Help>();
		Button("btnOk", help, h.onButtonOkClick);
		Button("btnHelp", canvas, () => h.show(true));
		foreach (GameObject o in new[] { dlg, dlg2, Obj("title", help) })
		{
			Img("ru_title", o);
			Img("en_title", o);
		}

		if (n == 1 || editor)
		{
			foreach (string m in new[] { "msgBall", "msgTarget" })
			{
				GameObject o = Obj(m, null, m == "msgBall" ? -6 : 6, 1);
				Sprite("ru_msg", o);
				Sprite("en_msg", o);
			}
			foreach (string m in new[] { "msgStartStop", "msgHelp", "msgRestart" })
			{
				GameObject o = Obj(m, canvas);
				o.AddComponent<CanvasGroup>().alpha = 0;
				Img("ru_msg", o);
				Img("en_msg", o);
			}
		}

		Marker();
		string movable = editor ? "DRAGGED" : "Untagged";
		GameObject st = Make("start", null, "start", -7, 3.5f, movable);
		GameObject bball = Make("ball", st, "bball", 0, 0);
		bball.GetComponent<ball>().isMain = true;
		Make("sball", st, "sball", 0, 0).SetActive(false);
		Sprite("zaslonka", st, 0, -0.6f);
		Make("korzina", null, "korzina", 6, -3.5f, movable);
		for (int i = 1; i <= 3; i++) Make("moneta", null, "moneta" + i, 3 * i - 6, 4, movable);
		GameObject hints = Obj("hints");
		Sprite("hint1", hints, -2, 0.5f);
		Sprite("hint2", hints, 2, -0.5f);

		GameObject elements = Obj("elements");
		var made = new Dictionary<string, GameObject>();
		foreach (string p in layouts[n - 1])
		{
			string[] w = p.Split(' ');
			made[w[1]] = Make(w[0], elements, w[1], F(w[2]), F(w[3]), w.Length > 4 ? w[4] : "Untagged");
		}
		if (n == 2)
		{
			made["brick1"].GetComponent<brick>().type = BrickType.Fall;
			made["brick2"].GetComponent<brick>().type = BrickType.Destroyed;
			made["button1"].GetComponent<button>().executor = made["turbo1"];
		}
		if (n == 3) made["magnet1"].GetComponent<magnet1>().polus = "S";
	}

	static void StartScene()
	{
		GameObject cam = MainCamera();
		Level lev = cam.AddComponent<Level>();
		lev.isDemoMode = true;
		lev.disableTimer = true;
		Demo demo = cam.AddComponent<Demo>();
		GameObject set = Obj("Settings", null, 0, 740);
		Settings s = set.AddComponent<Settings>();
		string[][] labels = { new[] { "title", "ru_title", "en_title" }, new[] { "msgMusVol", "ru_musvol", "en_musvol" }, new[] { "msgSfxVol", "ru_sfxvol", "en_sfxvol" } };
		foreach (string[] l in labels)
		{
			GameObject o = Obj(l[0], set);
			Img(l[1], o);
			Img(l[2], o);
		}
		s.musSlider = Ui<Slider>("musSlider", set, x => s.onChangeMusSlider());
		s.sfxSlider = Ui<Slider>("sfxSlider", set, x => s.onChangeSfxSlider());
		Button("btnOk", set, s.onButtonOkClick);
		Marker();
		GameObject objs = Obj("ObjsWithSnd");
		Make("demoavto", objs, "demoavto", -3, -3.5f).GetComponent<avto>().go = true;
		for (int i = 1; i <= 2; i++)
		{
			demoball b = Make("demoball", objs, "demoball" + i, 4 * i - 6, -2).GetComponent<demoball>();
			b.delay = i - 1;
			b.dir = i == 1 ? 1 : -1;
		}
		Button("btnStart", null, demo.onStartClick);
		Button("btnOptions", null, demo.onOptionsClick);
	}

	static void LevelsScene()
	{
		levels ls = MainCamera().AddComponent<levels>();
		GameObject list = Obj("levels");
		for (int i = 1; i <= 3; i++)
		{
			GameObject b = Obj("lev0" + i, list, 4 * i - 8, 0);
			b.AddComponent<levButton>();
			GameObject info = Obj("info", b);
			info.AddComponent<CanvasGroup>().alpha = 0;
			Obj("n", info).AddComponent<Text>();
			for (int j = 1; j <= 3; j++) Img("s" + j, info, 0);
			Img("lock", b);
			wired[b] = () => ls.onLevelClick(b);
		}
		Button("btnElements", null, ls.onElementsClick);
		Button("btnEditor", null, ls.startEditor);
		Button("btnUnlock", null, ls.onUnlockLevels);
		Button("btnHome", null, ls.onHomeClick);
	}

	/// <summary>The parts overview: a demo-mode level with one of each part.</summary>
	static void ElementsScene()
	{
		Level lev = MainCamera().AddComponent<Level>();
		lev.isDemoMode = true;
		lev.disableTimer = true;
		Button("btnHome", null, lev.onHomeClick);
		Marker();
		GameObject elements = Obj("elements");
		string[][] kinds = layouts.SelectMany(l => l).Select(p => p.Split(' ')).GroupBy(w => w[0]).Select(g => g.First()).ToArray();
		for (int i = 0; i < kinds.Length; i++)
			Make(kinds[i][0], elements, kinds[i][0], 3.5f * (i % 5) - 7, 3 - 2 * (i / 5), kinds[i].Length > 4 ? kinds[i][4] : "Untagged");
	}

	static void EditorScene()
	{
		LevelScene(1, true);
		LEditor ed = Obj("LEditor").AddComponent<LEditor>();
		ed.elements = GameObject.Find("elements");
		ed.panel = Obj("panel", GameObject.Find("Canvas"), 0, 491);
		foreach (int i in Enumerable.Range(1, 11).Append(100))
		{
			GameObject e = Obj("e" + i, ed.panel);
			wired[e] = () => ed.onElementClick(e);
		}
		Button("btnPanel", ed.panel, ed.onPanelBtnClick);
		GameObject isp = Obj("Inspector");
		Inspector ins = isp.AddComponent<Inspector>();
		ins.tgStatic = Ui<Toggle>("tgStatic", isp, ins.onTgStaticChange);
		ins.tgDragged = Ui<Toggle>("tgDragged", isp, ins.onTgDraggedChange);
		ins.tgRotated = Ui<Toggle>("tgRotated", isp, ins.onTgRotatedChange);
		ins.tgSwitcher = Obj("tgSwitcher", isp).AddComponent<Toggle>();
		ins.inAngle = Ui<InputField>("inAngle", isp, ins.onAngleChange);
	}
}
