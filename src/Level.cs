/*
 * Runs one puzzle level. Start finds the scene objects by path and shows either the ru or en
 * message and title sprites, depending on the language from LevelsData. It then starts the
 * countdown coroutine and restores saved state. OnGUI turns mouse and first-touch input into a
 * pending ClickState and screen position. FixedUpdate consumes that state: it picks tagged objects
 * by a 2D raycast, drives the marker and toggles switchers on release. lastState is shared JSON.
 * saveState writes it to PlayerPrefs under "lastState", and restoreState reads it back when the
 * scene starts again. Completion, failure, home and restart delete it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class Level: MonoBehaviour
{
	public delegate void MethodOnSelectObject(GameObject o);
	public delegate void MethodOnUnselectObject(GameObject o);
	public delegate void MethodOnStart();
	/// <summary>
	/// onSelect fires when an object is picked, moved or released. onUnselect fires when a press
	/// hits nothing the marker handles.
	/// </summary>
	public event MethodOnSelectObject onSelect;
	public event MethodOnSelectObject onUnselect;
	public event MethodOnStart onStart;
	
	public bool isDemoMode = false;
	public int curLevelNum = 1;
	public bool disableTimer = false;
	public Text lbTimer;
	public dialog dlg;
	public dialog2 dlg2;

	public ball ball;
	public korzina korz;
	public marker marker;
	public start start;

	public int starsCount = 0;
	public bool isBlocked = false;
	public bool isStarted = false;
	public bool isFailed = false;
	public bool isClosed = false;
	public bool isEditMode = false;
	public bool isHintsVisible = false;
	public AudioSource snd;
	public float startMusVol;
	/// <summary>
	/// Tracks whether the button is held, so that OnGUI MouseDrag events can become Moved.
	/// </summary>
	bool leftMouseDown = false;
	/// <summary>
	/// Handoff between OnGUI, which sets it, and FixedUpdate, which acts on it and resets it to
	/// None.
	/// </summary>
	ClickState click = ClickState.None;
	Vector3 pos;
	/// <summary>
	/// The object hit on press. It is kept until release to decide whether to run start or toggle a
	/// switcher.
	/// </summary>
	GameObject obj = null;
	Image imgBtnStart;
	Image imgBtnStop;
	/// <summary>
	/// Set when marker.move succeeds, so that dragging a switcher does not also toggle it on
	/// release.
	/// </summary>
	bool isWasMoved = false;
	TouchMode tm = TouchMode.None;
	/// <summary>
	/// Decremented once a second by startTimer. It is stored by saveState and read back by
	/// restoreState.
	/// </summary>
	public float levelTimeLive = 300; //seconds
	/// <summary>
	/// The latest coroutine started by startTimer, kept so levelCompleted can stop it.
	/// </summary>
	IEnumerator timer;

	public JSONObject lastState = new JSONObject();

	void Start()
	{
		Debug.Log("Level Start");

		Cache.Clear();

		snd = GetComponent<AudioSource>();
		// The inspector volume is kept as the base, so the music setting scales it. For example,
		// base 0.8 with setting 0.5 gives 0.4. With no saved setting the factor is 1.
		startMusVol = snd.volume;
		snd.volume = startMusVol * LevelsData.getSettingsKey("music", 1);

		// The saved CurrentLevel, written by onNextLevelClick, wins over the inspector value.
		curLevelNum = PlayerPrefs.GetInt("CurrentLevel", curLevelNum);
		showLevelNumber();

		GameObject go = null;
		string sysLang = LevelsData.getSysLang();

		//switch msg's
		if ( !isDemoMode )
		if ( curLevelNum == 1 )
		{
			go = GameObject.Find("msgBall");
			// Alpha 1 shows the sprite for the chosen language and alpha 0 hides the other. Any
			// language other than "ru" gets the en sprites. These lookups aren't null-checked, so
			// a level-1 scene must contain all five message objects.
			go.transform.FindChild("ru_msg").gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, sysLang == "ru" ? 1 : 0);
			go.transform.FindChild("en_msg").gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, sysLang != "ru" ? 1 : 0);

			go = GameObject.Find("msgTarget");
			go.transform.FindChild("ru_msg").gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, sysLang == "ru" ? 1 : 0);
			go.transform.FindChild("en_msg").gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, sysLang != "ru" ? 1 : 0);

			go = GameObject.Find("msgStartStop");
			go.GetComponent<CanvasGroup>().alpha = 1;
			go.transform.FindChild("ru_msg").GetComponent<Image>().color = new Color(1, 1, 1, sysLang == "ru" ? 1 : 0);
			go.transform.FindChild("en_msg").GetComponent<Image>().color = new Color(1, 1, 1, sysLang != "ru" ? 1 : 0);

			go = GameObject.Find("msgHelp");
			go.GetComponent<CanvasGroup>().alpha = 1;
			go.transform.FindChild("ru_msg").GetComponent<Image>().color = new Color(1, 1, 1, sysLang == "ru" ? 1 : 0);
			go.transform.FindChild("en_msg").GetComponent<Image>().color = new Color(1, 1, 1, sysLang != "ru" ? 1 : 0);

			go = GameObject.Find("msgRestart");
			go.GetComponent<CanvasGroup>().alpha = 1;
			go.transform.FindChild("ru_msg").GetComponent<Image>().color = new Color(1, 1, 1, sysLang == "ru" ? 1 : 0);
			go.transform.FindChild("en_msg").GetComponent<Image>().color = new Color(1, 1, 1, sysLang != "ru" ? 1 : 0);
		}

		//switch title dlgs
		go = GameObject.Find("Canvas/dialog");
		// The dialogs are optional. levelFailed and levelCompleted check dlg2 and dlg for null
		// before using them.
		if ( go != null)
		{
			dlg = go.GetComponent<dialog>();
			dlg.lev = this;
			go.transform.FindChild("ru_title").GetComponent<Image>().color = new Color(1, 1, 1, sysLang == "ru" ? 1 : 0);
			go.transform.FindChild("en_title").GetComponent<Image>().color = new Color(1, 1, 1, sysLang != "ru" ? 1 : 0);
		}

		go = GameObject.Find("Canvas/dialog2");
		if ( go != null)
		{
			dlg2 = go.GetComponent<dialog2>();
			dlg2.lev = this;
			go.transform.FindChild("ru_title").GetComponent<Image>().color = new Color(1, 1, 1, sysLang == "ru" ? 1 : 0);
			go.transform.FindChild("en_title").GetComponent<Image>().color = new Color(1, 1, 1, sysLang != "ru" ? 1 : 0);
		}
		//end switch title dlgs

		marker = (marker)Cache.GetComponent("marker","marker");
		marker.lev = this;

		// Demo mode has no timer label, start buttons or start object, so these stay unset.
		// showTimer(300) shows "05:00".
		if ( !isDemoMode )
		{
			lbTimer = (Text)Cache.GetComponent("Canvas/timer", "Text");
			showTimer(levelTimeLive);
			
			imgBtnStart = GameObject.Find("Canvas/btnStart/istart").GetComponent<Image>();
			imgBtnStop = GameObject.Find("Canvas/btnStart/istop").GetComponent<Image>();
			start = (start)Cache.GetComponent("start","start");
		}

		//запускем таймер в любом случае, кроме демо
		if ( !disableTimer )
		{
			timer = startTimer();
			StartCoroutine( timer );
		}

		// These fresh entries apply to a new level. restoreState, run just below, may replace the
		// whole object with the saved JSON.
		lastState.AddField("level", curLevelNum);
		lastState.AddField("hints", 0);
		lastState.SetField("objects", string.Empty); //обнуляем состояние объектов


		// Hints are hidden first, so restoreState only needs to show them when the saved flag is
		// 1.
		showHints(false);

		restoreState();
	}

	void OnGUI()
	{
		// OnGUI can run several times in a frame while GetMouseButtonDown stays true for that
		// frame. The guard avoids re-setting Began while it is already pending.
		if (Input.GetMouseButtonDown(0) && click != ClickState.Began ) 
		{
			leftMouseDown = true;
			click = ClickState.Began;
			pos = Input.mousePosition;
		}
		else if( Input.GetMouseButtonUp(0) && click != ClickState.Ended) 
		{
			leftMouseDown = false;
			click = ClickState.Ended;
			pos = Input.mousePosition;
		}

		if (leftMouseDown &&  Event.current.type == EventType.MouseDrag) 
		{
			click = ClickState.Moved;
			pos = Input.mousePosition;
		}

		// The first touch overrides the mouse values. Stationary and Canceled phases leave click
		// unchanged but still update pos.
		if (Input.touchCount > 0) 
		{
			Touch touch = Input.GetTouch(0);
			switch (touch.phase) 
			{
				case TouchPhase.Began:
					click = ClickState.Began;
					break;
				case TouchPhase.Moved:
					click = ClickState.Moved;
					break;
				case TouchPhase.Ended:
					click = ClickState.Ended;
					break;
			}
			pos = touch.position;
		}

	}

	void FixedUpdate()
	{
		// The cast to Vector2 drops z, so the world point used below has z = 0.
		Vector3 mousePos = (Vector2) Camera.main.ScreenToWorldPoint(pos);

		//Back Key
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			if ( isDemoMode )
			{
				Application.Quit();
			}
			else
			{
				onHomeClick();
			}
		}
		//Back Key End

		switch (click) 
		{
			// Selection only happens before the level is started. Once running, presses do nothing
			// here.
			case ClickState.Began:
				if (!isStarted) 
				{
					isWasMoved = false;

					RaycastHit2D[] hits;
					Ray ray = Camera.main.ScreenPointToRay(pos);
					hits = Physics2D.RaycastAll(ray.origin, ray.direction);
					Debug.Log("Hits count: " + hits.Length);
					for (int i = 0; i < hits.Length; i++)
					{
						Debug.Log ("hit collider " + hits[i].collider.gameObject.name);
						// The first DRAGGED or ROTATED hit wins and ends the loop. A SWITCHER hit
						// is recorded, but the loop continues, so a later draggable hit replaces
						// it. Contains means a tag holding several of these words matches each
						// one.
						if ( hits[i].collider.gameObject.tag.Contains("DRAGGED") || hits[i].collider.gameObject.tag.Contains("ROTATED") ) 
						{
							obj = hits[i].collider.gameObject;
							tm = TouchMode.Drag;
							marker.linkToObject( obj, mousePos);
							if ( onSelect != null ) onSelect(obj);
							break;
						}
						else if ( hits[i].collider.gameObject.tag.Contains("SWITCHER") )
						{
							obj = hits[i].collider.gameObject;
							tm = TouchMode.Switcher;
						}
					}
					// When nothing tagged was hit, the marker decides whether the press landed on
					// its own handles. None hides it. Drag or Rotate records the offset from the
					// press point.
					if ( ! isDemoMode )
					if ( obj == null) 
					{
						Debug.Log ("No hit");
						tm = marker.isClicked(mousePos);
						marker.mode = tm;
						if ( tm == TouchMode.None )
						{
							if ( onUnselect != null ) onUnselect(obj);

							marker.hide();
						}
						if ( tm == TouchMode.Drag || tm == TouchMode.Rotate  )
						{
							marker.calcDPos(mousePos);
						}
					}
				}
				// Began is consumed in one step, so selection runs once per press.
				click = ClickState.None;
				break;

			// Moved is not reset, so marker.move runs every fixed step until release. It stops
			// once the level has failed.
			case ClickState.Moved:
				if ( !isFailed && marker.move(mousePos))
				{
					isWasMoved = true;
					if ( onSelect != null ) onSelect(marker.selected);
				}
				break;
			case ClickState.Ended:
				if ( onSelect != null ) onSelect(marker.selected);
				marker.finishMove();
				if ( obj != null)
				{
					if (obj.name == "start")
					{
						element e = obj.GetComponent<element>();
						e.Start();
					}
					// A switcher toggles only on a tap. Any successful marker move during the
					// press suppresses it.
					if ( obj.tag.Contains("SWITCHER") && !isWasMoved )
					{
						Debug.Log(obj.name);
						element e = obj.GetComponent<element>();
						e.changeSwitchState();

					}
				}
				// Clearing everything here makes the next press start from a clean selection.
				obj = null;
				tm = TouchMode.None;
				click = ClickState.None;
				break;
		}
	}

	public void showLevelNumber()
	{
		Debug.Log("showLevelNumber");
		GameObject go = GameObject.Find("Canvas/sticker/n");
		if ( go != null)
		{
			go.GetComponent<Text>().text = curLevelNum.ToString();
		}
	}

	/// <summary>
	/// Entries are keyed by object name. Saving the same object again overwrites its entry, and two
	/// objects with the same name share one. Invariant culture keeps "." as the decimal mark, so
	/// the comma separates the coordinates. For example, (1.5, -2) is stored as "1.5,-2", which
	/// parseStringToVector2 reads back.
	/// </summary>
	public void saveObjectState(GameObject o)
	{
		Debug.Log("saveObjectState " + o.name);
		lastState.SetField("hints", isHintsVisible ? 1 : 0);
		JSONObject objects = lastState.GetField("objects");
		if ( objects != null)
		{
			JSONObject jo = new JSONObject();
			jo.AddField( "name", getObgectPath( o.transform ) );
			jo.AddField( "pos", string.Format(CultureInfo.InvariantCulture, "{0},{1}", o.transform.position.x, o.transform.position.y ) );
			jo.AddField( "angle", o.transform.rotation.eulerAngles.z );

			objects[o.name] = jo;
		}
	}

	/// <summary>
	/// Walks up the parents, prepending each name. "gear" under "elements" under root "level" gives
	/// "level/elements/gear", the slash form that restoreState passes to GameObject.Find.
	/// </summary>
	public string getObgectPath( Transform o )
	{
		string path = o.gameObject.name;
		Transform tmp = o;
		while (( tmp = o.parent ) != null )
		{
			path = tmp.gameObject.name + "/" + path;
			o = tmp;
		}
		return path;
	}


	public void restoreState()
	{
		Debug.Log("restoreState");
		// A missing key gives an empty string. "null" is also treated as no state.
		string data = PlayerPrefs.GetString("lastState");
		if ( ! isDemoMode )
		if ( data != string.Empty && data != "null" )
		{
				lastState = new JSONObject(data);
				// Hints and remaining time are restored from any saved state. Object positions are
				// applied only when the saved level matches this one and has objects.
				isHintsVisible = lastState.GetField("hints").i == 1;
				levelTimeLive = (int)lastState.GetField("levelTimeLive").i;
				showTimer( levelTimeLive );

				showHints(isHintsVisible);

				if ( lastState.GetField("level").i == curLevelNum
				    && lastState.GetField("objects").Count > 0 )
				{
					foreach (JSONObject jo in lastState.GetField("objects").list ) 
					{
						Debug.Log(jo.ToString());
						GameObject go = GameObject.Find( jo.GetField("name").str );
						Vector2 pos = parseStringToVector2( jo.GetField("pos").str);
						go.transform.position = pos;
						go.transform.rotation = Quaternion.Euler(0, 0, jo.GetField("angle").f); 
					}
				}
		}
	}

	/// <summary>
	/// Strips parentheses and spaces, so both "1.5,-2" and "(1.5, -2)" parse. Only the first two
	/// comma parts are used.
	/// </summary>
	public Vector2 parseStringToVector2(string s)
	{
		s = s.Replace("(",string.Empty).Replace(")",string.Empty).Replace(" ", string.Empty);
		string[] split = s.Split(new char[] { ',' });
		Vector2 v = new Vector2(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture) );
		return v;
	}

	public void resetState()
	{
		// Without the key, the next Start restores nothing.
		PlayerPrefs.DeleteKey("lastState");
	}

	public void saveState()
	{
		// The remaining time is stored at save time, so a reload resumes the countdown instead of
		// restarting it.
		lastState.SetField("levelTimeLive", levelTimeLive);
		PlayerPrefs.SetString("lastState",lastState.ToString() );
	}

	/// <summary>
	/// Each run waits one second, decrements and starts a fresh coroutine instead of looping. timer
	/// is reassigned before each start, so it refers to the live one. At zero no new coroutine is
	/// started and the level fails.
	/// </summary>
	public IEnumerator startTimer()
	{
		yield return new WaitForSeconds(1);
		levelTimeLive--;
		showTimer(levelTimeLive);

		if ( levelTimeLive <= 0 )
		{
			levelFailed();
		}
		else
		{
			timer = startTimer();
			StartCoroutine( timer );
		}
	}

	public void showTimer(float v)
	{
		// The value is truncated to whole seconds first. 125.7 becomes 125, shown as "02:05".
		int mtl = (int)v / 60;
		int stl = (int)v % 60;

		if (lbTimer != null)
		{
			lbTimer.text = string.Format("{0:00}:{1:00}",mtl, stl);
		}
	}

	public void starDone(int n)
	{
		starsCount += n;
		Debug.Log("Stars cnt: " + starsCount);
	}

	/// <summary>
	/// isStarted and isBlocked make later start, hint and pick input do nothing. isFailed, which
	/// stops marker moves and completion, is set only when dlg2 exists.
	/// </summary>
	public void levelFailed()
	{
		resetState();
		isStarted = true;
		isBlocked = true;
		Debug.Log("LEVEL FAILED!!!!");
		if ( dlg2 != null )
		{
			isFailed = true;
			dlg2.show(true);
		}
	}

	public void levelCompleted()
	{
		resetState();
		// Without dlg, or after a failure, nothing is recorded. resetState has already run either
		// way.
		if ( dlg != null && ! isFailed )
		{
			isStarted = true;
			isBlocked = true;
			if ( timer != null ) StopCoroutine(timer);
			dlg.show(true, starsCount);

			JSONObject jo = LevelsData.getLevelInfo( curLevelNum );
			if ( jo != null )
			{
				// The star count overwrites the stored one. The next level is unlocked when its
				// number is within levelsCount, so levels are expected to be numbered 1..count.
				jo.SetField("starsCnt", starsCount);
				if ( curLevelNum + 1 <= LevelsData.levelsCount )
				{
					jo = LevelsData.getLevelInfo( curLevelNum + 1 );
					jo.SetField("locked",0);
				}
				LevelsData.saveConfig();
			}
		}
	}

	/// <summary>
	/// Only direct children of "elements" are notified. Children without an element component are
	/// skipped.
	/// </summary>
	public void setStartedForElements()
	{
		Debug.Log("setStartedForElements");
		GameObject elems = GameObject.Find("elements");
		for (int i = 0; i < elems.transform.childCount; ++i) 
		{
			GameObject o = elems.transform.GetChild (i).gameObject;
			Debug.Log (o.name + " " + o.GetType());
			element e = o.GetComponent<element>();
			if ( e != null) e.onLevelStart();
		}
	}

	/// <summary>
	/// Each direct child of "hints" needs a SpriteRenderer. Alpha switches between 1 and 0.
	/// </summary>
	public void showHints(bool f)
	{
		GameObject hints = GameObject.Find("hints");
		if ( hints != null ) {
			for (int i = 0; i < hints.transform.childCount; ++i) 
			{
				GameObject o = hints.transform.GetChild (i).gameObject;
				o.GetComponent<SpriteRenderer>().color = new Color(1,1,1, f ? 1 : 0);
			}
		}
	}

	public void restartScene() 
	{
		Debug.Log("restartScene");
		// Saving first lets the reloaded scene restore positions, hints and remaining time.
		saveState();
		Application.LoadLevel("level" + curLevelNum.ToString());
	}


	/// <summary>
	/// true shows the stop icon and hides the start icon. false does the reverse.
	/// </summary>
	public void changeStartButtonState(bool f)
	{
		Color c = new Color(1,1,1,1);
		c.a = f ? 0 : 1;
		imgBtnStart.color = c;
		c.a = f ?  1 : 0;
		imgBtnStop.color = c;
	}

	public void onStartClick()
	{
		if (! isBlocked ) 
		{
			// The first click saves positions before the run, launches the ball and shows stop.
			// The second click reloads the scene, and restoreState then puts objects back where
			// they were saved.
			if ( ! isStarted ) 
			{
				saveState();
				start.resetBall();
				start.run();
				setStartedForElements();
				isStarted = !isStarted;
				changeStartButtonState(isStarted);
				if ( onStart != null ) onStart();
			}
			else
			{
				restartScene();
			}
		}
	}

	public void onHintClick()
	{
		Debug.Log("onHintClick");
		if ( ! isBlocked )
		{
			isHintsVisible = !isHintsVisible;
			showHints(isHintsVisible);

			lastState.SetField("hints", isHintsVisible ? 1 : 0);
			// The hint toggle is stored at once, so it survives a restart.
			saveState();
		}
	}

	public void onHomeClick()
	{
		isClosed = true;
		resetState();
		Initiate.Fade("levels", Color.black, 3);
	}
	/// <summary>
	/// The dialog buttons act only while their dialog is visible.
	/// </summary>
	public void onLevelsClick()
	{
		if ( dlg.isVisible() ) onHomeClick();
	}

	public void onLevelsClick2()
	{
		if ( dlg2.isVisible() ) onHomeClick();
	}
	
	/// <summary>
	/// Unlike restartScene, this clears the saved state, so the level starts fresh.
	/// </summary>
	public void onRestartClick()
	{
		resetState();
		Initiate.Fade("level" + curLevelNum, Color.black, 3);
	}

	public void onRestartLevelClick()
	{
		if ( dlg.isVisible() ) onRestartClick();
	}
	
	public void onRestartLevelClick2()
	{
		if ( dlg2.isVisible() ) onRestartClick();
	}

	public void onNextLevelClick()
	{
		if ( dlg.isVisible() )
		{
			Debug.Log("onNextLevelClick");
			// On the last level nothing happens. The stored number is what Start reads in the next
			// scene.
			if ( curLevelNum + 1 <= LevelsData.levelsCount )
			{
				resetState();
				//сохраним тек. лэвел, чтоб при ресете сцены получить его
				int nextLevelNum = curLevelNum + 1;
				PlayerPrefs.SetInt("CurrentLevel",nextLevelNum );
				Initiate.Fade("level" + nextLevelNum, Color.black, 3);
			}
		}
	}
}
