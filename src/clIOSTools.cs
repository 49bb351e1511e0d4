/*
 * Every method returns a fixed value or does nothing. Network availability is always true, the
 * string lookups return empty strings, free memory is 0, and the notification, Facebook and share
 * calls have no effect. The two-argument mShareMedia passes a null texture to the three-argument
 * one.
 */
using UnityEngine;

public class clIOSTools 
{
	public static bool mGetNetworkAvailability()
	{
		return true;
	}
	
	public static string mGetCountryCode()
	{
		return string.Empty;
	}
	
	public static string mGetLanguageCode()
	{
		return string.Empty;
	}
	
	public static int mGetFreeMemory()
	{
		return 0;
	}
	
	/// <summary>
	/// aSKU is left as the caller passed it.
	/// </summary>
	public static void mGetProductSKU(string aProduct, ref string aSKU)
	{
	}

	public static string mGetProductSKU(string aProduct)
	{
		return string.Empty;
	}
	
	public static string mGetGameCenterID(string aID)
	{
		return string.Empty;
	}

	public static void mCallFacebook()
	{

	}
	
	public static void mAddNotification(string aTitle, string aBody, string aCancelLabel, string aFirstLabel, string aSecondLabel)
	{

	}

	public static void mShareMedia(string text, string theUrl)
	{
		mShareMedia(text, theUrl, null);
	}

	public static void mShareMedia(string text, string theUrl, Texture2D texture)
	{

	}
}
