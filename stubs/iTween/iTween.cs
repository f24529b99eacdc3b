// Stand-in for iTween: a call adds an iTween component to its target, which animates it each frame and removes itself when done.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount, applied;
    float time, elapsed;

    // Shakes the object about where it is with a fading spring, moving it in its own space.
    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        var tween = target.AddComponent<iTween>();
        tween.amount = amount;
        tween.time = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        var offset = p >= 1f ? Vector3.zero : amount * (float)(System.Math.Pow(2, -10 * p) * System.Math.Sin(p * 2 * System.Math.PI / 0.3));
        transform.Translate(offset - applied);
        applied = offset;
        if (p >= 1f) Destroy(this);
    }
}
