/*
 * Static bridge to native code: ads and the share menu go through a Java object created with the
 * class's static fields, while ad removal, config lookup and purchases call native functions
 * imported from __Internal.
 */
using UnityEngine;
using System.Runtime.InteropServices;
 
public class PJPlugin : MonoBehaviour {
	public static AndroidJavaObject manager = new AndroidJavaObject("com.alretec.games.PJManager");
	
	[DllImport ("__Internal")]
	public static extern void RemoveAds();

	public static void ShowAds() {
		manager.Call("showAds");
	}
	
	[DllImport ("__Internal")]
	public static extern string GetConfigString(string key);

	[DllImport ("__Internal")]
	public static extern void Purchase(string feature, string target, string message);
	
	public static int IsPurchased(string feature) {
		return 1;
	}
	
	public static void ShowShareMenu() {
		manager.Call("showShareMenu");
	}
	
	public static void LogFlurryEvent2(string e) {
	}
}
