/*
 * Component whose Start and Update are empty, so it adds no behavior.
 */
using UnityEngine;

public class SoilderCOllider : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
