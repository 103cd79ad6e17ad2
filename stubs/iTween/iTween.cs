// Stand-in for the iTween plug-in: MoveTo and RotateTo as the game calls them, moving and turning the object
// over the given time in the player loop (a component on the target that removes itself when done).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCubic, easeOutExpo }

    bool rotate, local;
    Vector3 from, to;
    float time, elapsed;
    EaseType ease = EaseType.easeOutExpo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Keys: position or x/y/z, time (seconds), islocal, easetype.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false, "position"); }

    /// <summary>Keys: rotation (Euler angles) or x/y/z, time (seconds), islocal, easetype.</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true, "rotation"); }

    /// <summary>
    /// Keys other than these, such as delay or oncomplete, are ignored in this stub, unlike iTween,
    /// which honours them.
    /// </summary>
    static void Launch(GameObject target, Hashtable args, bool rotate, string vectorKey)
    {
        Hashtable options = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        foreach (iTween old in target.GetComponents<iTween>()) if (old.rotate == rotate) Destroy(old);
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.local = options.ContainsKey("islocal") && (bool)options["islocal"];
        tween.time = options.ContainsKey("time") ? Convert.ToSingle(options["time"]) : 1f;
        if (options.ContainsKey("easetype")) tween.ease = (EaseType)Enum.Parse(typeof(EaseType), options["easetype"].ToString());
        Transform t = target.transform;
        tween.from = rotate ? (tween.local ? t.localRotation : t.rotation).eulerAngles : tween.local ? t.localPosition : t.position;
        Vector3 to = options[vectorKey] is Vector3 v ? v : tween.from;
        if (options.ContainsKey("x")) to.x = Convert.ToSingle(options["x"]);
        if (options.ContainsKey("y")) to.y = Convert.ToSingle(options["y"]);
        if (options.ContainsKey("z")) to.z = Convert.ToSingle(options["z"]);
        tween.to = to;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        // Euler angles are interpolated component by component here, unlike iTween's RotateTo,
        // which turns the shortest way round.
        float e = ease == EaseType.linear ? k : ease == EaseType.easeOutCubic ? 1f - (1f - k) * (1f - k) * (1f - k) : k >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * k);
        Vector3 value = from + (to - from) * e;
        if (rotate && local) transform.localRotation = Quaternion.Euler(value);
        else if (rotate) transform.rotation = Quaternion.Euler(value);
        else if (local) transform.localPosition = value;
        else transform.position = value;
        if (k >= 1f) Destroy(this);
    }
}
