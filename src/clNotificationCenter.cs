using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Posts a notification to every observer of its name by calling the observer's method of that
/// name, with a clNotification or without arguments. Observers destroyed while registered are
/// skipped and dropped.
/// </summary>
public class clNotificationCenter {

	private struct stObserver {
		public Component pObserver;
		public string pName;
	}

	private static List<stObserver> pObservers = new List<stObserver>();

	/// <summary>
	/// A pair already registered is ignored, since sub menus register again on every spring-in.
	/// </summary>
	public static void AddObserver(Component aObserver, string aName) {
		foreach (stObserver lEntry in pObservers) {
			if ((lEntry.pObserver == aObserver) && (lEntry.pName == aName))
				return;
		}
		stObserver lNew = new stObserver();
		lNew.pObserver = aObserver;
		lNew.pName = aName;
		pObservers.Add(lNew);
	}

	public static void RemoveObserver(Component aObserver, string aName) {
		pObservers.RemoveAll(lEntry => (lEntry.pObserver == aObserver) && (lEntry.pName == aName));
	}

	public static void PostNotification(Component aSender, string aName) {
		PostNotification(aSender, aName, null);
	}

	/// <summary>
	/// Runs over a copy of the list, because handlers add, remove and post while it is sent.
	/// </summary>
	public static void PostNotification(Component aSender, string aName, Hashtable aData) {
		List<stObserver> lObservers = new List<stObserver>(pObservers);
		foreach (stObserver lEntry in lObservers) {
			if (lEntry.pName != aName)
				continue;
			if (lEntry.pObserver == null) {
				pObservers.Remove(lEntry);
				continue;
			}
			// Not every observer has a method for each name it observes (NTF_CLEAR_ALL_MENUS).
			lEntry.pObserver.SendMessage(aName, new clNotification(aSender, aName, aData), SendMessageOptions.DontRequireReceiver);
		}
	}
}
