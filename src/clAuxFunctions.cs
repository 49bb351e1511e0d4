/*
 * Collects stateless static helpers used across the game: platform checks and save paths, angle
 * and raycast math, number and text formatting, a countdown to midnight, a network probe and
 * transform lookups. No state is shared between methods; each works from its arguments and Unity's
 * global state.
 */
using UnityEngine;

using System;
using System.Text.RegularExpressions;

using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;

using System.Xml.Schema;

using System.Net;

using System.Linq;

public class clAuxFunctions
{
	/// <summary>
	/// Editor on macOS gives the project folder; other desktops the data folder; devices use
	/// persistent data. Each ends with a slash, as callers append a file name.
	/// </summary>
	public static string mGetApplicationSavePath()
	{
		string wReturn = Application.dataPath + "/";

		switch(Application.platform)
		{
			//mac osx
			case RuntimePlatform.OSXEditor:
				// Strips the last path segment, so /Work/Game/Assets becomes /Work/Game/.
				wReturn = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/")) + "/";
			break;
			//pc
			case RuntimePlatform.WindowsEditor:
			break;
			//ios
			case RuntimePlatform.IPhonePlayer:
				wReturn = Application.persistentDataPath + "/";
			break;
			case RuntimePlatform.Android:
				wReturn = Application.persistentDataPath + "/";
			break;
		}

		return wReturn;
	}
	public static bool mIsMobile()
	{
		if(Application.isEditor)
		{
			return false;
		}

		switch(Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				return true;
			case RuntimePlatform.Android:
				return true;
			default:
				return false; 
		}
	}
	public static bool mIsApproximately(float aValueA,float aValueB,float aTolerance)
	{
		// The comparison is strict, so a difference exactly equal to the tolerance counts as not
		// approximate.
		return Mathf.Abs(aValueA - aValueB) < aTolerance;
	}
	public static float mAngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
	{
		// Atan2 of the component of v1×v2 along n against the dot product gives a signed angle
		// from -180 to 180 degrees, positive when v1×v2 points the same way as n.
		return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * (180.0f / Mathf.PI);
	}
	public static float mGetSignedAngleOn2DPlane(Quaternion aRotationA,Quaternion aRotationB)
	{
        Vector3 forwardA = aRotationA * Vector3.forward;
        Vector3 forwardB = aRotationB * Vector3.forward;
		
		float wAngleA = Mathf.Atan2(forwardA.x, forwardA.z) * Mathf.Rad2Deg;
		float wAngleB = Mathf.Atan2(forwardB.x, forwardB.z) * Mathf.Rad2Deg;
		
		// Each forward vector is reduced to a yaw on the XZ plane, and DeltaAngle returns the
		// shortest signed difference: yaws 350 and 10 give 20.
		return Mathf.DeltaAngle(wAngleA, wAngleB);
	}
	public static bool mRaycast(Vector3 aPosition,float aDistance,Vector3 aDirection,int aLayerMask,bool aDraw)
	{
		Ray wRay = new Ray(aPosition,aDirection);
		if(aDraw)
		{ 
			Debug.DrawRay(wRay.origin,wRay.direction * aDistance,Color.red);
		}
		if(Physics.Raycast(wRay,aDistance,aLayerMask))
		{
			return true;
		} 
		return false;
	}
	public static void mSetTextureOnSpriteRenderer(Texture2D tex,SpriteRenderer spRenderer)
	{
		MaterialPropertyBlock block = new MaterialPropertyBlock();
		block.SetTexture("_MainTex", tex); //Will set the _MainTex material property of the renderer, but without creating a material instance.

		spRenderer.SetPropertyBlock(block);
	}
	public static string mFormatValue(int aValue)
	{
		return aValue.ToString("N0");
	}
	public static string mFormatValue(int aValue,int aNumDigits)
	{
		// Fixed-width patterns pad with leading zeros, so 42 with 5 digits gives 00,042 using the
		// current culture's group separator. Digit counts outside 2 to 7 fall back to plain
		// ToString.
		if(aNumDigits == 7)
			return aValue.ToString("0,000,000");
		
		if(aNumDigits == 6)
			return aValue.ToString("000,000");
		
		if(aNumDigits == 5)
			return aValue.ToString("00,000");
		
		if(aNumDigits == 4)
			return aValue.ToString("0,000");
		
		if(aNumDigits == 3)
			return aValue.ToString("000");
		
		if(aNumDigits == 2)
			return aValue.ToString("00");
		
		return aValue.ToString();
	}
	public static string mBoxStringAtCharCount(int aCharCount,string aString)
	{
		// A break is inserted after a space once the running count reaches aCharCount - 1, but
		// never after a line's last character, and words are not split. Width 6 and "ab cd ef"
		// gives "ab cd \nef\n".
		string wReturn = string.Empty;
		foreach (string line in Regex.Split(aString, "\n"))
		{
			int wCount = 0;
			for(int i = 0;i < line.Length;i++)
			{
				wReturn += line[i];
				wCount++;
				if(line[i] == ' ' && wCount >= aCharCount - 1 && i != line.Length - 1)
				{
					wCount = 0;
					wReturn += "\n";
				}
			}
			// Every input line, the last included, ends with a newline. The variant below omits
			// this step, so it also drops the breaks between the original lines.
			wReturn += "\n";
		}
		return wReturn;
	}
	public static string mBoxStringAtCharCountNoReturnAtTheEnd(int aCharCount,string aString)
	{
		string wReturn = string.Empty;
		foreach (string line in Regex.Split(aString, "\n"))
		{
			int wCount = 0;
			for(int i = 0;i < line.Length;i++)
			{
				wReturn += line[i];
				wCount++;
				if(line[i] == ' ' && wCount >= aCharCount - 1 && i != line.Length - 1)
				{
					wCount = 0;
					wReturn += "\n";
				}
			}
		}
		return wReturn;
	}
	/// <summary>
	/// Returns the time left until the midnight after aStartDate, measured from aStartDate plus the
	/// whole seconds since startup minus aOffset, or zero once that moment falls on another day. A
	/// 22:00 start with 3600 net seconds gives 23:00 and returns one hour.
	/// </summary>
	public static TimeSpan mAvaliateTime24h(DateTime aStartDate,int aOffset)
	{
		TimeSpan wReturn = new TimeSpan(0);

		int wOffsetX = (int)Time.realtimeSinceStartup - aOffset;

		DateTime wStartDate = aStartDate.AddSeconds(wOffsetX);
		DateTime wAskDate = aStartDate.AddDays(1);
		wAskDate = new DateTime(wAskDate.Year,wAskDate.Month,wAskDate.Day);

		if(aStartDate.Month != wStartDate.Month)
		{
			//time has gone 24 hrs blocked until next midnight
			return wReturn;
		}
		if(aStartDate.Day != wStartDate.Day)
		{
			//time has gone 24 hrs blocked until next midnight
			return wReturn;
		}
		else
		{
			wReturn = new TimeSpan(wAskDate.Ticks - wStartDate.Ticks);
		}
		return wReturn;
	}
	public static bool mIsNetworkAvailable()
	{
		try
		{
			var myRequest = (HttpWebRequest) WebRequest.Create("http://www.google.com");
			
			using (var response = (HttpWebResponse) myRequest.GetResponse())
			{
				// Only status codes from 200 through 298 count as available; any exception during
				// the request gives false.
				return (int)response.StatusCode < 299 && response.StatusCode >= HttpStatusCode.OK;
			}
		}
		catch
		{
			return false;
		}
	}
	public static void mSetLayerRecursively(ref GameObject aGameObject,string aLayerName)
	{
		int wLayerIndex = LayerMask.NameToLayer(aLayerName);

		// Passing true includes inactive children, and the list also holds the object's own
		// Transform, so the root is relabelled as well.
		foreach (Transform child in aGameObject.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.layer = wLayerIndex;
		}
	}
	public static string mGetUniqueIdentifier()
	{
		return Guid.NewGuid().ToString();
	}
	public static string mReverseString(string aString)
	{
		char[] wStringInChars = aString.ToCharArray();
		Array.Reverse(wStringInChars);
		return new string(wStringInChars);
	}
	public static float mGetiOSVersion()
	{
		return 0f;
	}
	public static UnityEngine.iOS.DeviceGeneration mGetDeviceGeneration()
	{
		return UnityEngine.iOS.DeviceGeneration.Unknown;
	}
	public static int mGetNumberCount(int aNumber)
	{
		// Counts decimal digits with nested comparisons; any value below 10, negatives included,
		// gives 1, and anything from 1,000,000,000 up gives 10.
		if(aNumber < 100000)
		{
			if(aNumber < 100)
			{
				if(aNumber < 10)
				{
					return 1;
				}
				else
				{
					return 2;
				}
			}
			else if(aNumber < 1000)
			{
				return 3;
			}
			else if(aNumber < 10000)
			{
				return 4;
			}
			else if(aNumber < 100000)
			{
				return 5;
			}
		}
		else
		{
			if(aNumber < 10000000)
			{
				if(aNumber < 1000000)
				{
					return 6;
				}
				return 7;
			}
			else if(aNumber < 100000000)
			{
				return 8;
			}
			else if(aNumber < 1000000000)
			{
				return 9;
			}
		}
		return 10;
	}
	public static Transform mGetTransformParentByName(Transform aTransform,string aName)
	{
		string wNameFound = string.Empty;
		// Climbs at most 99 levels starting at aTransform itself, matching a case-insensitive
		// prefix, so "Car" matches "car_body". Returns null at the root or after 99 levels.
		for(int i = 0;i < 99;i++)
		{
			if(aTransform.name.Length >= aName.Length)
			{
				wNameFound = aTransform.name.Substring(0,aName.Length);
				if(string.Compare(wNameFound,aName,true) == 0)
				{
					return aTransform;
				} 
			}
			aTransform = aTransform.parent;
			if(aTransform == null)
			{ 
				return null;
			}
		}
		return null;
	}
}
