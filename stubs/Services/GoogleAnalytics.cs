// Stands in for GoogleAnalytics.logScreen (a wrapper absent from the sources): the screen name goes to the log.
public static class GoogleAnalytics
{
    public static void logScreen(string screenName)
    {
        UnityEngine.Debug.Log("Analytics: " + screenName);
    }
}
