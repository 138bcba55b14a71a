/// <summary>
/// Analytics contract for switching collection on or off, naming the current screen and user,
/// setting user properties, and logging events with no parameter or one int or float parameter.
/// </summary>
public interface IOGGoogleAnalytics
{
    void SetAnalyticsEnable(bool isEnable);

    void SetCurrentScreen(string currentScreenName, string currentClassName);

    void SetUserId(string userId);

    void SetUserProperty(string propertyName, string propertyValue);

    void LogEmptyEvent(string eventName);

    void LogIntParameterEvent(string eventName, string parameterName, int parameterValue);

    void LogFloatParameterEvent(string eventName, string parameterName, float parameterValue);
}
