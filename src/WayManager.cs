/*
 * Walks this object to a chosen point. setDestination tests the straight line for walls tagged
 * "Enviroment". If the line is clear, Update just moves there. If it is blocked, the next Update
 * picks the nearest waypoint visible from the agent and from the destination, and runs a
 * depth-first search over waypoint neighbors into completePath. The agent then steps through that
 * path one waypoint at a time before the final leg. Waypoints are gathered by tag once in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WayManager : MonoBehaviour {
	public float movementSpeed = 5f;
	public string tag = "Waypoint";
	
	Waypoint[] allWaypoints;
	private Vector3 destination = new Vector3();
	/// <summary>
	/// destinationSet means a target is pending or active; pathCalculated means the agent may move
	/// toward nextPoint.
	/// </summary>
	bool destinationSet;
	bool pathCalculated;
	Stack<Waypoint> completePath = new Stack<Waypoint>();
	private Vector3 nextPoint;
	
	// Use this for initialization
	void Start () {
		GameObject[] sWaypoints;
		sWaypoints = GameObject.FindGameObjectsWithTag(tag);
		allWaypoints = new Waypoint[sWaypoints.Length];
		
		for(int i = 0; i < sWaypoints.Length; i++){
			allWaypoints[i] = sWaypoints[i].GetComponent<Waypoint>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (destinationSet && !pathCalculated) {
			Waypoint from = getClosestAccessible(gameObject.transform.position);
			Waypoint to = getClosestAccessible(destination);
			// With no waypoint in sight of the agent or of the destination, it stays where it is.
			if (from == null || to == null) {
				destinationSet = false;
				return;
			}
			nextPoint = from.getPosition ();
			// With no route between them, it stays too.
			destinationSet = findPath(from,to);

			pathCalculated = destinationSet;
		} 

		if(pathCalculated){
			gameObject.transform.LookAt(nextPoint);
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, nextPoint, movementSpeed * Time.deltaTime);

			// Within 0.5 units of nextPoint the next waypoint is popped; once the stack is empty
			// the agent heads for the destination and keeps that target.
			if(Vector3.Distance(nextPoint, gameObject.transform.position) < 0.5f){
				if(completePath.Count > 0){
					nextPoint = completePath.Pop().getPosition();
				}
				else{
					nextPoint = destination;
				}
			}
		}
	}

	Waypoint getClosestAccessible(Vector3 pos){
		// Starts at 1000, so a waypoint 1000 units or more away is never chosen; returns null when
		// nothing qualifies.
		float minDist = 1000f;
		Waypoint minPoint = null;

		foreach(Waypoint w in allWaypoints){
			Vector3 b = w.getPosition();
			
			float dist = Vector3.Distance(pos,b);
			
			// A waypoint is rejected only if some hit along the segment carries the "Enviroment"
			// tag; other colliders do not block.
			RaycastHit[] hit = Physics.RaycastAll (pos, b - pos, dist);
			if (hit.Length == 0 && dist < minDist) {
				minPoint = w;
				minDist = dist;
			} else {
				int hitWalls = 0;
				foreach (RaycastHit h in hit) {
					if(h.transform.gameObject.tag.Equals("Enviroment")){
						hitWalls++;
						break;
					}
				}
				if(hitWalls == 0 && dist < minDist){
					minPoint = w;
					minDist = dist;
				}
			}
		}
		return minPoint;
	}
	
	bool findPath(Waypoint from, Waypoint to){
		bool[] visited = new bool[allWaypoints.Length];
		completePath = new Stack<Waypoint>();
		for(int i = 0; i < allWaypoints.Length; i++)
			visited[i] = false;
		if(path(visited, from, to) != null) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Depth-first search with visited indexed by position in allWaypoints, matched by ID, and
	/// unmarked again on backtrack. On success each waypoint is pushed while unwinding, so the
	/// target goes in first and the start ends on top, and pops then follow the route in order. The
	/// first route reached is kept, not the shortest.
	/// </summary>
	Waypoint path(bool[] visited, Waypoint from, Waypoint to){
		
		if(from.getID () == to.getID()){
			completePath.Push(from);
			return from;
		}
		
		Waypoint[] neighbors = from.getNeighbors();
		
		for(int fromIndex = 0; fromIndex < allWaypoints.Length; fromIndex++)
			if(!visited[fromIndex] && from.getID () == allWaypoints[fromIndex].getID()){
				visited[fromIndex] = true;
				foreach(Waypoint w in neighbors)
					for(int neighb = 0; neighb < allWaypoints.Length; neighb++)
						if(w.getID () == allWaypoints[neighb].getID() && !visited[neighb]){
							Waypoint worked = path(visited, w, to);
							if(worked != null){
								completePath.Push(from);
								return from;
							}
						}
				visited[fromIndex] = false;
			}
		return null;
	}
	
	public void setDestination(Vector3 destin){
		Vector3 a = transform.position;
		float dist = Vector3.Distance(a,destin);
		RaycastHit[] hit = Physics.RaycastAll (a, destin - a, dist);
		int hitWalls = 0;
		foreach (RaycastHit h in hit) {
			if (h.transform.gameObject.tag.Equals ("Enviroment")) {
				hitWalls++;
				break;		
			} 
		}

		// Clear line of sight skips the waypoint search entirely and drops any earlier route.
		if (hitWalls == 0) {
			destinationSet = true;
			pathCalculated = true;
			destination = destin;
			nextPoint = destin;
			completePath.Clear();
		} else {
			destinationSet = true;
			destination = destin;
			pathCalculated = false;
		}

	}
}
