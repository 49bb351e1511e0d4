/*
 * Wraps Android-only native calls in static methods that check the runtime platform and return a
 * fixed fallback on other platforms. Most methods load a bundled Java helper class by name and
 * call a static method on it, passing the current Unity activity when the Java side needs a
 * context. ShareScreenshot saves a PNG to persistent storage and, outside the editor, builds and
 * starts a send intent that points at that file.
 */
using System;


using UnityEngine;

public class clAndroidTools : MonoBehaviour
{
	/// <summary>
	/// Reads the static SDK_INT field of the platform's build-version class through raw JNI. Unlike
	/// the other methods it has no platform check, so it must only be called on Android.
	/// </summary>
	public static int mGetSDKLevel()
	{
		IntPtr versionClass = AndroidJNI.FindClass("android.os.Build$VERSION");
		IntPtr sdkIntFieldID = AndroidJNI.GetStaticFieldID(versionClass, "SDK_INT", "I");
		int sdkLevel = AndroidJNI.GetStaticIntField(versionClass, sdkIntFieldID);
		return sdkLevel;
	}
	public static bool mIsConnected()
	{
		// Off Android this returns false; the ad gate in clAdManager only queries it when running
		// on Android.
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass wTools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			
			AndroidJavaClass upc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

			// The helper receives the current activity as its context argument.
			AndroidJavaObject currentActivity = upc.GetStatic<AndroidJavaObject>("currentActivity");

			return wTools.CallStatic<bool>("mIsConnected", new object[]{currentActivity});
		}
		return false;
	}
	public static string mGetAndroidLocaleLanguageCode()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass wTools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return wTools.CallStatic<string>("mGetLocaleLanguageCode");
		}
		// Off Android the returned text is a message, not a language code; the country lookup
		// below does the same.
		return "Not on Android Platform when requesting locale";
	}
	public static string mGetAndroidLocaleCountryCode()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass wTools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return wTools.CallStatic<string>("mGetLocaleCountryCode");
		}
		return "Not on Android Platform when requesting locale";
	}
    public static string mGetProductSKU(string theSku)
    {
		if(Application.platform == RuntimePlatform.Android)
		{
	        AndroidJavaClass wTools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
	        return wTools.CallStatic<string>("mGetProductSKU",theSku);
		}
		// An empty string is the non-Android result for this lookup and for the next two.
		return string.Empty;
    }
    public static string mGetAppPublicKey()
    {
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass wTools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return wTools.CallStatic<string>("mGetAppPublicKey");
		}
		return string.Empty;
    }
	public static string mGetGoogleLeaderboardID()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass wTools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			return wTools.CallStatic<string>("mGetGoogleLeaderboardID");
		}
		return string.Empty;
	}
	/// <summary>
	/// Both launcher methods hand the current activity to the Java helper and do nothing off
	/// Android.
	/// </summary>
	public static void mCallFacebook()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass wTools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");

			AndroidJavaClass upc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

			AndroidJavaObject currentActivity = upc.GetStatic<AndroidJavaObject>("currentActivity");
			wTools.CallStatic("mCallFacebookCalvora",currentActivity);
		}
	}
	public static void mCallTelbetorInterstitiel()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass wTools = new AndroidJavaClass("com.cyvivel.unityandroidtools.AndroidTools");
			
			AndroidJavaClass upc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			AndroidJavaObject currentActivity = upc.GetStatic<AndroidJavaObject>("currentActivity");
			wTools.CallStatic("mCreateTelbetorInterstitiel",currentActivity);
		}
	}
    public static void ShareScreenshot(Texture2D screenTexture, string messageTxt, string subjectTxt)
    {
        // The PNG is written before the editor check, so in the editor the file is still saved but
        // nothing is sent.
        byte[] dataToSave = screenTexture.EncodeToPNG();
        // The file name is the local time to the second, so shares within the same second write to
        // the same file.
        string destination = System.IO.Path.Combine( Application.persistentDataPath, System.DateTime.Now.ToString( "yyyy-MM-dd-HHmmss" ) + ".png");
        System.IO.File.WriteAllBytes(destination, dataToSave);

        if(!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction",        intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            // The absolute save path gets a file scheme prefix to form the stream URI attached to
            // the intent.
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);     
            intentObject.Call<AndroidJavaObject>("putExtra",        intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra",        intentClass.GetStatic<string>("EXTRA_TEXT"),        messageTxt);        
            intentObject.Call<AndroidJavaObject>("putExtra",        intentClass.GetStatic<string>("EXTRA_SUBJECT"),     subjectTxt);
            intentObject.Call<AndroidJavaObject>("setType",         "image/jpeg");

            // The intent, carrying the image stream plus text and subject extras, is started from
            // the current Unity activity.
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call( "startActivity", intentObject );
        }
    }
}
