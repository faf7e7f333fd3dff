/*
 * Pins the coin counter to its anchor, refreshes its text only when the coin total changes, and
 * reports its left edge for the store title layout.
 */
using UnityEngine;

public class StoreCoinDisplayScript : MonoBehaviour {

    private InfoHolder infoHolder;

    public GameObject anchor;
    public tk2dTextMesh text;

    /// <summary>
    /// Starts at -1 so the first Update writes the text for any total other than -1.
    /// </summary>
    private float prevFrameTotalCoins = -1;
	void Start ()
	{
	    infoHolder = GameObject.Find("infoHolder").GetComponent<InfoHolder>();
	}

    //Update is called once per frame
    void Update()
    {
        transform.position = anchor.transform.position;

        if (infoHolder.TotalCoins != prevFrameTotalCoins)
        {
            text.text = infoHolder.TotalCoins.ToString();
            // Commit applies the new text to the mesh.
            text.Commit();
        }

        prevFrameTotalCoins = infoHolder.TotalCoins;
    }

    public float getLeftBorder()
    {
        return text.gameObject.renderer.bounds.center.x - text.gameObject.renderer.bounds.size.x / 2;
    }
}
