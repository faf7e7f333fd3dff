using UnityEngine;

/// <summary>
/// Holds only the killMe flag.
/// </summary>
public class DustCloud : MonoBehaviour
{



	public bool killMe;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
