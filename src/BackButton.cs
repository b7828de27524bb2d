/*
 * Adds a behaviour whose Start and Update have empty bodies.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		
	}
}
