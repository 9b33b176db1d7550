/*
 * Each waypoint takes a sequential ID from a static counter in Start and records every same-tagged
 * object it can see, with the distance to it. countReachable sizes the arrays and addAllReachable
 * fills them using the identical test, so both must stay in step.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour{
	private static int instances = 0;
	public int ID;
	private Waypoint[] neighbors;
	private float[] distances;
	bool first = true;
	
	private static int getAndIncrease(){
		return instances++;
	}
	
	// Use this for initialization
	void Start () {
		ID = getAndIncrease();
		GameObject[] possible = findAll();
		int reachable = countReachable(possible);
		neighbors = new Waypoint[reachable];
		distances = new float[reachable];
		addAllReachable(possible);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public Vector3 getPosition(){
		return transform.position;
	}
	
	public Waypoint[] getNeighbors(){
		return neighbors;
	}
	
	public int getID(){
		return ID;
	}
	
	GameObject[] findAll(){
		return GameObject.FindGameObjectsWithTag(gameObject.tag);
	}
	
	int countReachable(GameObject[] possible){
		int reachable = 0;
		foreach(GameObject point in possible){
			Vector3 a = transform.position;
			Vector3 b = point.transform.position;
			if(a.Equals(b))
				continue;
			RaycastHit hit;
			Ray ray = new Ray(a, b - a);
			// Counts as reachable when the ray hits nothing or its first hit is no nearer than the
			// other point; any collider blocks, not only tagged walls. Points at the same
			// position, including itself, are skipped.
			if(Physics.Raycast(ray, out hit))
				if(Vector3.Distance(a, b) > hit.distance)
					continue;
			reachable++;
		}
		return reachable;
	}
	
	void addAllReachable(GameObject[] possible){
		int reachable = 0;
		foreach(GameObject point in possible){
			Vector3 a = transform.position;
			Vector3 b = point.transform.position;
			if(a.Equals(b))
				continue;
			float dist = Vector3.Distance(a,b);
			RaycastHit hit;
			Ray ray = new Ray(a, b - a);
			if(Physics.Raycast(ray, out hit))
				if(dist > hit.distance)
					continue;
			neighbors[reachable] = point.GetComponent<Waypoint>();
			distances[reachable] = dist;
			reachable++;
		}
	}
}
