/*
 * Tints the object once at start: red and green are random from 0.1 to 1, and blue is full.
 */
using UnityEngine;

public class RandomColour : MonoBehaviour {

	
	void Start () {
	
		gameObject.renderer.material.color = new Color(Random.Range(0.1f,1), Random.Range(0.1f,1), 1);

	}
	
	void Update () {
	
	}
}
