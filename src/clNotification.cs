/*
 * Plain message holding a sender component, a name and an optional Hashtable payload that the
 * two-argument constructor leaves null.
 */
using UnityEngine;
using System.Collections;

public class clNotification {
	
	public Component pSender;
	public string pName;
	public Hashtable pData;
	
	public clNotification(Component aSender, string aName) {
		pSender = aSender;
		pName = aName;
	}
	public clNotification(Component aSender, string aName, Hashtable aData) {
		pSender = aSender;
		pName = aName;
		pData = aData;
	}
}
