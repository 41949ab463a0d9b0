/*
 * Forwards game analytics events to a Flurry backend through a lazily found or created singleton
 * component. Awake starts the Flurry session with the inspector-set API keys and builds a prefix
 * from the bundle identifier. Start, which Unity runs after Awake, logs an init event that uses
 * that prefix. The p-methods log plain or timed events through the Analytics.Flurry singleton,
 * wrapping a single key-value pair as parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

public class LANRIDORFlurry : MonoBehaviour {
	
	private static LANRIDORFlurry _instance;
	
	public static LANRIDORFlurry Instance {
		get {
			// Reuses a component already in the scene before creating a new GameObject, so callers
			// always get a non-null instance.
			if( _instance == null )
			{
				_instance = FindObjectOfType<LANRIDORFlurry>();
				if( _instance == null )
				{
					GameObject obj = new GameObject( "LANRIDORFlurry" );
					_instance = obj.AddComponent<LANRIDORFlurry>();
				}
			}
			
			return _instance;
		}
	}
	
	private string appname;
	
	[SerializeField, Header("Flurry Settings")]
	private string _androidGooglePlayApiKey = string.Empty;
	[SerializeField]
	private string _iosFreeApiKey = string.Empty;
		
	void Awake()
	{
		Analytics.IAnalytics analytics = Analytics.MonoSingleton<Analytics.Flurry>.Instance;
		analytics.SetLogLevel( Analytics.LogLevel.All );
		analytics.StartSession( _iosFreeApiKey, _androidGooglePlayApiKey );

		appname = Application.bundleIdentifier;
			
		string[] parts = appname.Split(new char[] { '.' } );
			
		// The prefix is the third dot-separated segment plus a trailing space, so com.studio.game
		// gives "game "; an identifier with fewer than three segments throws here.
		appname = parts[2] +" ";
		
		UnityEngine.Debug.Log("<color=yellow><b><i>Flurry Prefix: </i></b></color><color=green><b>" + appname + "</b></color>");
	}
	
	
	public void pSetEventNameKeyVal( string name, string key, string val )
	{
		DebugFlurry( "pSetEventKeyVal > key = " + key + ", val = " +val + ", name = " +name );
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent( name, new Dictionary<string, string> { { key, val } } );
	}
	
	public void pSetEventKeyVal( string key, string val )
	{
		DebugFlurry( "pSetEventKeyVal > key = " + key + ", val = " +val );
		// The key doubles as the event name.
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent( key, new Dictionary<string, string> { { key, val } } );
	}
	
	public void pSetEventStr( string str )
	{
		DebugFlurry( "pSetEventStr > " + str );
		// The one string serves as event name, parameter key and value.
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent( str, new Dictionary<string, string> { { str, str } } );
	}
	
	public void pBeginTimedEvent( string str )
	{
		DebugFlurry( "pBeginTimedEvent > "+str );
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.BeginLogEvent( str );
	}
	
	public void pEndTimedEvent( string str )
	{
		DebugFlurry( "pEndTimedEvent > "+ str );
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.EndLogEvent( str );
	}
	
	// Use this for initialization
	void Start ()
	{
		Analytics.FlurryAndroid.SetLogEnabled( true );
		
		pSetEventStr( "Init Flurry for " + appname );
	}
	
	private void DebugFlurry( string str )
	{
	}
	
	/// <summary>
	/// Conditional removes calls to this method from builds where UNITY_EDITOR is not defined.
	/// </summary>
	[ Conditional( "UNITY_EDITOR" )]
	private void Assert( bool condition, string message, Object context )
	{
	    if( condition )
	        return;
	 
		UnityEngine.Debug.LogError( message, context );
	}
	
	[ Conditional( "UNITY_EDITOR" )]
	private void AssertNotNull( object target, string message, Object context )
	{
	}
}
