using UnityEngine;

public class LavaSpark : MonoBehaviour
{
    /// <summary>
    /// Set from outside; this script does nothing with it.
    /// </summary>
    public bool killMe = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
