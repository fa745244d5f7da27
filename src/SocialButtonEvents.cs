using UnityEngine;

/// <summary>
/// Opens the game's pages on Twitter, Facebook and YouTube.
/// </summary>
public class SocialButtonEvents : MonoBehaviour
{
    public static SocialButtonEvents Instance;
    public string twitterUrl, facebookUrl, youtubeUrl;

    void Awake()
    {
        Instance = this;
    }

    public void Follow()
    {
        Application.OpenURL(twitterUrl);
    }

    public void LikeGame()
    {
        Application.OpenURL(facebookUrl);
    }

    public void Subscribe()
    {
        Application.OpenURL(youtubeUrl);
    }
}
