using UnityEngine;

/// <summary>
/// Placeholder component whose Start and Update do nothing.
/// </summary>
public class FrontMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
