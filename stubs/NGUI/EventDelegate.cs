// Stand-in for NGUI's EventDelegate: a callback that buttons and tweens run.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public bool Execute()
    {
        if (callback == null) return false;
        callback();
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray()) d.Execute();
    }
}
