/*
 * Plays a one-shot aura burst at a point. setup places it and caches the two sprites. Update
 * lowers alpha from 0.5 at 1.2 per second and feeds alpha, with range alphaStart to 0, to
 * BasicInfo.map for a scale of 1 to 5 and an angle of 0 to π. Both auras take that scale and fade,
 * and the moving one also rotates. The object destroys itself when alpha reaches 0.
 */
using UnityEngine;

public class ItemFlash : MonoBehaviour
{
    private float alphaStart;
    private float alpha;
    private float fadeSpeed;
    private float scale;
    private float angle;

    public GameObject auraStill;
    public GameObject auraMoving;
    private tk2dSprite auraStillSprite;
    private tk2dSprite auraMovingSprite;

    /// <summary>
    /// Must run before the first Update, which uses the cached sprites.
    /// </summary>
    public void setup(float x, float y)
    {
        transform.position = new Vector3(x, y, 0f);
        alphaStart = 0.5f;
        alpha = alphaStart;
        fadeSpeed = 1.2f;
        auraStillSprite = auraStill.GetComponent<tk2dSprite>();
        auraMovingSprite = auraMoving.GetComponent<tk2dSprite>();
    }

    void Update()
    {
        // From 0.5 at 1.2 per second, alpha reaches 0 after about 0.42 seconds.
        alpha -= fadeSpeed * Time.deltaTime;

        scale = BasicInfo.map(alpha, alphaStart, 0f, 1f, 5f, false);
        angle = BasicInfo.map(alpha, alphaStart, 0f, 0f, Mathf.PI, false);

        auraMoving.transform.localScale = new Vector3(scale, scale, scale);
        // Keeps this object's x and y rotation and converts the angle from radians, since
        // eulerAngles are in degrees.
        auraMoving.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y,
            angle * Mathf.Rad2Deg);
        // Clamping keeps the colour alpha in 0 to 1 when the last frame drives alpha below zero.
        auraMovingSprite.color = new Color(1f, 1f, 1f, Mathf.Clamp(alpha, 0f, 1f));

        auraStill.transform.localScale = new Vector3(scale, scale, scale);
        auraStillSprite.color = new Color(1f, 1f, 1f, Mathf.Clamp(alpha, 0f, 1f));

        if (alpha <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
