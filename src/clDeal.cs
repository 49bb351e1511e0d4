/*
 * Holds inspector-set deal entries and a shared static index into them that starts at a random
 * entry and steps cyclically.
 */
using UnityEngine;


public class clDeal : MonoBehaviour
{
	public static clDeal instance;

	[System.Serializable]
	public struct stDeal
	{
		public string dealName;
		[TextArea(3, 10)]
		public string dealDesc;
		public Sprite dealIco;
		public int productType;
		public int productCategory;
		public int productID;
	}


	/// <summary>
	/// Variables del Sistema de Ofertas
	/// </summary>
	public stDeal[] deals;
	public static int lastDealIndex;
	public const int cDEAL_SHOTGUN = 2;
	public const int cDEAL_RPG = 1;
	public const int cDEAL_MACHINEGUN = 0;


	void Awake()
	{
		instance = this;
		lastDealIndex = UnityEngine.Random.Range(0, deals.Length);


	}

	public void GetNextDeal()
	{
		lastDealIndex++;
		// With three deals the index runs 1, 2, then wraps to 0.
		if (lastDealIndex >= deals.Length) lastDealIndex = 0;
	}
}
