/*
 * Holds an image and a string payload; Start and Update are empty.
 */
using UnityEngine;

public class InvObject : MonoBehaviour {
	
	public Texture2D image;
	
	public string invData;
	
	void Start(){
		
	}
	
	void Update(){
		
	}
}
