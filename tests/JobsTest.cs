/*
 * Tests run the engine's frame loop over scenes that Scenes builds. They check that an agent walks
 * round a wall and then straight, that a timer's texts and high scores follow tick and tock, and
 * that a sonar wave grows from its child and stops. Each test starts from an empty scene and no
 * pending coroutines.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests share the engine's one scene in turn.
public class JobsTest {
	public JobsTest () {
		// xUnit makes a new instance for every test, so this empties the shared scene before each
		// one; without it, objects from an earlier test would still take Start and Update.
		Engine.clear ();
	}

	static void frames (int count) {
		// Every frame advances Time.deltaTime and coroutine waits by the same fixed step.
		for (int i = 0; i < count; i++)
			Engine.frame (Scenes.deltaTime);
	}

	[Fact]
	public void agentGoesRoundTheWallThenStraight () {
		WayManager agent = Scenes.navigation ();
		WayManager lost = new GameObject ("Lost").AddComponent<WayManager> ();
		lost.tag = "None";
		lost.transform.position = new Vector3 (-5f, 0f, -1f);
		// One frame first, so Start has run on every behaviour before any destination is set.
		frames (1);
		// No waypoint in sight: it stays, and nothing throws.
		lost.setDestination (new Vector3 (5f, 0f, 0f));
		// FindGameObjectsWithTag keeps the scene's creation order, so these indexes follow the
		// order in which the waypoints were built.
		Waypoint[] points = GameObject.FindGameObjectsWithTag ("Waypoint").Select (o => o.GetComponent<Waypoint> ()).ToArray ();
		Assert.DoesNotContain (points [2], points [0].getNeighbors ());
		Assert.Contains (points [2], points [1].getNeighbors ());

		agent.setDestination (new Vector3 (5f, 0f, 0f));
		for (int i = 0; i < 20; i++) {
			frames (1);
			Vector3 p = agent.transform.position;
			// Checked after each of the 20 frames, so a path that cuts through this box fails the
			// test.
			Assert.False (Math.Abs (p.x) <= 0.5f && Math.Abs (p.z) <= 3f, "inside the wall at " + p);
		}
		// Vector3 uses the struct's default field-by-field equality, so the agent must land
		// exactly on the destination.
		Assert.Equal (new Vector3 (5f, 0f, 0f), agent.transform.position);

		agent.setDestination (new Vector3 (5f, 0f, -5f));
		frames (1);
		// One frame moves the agent 1.25 units straight along z, with no detour.
		Assert.Equal (new Vector3 (5f, 0f, -1.25f), agent.transform.position);
		// The agent with no waypoint in sight has not moved.
		Assert.Equal (new Vector3 (-5f, 0f, -1f), lost.transform.position);

		// A route left half walked is dropped for a destination in clear sight.
		agent.setDestination (new Vector3 (-5f, 0f, 0f));
		frames (2);
		agent.setDestination (new Vector3 (5f, 0f, -5f));
		frames (6);
		Assert.Equal (new Vector3 (5f, 0f, -5f), agent.transform.position);
	}

	[Fact]
	public void raceRunsFromTickToHighScores () {
		Text[] texts;
		Timer timer = Scenes.race (out texts);
		frames (1);
		timer.add (5f);
		frames (1);
		// An add made before tick leaves the time at zero.
		Assert.Equal (0f, timer.getTime ());
		Assert.False (texts [2].enabled);

		timer.tick ();
		frames (2);
		timer.add (1.5f);
		timer.add (-2.5f);
		frames (1);
		Assert.Equal (new[] { "-0.25", "-2.5", "+1.5", "GO GO GO!", "1.50", "-2.50" }, texts.Take (6).Select (t => t.text));
		frames (1);
		Assert.False (texts [3].gameObject.activeSelf);
		Assert.True (texts [2].gameObject.activeSelf);
		frames (3);
		Assert.False (texts [2].gameObject.activeSelf);

		timer.tock ();
		Assert.Equal ("your time is: 0.75", texts [7].text);
		Assert.Equal ("FINISH", texts [3].text);
		frames (11);
		Assert.True (timer.transform.GetChild (0).gameObject.activeSelf);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("HighScores"));
		frames (1);
		Assert.False (timer.transform.GetChild (0).gameObject.activeSelf);
		Assert.Single (GameObject.FindGameObjectsWithTag ("HighScores"));
	}

	[Fact]
	public void waveGrowsFromItsChildAndStops () {
		Waves waves = Scenes.sonar ();
		frames (1);
		waves.emitWave (1);
		waves.stopWave (0);
		frames (2);
		GameObject wave = GameObject.FindGameObjectsWithTag ("Sonar").Single ();
		Assert.Equal (new Vector3 (10f, 0f, 5f), wave.transform.position);
		Assert.Equal (new Vector3 (26f, 26f, 26f), wave.transform.localScale);
		waves.stopWave (1);
		// FindGameObjectsWithTag leaves out inactive objects, so an empty result follows once the
		// wave is deactivated.
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Sonar"));
	}
}
