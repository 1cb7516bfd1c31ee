// Stand-in for the iTween plug-in: moves a position or scales a localScale from where it is to the
// target over the given seconds, linearly, through the frame loop.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;
    private bool scale;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Begin(target, position, time, false);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Begin(target, scale, time, true);
    }

    /// <summary>
    /// One tween runs on an object at a time: a new one replaces the one under way.
    /// </summary>
    private static void Begin(GameObject target, Vector3 to, float time, bool scale)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = scale ? target.transform.localScale : target.transform.position;
        tween.to = to;
        tween.duration = time;
        tween.elapsed = 0;
        tween.scale = scale;
    }

    private void Update()
    {
        if (elapsed >= duration)
        {
            return;
        }
        elapsed += Time.deltaTime;
        Vector3 value = from + (to - from) * Math.Min(elapsed / duration, 1f);
        if (scale)
        {
            transform.localScale = value;
        }
        else
        {
            transform.position = value;
        }
    }
}
