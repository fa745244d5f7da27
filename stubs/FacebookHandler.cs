// Stand-in for the Facebook service: nothing is posted, a share is only logged.
using UnityEngine;

public class FacebookHandler : MonoBehaviour
{
    public static FacebookHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Share()
    {
        Debug.Log("Shared on Facebook");
    }
}
