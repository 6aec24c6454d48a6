/*
 * Holds one Java-side plugin manager, fetched once when the type initializes, and forwards plugin
 * lookups by class name to it.
 */
using UnityEngine;

public static class AndroidPluginManager {
	private static AndroidJavaObject _pluginManager;
	
	static AndroidPluginManager() {
		// Off Android the field stays null, so GetPlugin is only usable on Android.
		if(Application.platform != RuntimePlatform.Android) return;
		
		using(var pluginManager = new AndroidJavaClass("dk.tactile.player.PluginManager")) {
			_pluginManager = pluginManager.CallStatic<AndroidJavaObject>("instance");
		}
	}
	
	// Call the method getPlugin on the Java-side PluginManager
	public static AndroidJavaObject GetPlugin(string fullyQualifiedClassName) {
		return _pluginManager.Call<AndroidJavaObject>("getPlugin", new object[] { fullyQualifiedClassName });
	}
}
