/*
 * A MonoBehaviour whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class Level6MakeUp : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
