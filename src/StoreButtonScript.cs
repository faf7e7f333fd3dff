using UnityEngine;

/// <summary>
/// The end screen's store button. Its tk2dButton, on the same object, sends the click.
/// </summary>
public class StoreButtonScript : MonoBehaviour
{
	/// <summary>Called when the end screen opens: the button starts in its up look.</summary>
	public void reset()
	{
		GetComponent<tk2dButton>().refresh();
	}
}
