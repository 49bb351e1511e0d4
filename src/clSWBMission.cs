/*
 * A swipe-control block holding inspector references for one mission entry: ids, description and
 * percentage text, a gauge and four colours. Start and SetParameters have empty bodies.
 */
using UnityEngine;

public class clSWBMission : clSwipeControlBlock
{
	public int swipeBlockIndex;
	public int missionID;
	public int missionSlotID;
	public bool isLastBlock;
	
	public SpriteRenderer spriteBase;
	public SpriteRenderer spritePercentageBase;
	public SpriteRenderer spritePercentageGauge;
	public TextMesh txtMissionDesc;
	public TextMesh txtPercentage;
	public clMenuGauge gaugePercent;
	
	public Color32 colorLess0p;
	public Color32 colorLess50p;
	public Color32 colorMore50p;
	public Color32 color100p;
	
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	
	
	public void SetParameters(int swipeBlockIndex, int missionID, int missionSlotID, bool isLastBlock)
	{
	}
}
