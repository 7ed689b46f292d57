/*
 * Sets sprite draw order for a level scene once. Awake calls PerformSorting, which finds fixed
 * named roots and writes one public layer value into every SpriteRenderer beneath each root, then
 * destroys its host object. Higher values draw on top, so the background at -30 sits behind
 * everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortingManager : MonoBehaviour {

	/// <summary>
	/// With no initializer this is 0, which places body sprites between physical pickups at -10 and
	/// wheels at 1.
	/// </summary>
	public int Traktor;
	public int Background = -30;
	public int ObjectsBack = -20;
	public int PhysicalPickups = -10;
	public int TrktorWheels = 1;
	public int GroundTiles = 10;
	public int Pickups = 20;
	public int ObjectsFront = 30;

	// Use this for initialization
	void Awake () {
		PerformSorting();
		// This destroys the whole host object, so the sorting runs only once per scene load.
		Destroy(this.gameObject);
	}
	
	public void PerformSorting() {
		GameObject go;
		List<SpriteRenderer> list;
		
		// Each root must exist and be active; otherwise Find gives null and the next line throws.
		go = GameObject.Find("traktor");
		list = new List<SpriteRenderer>(go.GetComponentsInChildren<SpriteRenderer>());
		foreach (SpriteRenderer sr in list) {
			sr.sortingOrder = Traktor;
		}

		// A sprite found under two roots keeps the value from whichever loop runs later.
		go = GameObject.Find("wheels");
		list = new List<SpriteRenderer>(go.GetComponentsInChildren<SpriteRenderer>());
		foreach (SpriteRenderer sr in list) {
			sr.sortingOrder = TrktorWheels;
		}
		
		go = GameObject.Find("background");
		list = new List<SpriteRenderer>(go.GetComponentsInChildren<SpriteRenderer>());
		foreach (SpriteRenderer sr in list) {
			sr.sortingOrder = Background;
		}
		
		go = GameObject.Find("level/ground_tiles");
		list = new List<SpriteRenderer>(go.GetComponentsInChildren<SpriteRenderer>());
		foreach (SpriteRenderer sr in list) {
			sr.sortingOrder = GroundTiles;
		}
		
		go = GameObject.Find("level/objects_front");
		list = new List<SpriteRenderer>(go.GetComponentsInChildren<SpriteRenderer>());
		foreach (SpriteRenderer sr in list) {
			sr.sortingOrder = ObjectsFront;
		}
		
		go = GameObject.Find("level/objects_back");
		list = new List<SpriteRenderer>(go.GetComponentsInChildren<SpriteRenderer>());
		foreach (SpriteRenderer sr in list) {
			sr.sortingOrder = ObjectsBack;
		}
		
		go = GameObject.Find("level/pickups");
		list = new List<SpriteRenderer>(go.GetComponentsInChildren<SpriteRenderer>());
		foreach (SpriteRenderer sr in list) {
			sr.sortingOrder = Pickups;
		}
		
		go = GameObject.Find("level/physical_pickups");
		list = new List<SpriteRenderer>(go.GetComponentsInChildren<SpriteRenderer>());
		foreach (SpriteRenderer sr in list) {
			sr.sortingOrder = PhysicalPickups;
		}
	}
}
