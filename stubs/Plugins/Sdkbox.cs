// Stand-in for the Sdkbox IAP billing plug-in (namespace Sdkbox), written from its caller in
// src/clIAPManager.cs. It always answers unpaid; only a test's own call (pTestPays, mTestAddOwned)
// makes it pay or restore. Answers come a second later, at the end of a frame, by calling the
// callback methods by name on the other components of the IAP's GameObject, as Unity's inspector
// events would.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Sdkbox
{
	public class Product
	{
		public string name;
		public string price;
	}

	public class IAP : MonoBehaviour
	{
		/// <summary>Test control, false by default: while true, purchase answers onSuccess and the product becomes owned.</summary>
		public static bool pTestPays;

		static readonly List<string> pOwned = new List<string>();

		readonly List<stAnswer> pAnswers = new List<stAnswer>();

		/// <summary>Seconds from a request to its answer, as a store takes to answer.</summary>
		const float cANSWER_DELAY = 1f;

		struct stAnswer
		{
			public float pTime;
			public string pMethod;
			public object[] pArgs;
		}

		/// <summary>Test control: the store owns this product, so the next restore answers onRestored with it.</summary>
		public static void mTestAddOwned(string aName)
		{
			if (!pOwned.Contains(aName)) pOwned.Add(aName);
		}

		/// <summary>Test control: unpaid again, nothing owned.</summary>
		public static void mTestReset()
		{
			pTestPays = false;
			pOwned.Clear();
		}

		public void getProducts()
		{
			// Cast, or the array would be taken as the params array itself.
			mAnswer("onProductRequestSuccess", (object)new Product[] { mProduct("noads") });
		}

		public void purchase(string name)
		{
			Debug.Log("IAP: purchase " + name + (pTestPays ? " (paid by the test)" : " (unpaid)"));
			if (pTestPays)
			{
				mTestAddOwned(name);
				mAnswer("onSuccess", mProduct(name));
			}
			else
			{
				mAnswer("onFailure", mProduct(name), "unpaid");
			}
		}

		public void restore()
		{
			Debug.Log("IAP: restore");
			foreach (string lName in pOwned) mAnswer("onRestored", mProduct(lName));
			mAnswer("onRestoreComplete", "restore complete");
		}

		Product mProduct(string aName)
		{
			return new Product { name = aName, price = "0.99" };
		}

		void mAnswer(string aMethod, params object[] aArgs)
		{
			pAnswers.Add(new stAnswer { pTime = Time.realtimeSinceStartup + cANSWER_DELAY, pMethod = aMethod, pArgs = aArgs });
		}

		void LateUpdate()
		{
			// The caller has shown its wait long before; a paused game's clock still runs here.
			List<stAnswer> lAnswers = pAnswers.FindAll(a => a.pTime <= Time.realtimeSinceStartup);
			pAnswers.RemoveAll(a => a.pTime <= Time.realtimeSinceStartup);
			foreach (stAnswer lAnswer in lAnswers) mDeliver(lAnswer.pMethod, lAnswer.pArgs);
		}

		/// <summary>Calls the public method of that name and argument count on each other component of this GameObject.</summary>
		void mDeliver(string aMethod, object[] aArgs)
		{
			foreach (MonoBehaviour lComponent in gameObject.GetComponents<MonoBehaviour>())
			{
				if (lComponent == this) continue;
				foreach (MethodInfo lMethod in lComponent.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				{
					if (lMethod.Name != aMethod || lMethod.GetParameters().Length != aArgs.Length) continue;
					try
					{
						lMethod.Invoke(lComponent, aArgs);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
			}
		}
	}
}
