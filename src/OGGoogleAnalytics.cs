using Firebase;

#if UNITY_IOS
using Firebase.Analytics;
#endif
using UnityEngine;

public class OGGoogleAnalytics : BasePlugin, IOGGoogleAnalytics
{
	Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
	
	public override void Init()
	{}

	public void SetAnalyticsEnable( bool isEnable )
	{

	}

	public void SetCurrentScreen( string currentScreenName, string currentClassName )
	{

	}

	public void SetUserId( string userId )
	{

	}

	public void SetUserProperty( string propertyName, string propertyValue)
	{

	}

	public void LogEmptyEvent( string eventName )
	{

	}

    public void LogIntParameterEvent(string eventName, string parameterName, int parameterValue)
    {

    }

    public void LogFloatParameterEvent(string eventName, string parameterName, float parameterValue)
    {

    }

    public override void _RegisterBackdoor()
	{}
}
