// Stand-in for the iTween plug-in (not the plug-in): MoveTo, MoveAdd and ScaleTo run as a tween
// component on the target, linear over the given time in game frames, then send oncomplete to
// oncompletetarget (or the target). Stop removes the target's tweens.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 _from, _to;
    bool _scale;
    float _time, _elapsed;
    string _onComplete;
    GameObject _onCompleteTarget;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, (Vector3)args["position"]);
    }

    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Vector3 amount = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z"));
        Launch(target, args, false, target.transform.position + amount);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true, (Vector3)args["scale"]);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
    }

    static float Get(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;
    }

    static void Launch(GameObject target, Hashtable args, bool scale, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._scale = scale;
        tween._from = scale ? target.transform.localScale : target.transform.position;
        tween._to = to;
        tween._time = Get(args, "time");
        tween._onComplete = args["oncomplete"] as string;
        tween._onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
    }

    void Update()
    {
        _elapsed += Time.deltaTime;
        float k = _time <= 0 ? 1 : Math.Min(_elapsed / _time, 1);
        Vector3 v = _from + (_to - _from) * k;
        if (_scale) transform.localScale = v;
        else transform.position = v;
        if (k < 1) return;
        Destroy(this);
        if (_onComplete != null) _onCompleteTarget.SendMessage(_onComplete);
    }
}
