// Plays the editor's part: builds in code what the game's scenes hold, plays frames at a fixed
// deltaTime, calls the scripts' public calls as the game's other scripts would and prints what changes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Fixed step of 0.25 s, so four frames make one second: show with count 2 covers 0.5 s and
	/// with count 10 covers 2.5 s.
	/// </summary>
	public const float deltaTime = 0.25f;

	static void Main () {
		WayManager agent = navigation ();
		Engine.frame (deltaTime);
		Console.WriteLine ("navigation: agent at " + agent.transform.position + ", destination (5.00, 0.00, 0.00) behind the wall");
		agent.setDestination (new Vector3 (5f, 0f, 0f));
		play (agent, 16);
		Console.WriteLine ("destination (5.00, 0.00, -5.00) in clear sight");
		agent.setDestination (new Vector3 (5f, 0f, -5f));
		play (agent, 4);

		Engine.clear ();
		Text[] texts;
		Timer timer = race (out texts);
		Engine.frame (deltaTime);
		timer.add (5f);
		show ("race: add(5) before tick, 0.5s", texts, 2);
		timer.tick ();
		show ("tick, 0.5s", texts, 2);
		timer.add (1.5f);
		show ("add(1.5), 0.5s", texts, 2);
		timer.add (-2.5f);
		show ("add(-2.5), 0.5s", texts, 2);
		timer.tock ();
		show ("tock, 0.5s", texts, 2);
		show ("2.5s more", texts, 10);
		// FindGameObjectsWithTag returns only active objects, and Single throws unless exactly one
		// is found, so this line needs the high scores canvas to be active by now.
		Console.WriteLine ("outputtime " + timer.outputtime + ", race canvas active " + timer.transform.GetChild (0).gameObject.activeSelf + ", high scores: " + GameObject.FindGameObjectsWithTag ("HighScores").Single ().name);

		Engine.clear ();
		Waves waves = sonar ();
		Engine.frame (deltaTime);
		waves.emitWave (1);
		frames (4);
		// The prefab is inactive and not found by tag, so Single expects exactly one active
		// emitted copy.
		GameObject wave = GameObject.FindGameObjectsWithTag ("Sonar").Single ();
		Console.WriteLine ("waves: emitWave(1), after 1s the wave is at " + wave.transform.position + ", scale " + wave.transform.localScale);
		waves.stopWave (1);
		// Only active objects are counted, so a copy that has been set inactive no longer counts.
		Console.WriteLine ("stopWave(1): waves in the scene " + GameObject.FindGameObjectsWithTag ("Sonar").Length);
	}

	static void play (WayManager agent, int count) {
		for (int i = 0; i < count; i++) {
			Engine.frame (deltaTime);
			Console.WriteLine ("  agent at " + agent.transform.position);
		}
	}

	static void frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.frame (deltaTime);
	}

	static void show (string step, Text[] texts, int count) {
		frames (count);
		// Only texts that are enabled and active in the hierarchy are printed, so texts switched
		// off by the scripts drop out of the line.
		Console.WriteLine (step + ": " + string.Join (" | ", texts.Where (t => t.enabled && t.gameObject.activeInHierarchy).Select (t => t.gameObject.name + " " + t.text)));
	}

	/// <summary>
	/// The world position is set before the parent, and Unity's parent setter keeps world position,
	/// so the position given stays in world space even under a parent.
	/// </summary>
	static GameObject place (string name, Vector3 position, Transform parent = null) {
		GameObject o = new GameObject (name);
		o.transform.position = position;
		o.transform.parent = parent;
		return o;
	}

	// A wall between the agent and (5, 0, 0); waypoints A and B go round it, C sits behind it.
	public static WayManager navigation () {
		GameObject wall = place ("Wall", new Vector3 ());
		wall.tag = "Enviroment";
		wall.transform.localScale = new Vector3 (1f, 2f, 6f);
		wall.AddComponent<BoxCollider> ();
		// The wall's box spans x from -0.5 to 0.5 and z from -3 to 3, so the two waypoints at z 4
		// pass beyond its end.
		foreach (Vector3 p in new[] { new Vector3 (-3f, 0f, 4f), new Vector3 (3f, 0f, 4f), new Vector3 (3f, 0f, 0f) }) {
			GameObject w = place ("Waypoint", p);
			w.tag = "Waypoint";
			w.AddComponent<Waypoint> ();
		}
		return place ("Agent", new Vector3 (-5f, 0f, 0f)).AddComponent<WayManager> ();
	}

	// Timer on the root; child 0 the race canvas with its eight texts in the order Timer indexes them.
	public static Timer race (out Text[] texts) {
		GameObject root = place ("Race", new Vector3 ());
		Transform canvas = place ("Canvas", new Vector3 (), root.transform).transform;
		string[] names = { "clock", "minus", "plus", "banner", "plus total", "minus total", "unused", "final" };
		// texts[i] carries names[i], so indices 1 to 3 are minus, plus and banner.
		texts = names.Select (n => place (n, new Vector3 (), canvas).AddComponent<Text> ()).ToArray ();
		for (int i = 1; i <= 3; i++)
			texts [i].gameObject.AddComponent<Disappear> ();
		Timer timer = root.AddComponent<Timer> ();
		timer.highScoresCanvas = place ("HighScores", new Vector3 ());
		timer.highScoresCanvas.tag = "HighScores";
		// Starts inactive, so the tag search at the end of the race finds it only once it has been
		// activated.
		timer.highScoresCanvas.SetActive (false);
		return timer;
	}

	// Two children with a Wave each, sending copies of an inactive sonar prefab.
	public static Waves sonar () {
		GameObject prefab = place ("Sonar", new Vector3 ());
		prefab.tag = "Sonar";
		prefab.AddComponent<SonarEffect> ();
		// Kept inactive so the template itself is not found by FindGameObjectsWithTag.
		prefab.SetActive (false);
		GameObject waves = place ("Waves", new Vector3 ());
		for (int i = 0; i < 2; i++)
			place ("Wave " + i, new Vector3 (10f * i, 0f, 5f), waves.transform).AddComponent<Wave> ().sonar = prefab;
		return waves.AddComponent<Waves> ();
	}
}
