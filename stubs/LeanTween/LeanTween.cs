// Stand-in for LeanTween: moves run each frame by a "~LeanTween" runner object.
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    sealed class Move { public GameObject target; public Vector3 from, to; public float time, elapsed; public bool started; }

    static readonly List<Move> moves = new List<Move>();
    static LeanTween runner;

    // Moves the object's world position in a straight line, at even speed, from where it is on the next frame.
    public static void move(GameObject gameObject, Vector3 to, float time)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        moves.Add(new Move { target = gameObject, to = to, time = time });
    }

    void Update()
    {
        foreach (var m in moves.ToArray())
        {
            if (m.target == null) { moves.Remove(m); continue; }
            if (!m.started) { m.started = true; m.from = m.target.transform.position; }
            m.elapsed += Time.deltaTime;
            float t = m.time > 0f ? Mathf.Clamp01(m.elapsed / m.time) : 1f;
            m.target.transform.position = m.from + (m.to - m.from) * t;
            if (t >= 1f) moves.Remove(m);
        }
    }

    void OnDestroy() { if (runner == this) moves.Clear(); }
}
