using UnityEngine;

/// <summary>
/// Every member returns a fixed value or does nothing. Network is always reported available, the
/// strings are empty, and free memory is zero.
/// </summary>
public class clIOSTools 
{
	public static bool mGetNetworkAvailability()
	{
		bool wResult = true;

		return wResult;
	}
	
	public static string mGetCountryCode()
	{
		string wResult = string.Empty;

		return wResult;
	}
	
	public static string mGetLanguageCode()
	{
		string wResult = string.Empty;

		return wResult;
	}
	
	public static int mGetFreeMemory()
	{
		int wResult = 0;

		return wResult;
	}
	
	public static void mGetProductSKU(string aProduct, ref string aSKU)
	{
	}

	public static string mGetProductSKU(string aProduct)
	{
		string wResult = string.Empty;

		return wResult;
	}
	
	public static string mGetGameCenterID(string aID)
	{
		string wResult = string.Empty;

		return wResult;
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
