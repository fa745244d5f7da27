// Stand-in for the iTween animation library: only the members this project calls. With no frames, a
// move ends at once where the object already stands, so MoveFrom leaves it there.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeOutSine, linear }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash.Add(args[i], args[i + 1]);
        return hash;
    }

    public static void MoveFrom(GameObject target, Hashtable args) { }
}
