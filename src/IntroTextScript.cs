/*
 * Sets text on a tk2d text mesh and, once marked to die off screen, destroys its object after it
 * has been visible and then leaves view.
 */
using UnityEngine;

public class IntroTextScript : MonoBehaviour
{
    public tk2dTextMesh textMesh;
    public tk2dFontData highScoreFont;
    private bool hasBeenSeen = false;
    private bool isScoreText = false;
    private bool dieWhenOffScreen = false;

    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        if (renderer.isVisible)
        {
            hasBeenSeen = true;
        }

        // Requiring hasBeenSeen keeps an object that starts off screen alive until it has been
        // shown at least once.
        if (!renderer.isVisible && hasBeenSeen && dieWhenOffScreen)
        {
            Destroy(gameObject);
        }
    }

    public void setText(string text)
    {
        textMesh.text = text;
        textMesh.Commit();
    }

    /// <summary>
    /// Changing the font needs Commit for the mesh to rebuild, and score text is always marked to
    /// die off screen.
    /// </summary>
    public void setScoreText()
    {
        textMesh.font = highScoreFont;
        textMesh.Commit();
        isScoreText = true;
        dieWhenOffScreen = true;
    }

    public void setDieWhenOffScreen()
    {
        dieWhenOffScreen = true;
    }
}
