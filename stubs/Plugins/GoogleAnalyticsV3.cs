// Stand-in for the Google Analytics V3 plug-in: a persistent object of the Home scene that writes each event as a log line.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log($"Analytics {eventCategory}: {eventAction}, {eventLabel}, {value}");
    }
}
