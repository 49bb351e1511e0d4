/*
 * Runs the elevator-and-corridor level loop as a per-frame state machine. Update dispatches on
 * pPrgCtrl through Process, DoorsClose, NextFloor and DoorsOpen, with Idle and Tutorial as holds.
 * While processing, two side dispensers, an item sequence and an ammo timer spawn assets into the
 * corridor. They read static per-floor tables indexed by clGameData.pFloor.pIndex and share a
 * ten-entry slot array for pickup positions. When the floor's enemy count is zero and the item
 * sequence is finished, the doors close, the building slides one floor over 2.5 seconds, the next
 * level is built halfway through, and the loop resumes. Floor counts and flags live in clGameData,
 * where other classes read and change them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour whose Awake, Start and Update are called by Unity. Its public m* methods are the
/// entry points other classes can call to report pickups, start a ride or pause for the tutorial.
/// </summary>
public class clBuilding : MonoBehaviour {
	/// <summary>
	/// States read by Update each frame. Null is the field's default and also the state after the
	/// last floor, and it has no case in Update, so nothing runs until another method sets a state.
	/// Tutorial does nothing until mTutorialExit resumes at NextFloor. Idle waits for a revive, and
	/// DoorsOpen lasts a single frame.
	/// </summary>
	public enum enPrgCtrl {
		Null
		, Idle	
		, Process
		, DoorsClose
		, DoorsOpen
		, NextFloor
		, Tutorial
	}


	/// <summary>
	/// Inclusive tick window: mDispenserProcessSide picks an entry when pFrom &lt;= counter &lt;=
	/// pTo, so a range of (4, 4) covers exactly the fifth tick, counting from 0.
	/// </summary>
	public struct stRange {
		public int pFrom;
		public int pTo;
		public stRange(int aFrom, int aTo) {
			pFrom = aFrom;
			pTo = aTo;
		}
	}

	/// <summary>
	/// pStart is the wait, in seconds, after a dispenser side switches to a new rule before that
	/// rule's tick timer runs; the side accumulates elapsed time against it in
	/// stDispenserTime.pDelay.
	/// </summary>
	public struct stDelay {
		public float pStart;
		public float pEnd;
		public stDelay(float aStart, float aEnd) {
			pStart = aStart;
			pEnd = aEnd;
		}
	}

	/// <summary>
	/// Bounds passed to Random.Range(float, float) for the seconds until the next tick; equal
	/// bounds, as in (1.5f, 1.5f), give a fixed interval.
	/// </summary>
	public struct stTime {
		public float pMin;
		public float pMax;
		public stTime(float aMin, float aMax) {
			pMin = aMin;
			pMax = aMax;
		}
	}

	/// <summary>
	/// Start and end localPosition.y of the building for one ride, interpolated with
	/// Mathf.SmoothStep over cNEXT_FLOOR_DURATION.
	/// </summary>
	public struct stMove {
		public float pFrom;
		public float pTo;
		public stMove(float aFrom, float aTo) {
			pFrom = aFrom;
			pTo = aTo;
		}
	}

	/// <summary>
	/// One wall piece: pID indexes cWALL_NAME to choose which child object to show, and pPosX is
	/// its local x on the floor.
	/// </summary>
	public struct stBackWall {
		public int pID;		
		public float pPosX;
		public stBackWall(int aID, float aPosX) {
			pID = aID;					
			pPosX = aPosX;
		}
	}


	/// <summary>
	/// One rule in a side's spawn table. pType goes to mCreateAsset as the asset type, and -1 makes
	/// a silent tick that advances the counter without spawning. pID is the asset ID, pRange is the
	/// tick window in which the rule applies, pDelay.pStart is the pause after switching to it, and
	/// pTime bounds the interval to the next tick.
	/// </summary>
	public struct stSideDispenser {
		public int pType;
		public int pID;
		public stRange pRange;
		public stDelay pDelay;
		public stTime pTime;
		public stSideDispenser(int aType, int aID, stRange aRange, stDelay aDelay, stTime aTime) {
			pType = aType;
			pID = aID;
			pRange = aRange;
			pDelay = aDelay;
			pTime = aTime;
		}
	}

	/// <summary>
	/// Spawn tables for both corridor sides of one floor; per mDispenser, pRight spawns at positive
	/// x moving left and pLeft at negative x moving right.
	/// </summary>
	public struct stFloorDispenser {
		public stSideDispenser[] pRight;
		public stSideDispenser[] pLeft;
		public stFloorDispenser(stSideDispenser[] aRight, stSideDispenser[] aLeft) {
			pRight = aRight;
			pLeft = aLeft;
		}
	}

	/// <summary>
	/// Per-floor wrapper stored in cPATTERN_DISPENSAR. The ref parameter avoids copying on the
	/// call, but assigning to pPattern still copies the struct; the two arrays inside are shared
	/// references.
	/// </summary>
	struct stPatternDispenser {
		public stFloorDispenser pPattern;
		public stPatternDispenser(ref stFloorDispenser aPattern) {
			pPattern = aPattern;
		}
	}

	/// <summary>
	/// Pre-placed enemy for a floor. mBuildLevel passes it field for field to mCreateAsset and
	/// counts each one into clGameData.pFloor.pEnemies.
	/// </summary>
	struct stFloorEnemies {
		public int pType;
		public int pID;
		public float pPosX;
		public clMonoBase.enSide pSide;
		public clMonoBase.enDirection pDirection;
		public int pBehavior;
		public stFloorEnemies(int aType, int aID, float aPosX, clMonoBase.enSide aSide, clMonoBase.enDirection aDirection, int aBehavior) {
			pType = aType;
			pID = aID;
			pPosX = aPosX;
			pSide = aSide;
			pDirection = aDirection;
			pBehavior = aBehavior;
		}
	}

	struct stPatternEnemies {
		public stFloorEnemies[] pPattern;
		public stPatternEnemies(ref stFloorEnemies[] aPattern) {
			pPattern = aPattern;
		}
	}

	/// <summary>
	/// pID selects the branch in mProcessItem and the spawn wait in mNextItem: 1 second for ID 1,
	/// otherwise 2.
	/// </summary>
	struct stFloorItems {		
		public int pID;		
		public stFloorItems(int aID) {			
			pID = aID;			
		}
	}

	struct stPatternItems {
		public stFloorItems[] pPattern;
		public stPatternItems(ref stFloorItems[] aPattern) {
			pPattern = aPattern;
		}
	}


	/// <summary>
	/// State of the ammo pickup cycle. pEnabled arms the 15-second timer in pTime, and pIdx walks
	/// cAMMO_SEQUENCE. pSlotSide and pSlotIdx remember the last slot so mGetSlotIndex can avoid it,
	/// and pPosX is the resulting world x.
	/// </summary>
	public struct stAmmos {
		public bool pEnabled;
		public int pIdx;
		public int pID;
		public float pTime;
		public int pSlotSide;
		public int pSlotIdx;
		public float pPosX;
	}

	/// <summary>
	/// Independent dispenser state for each side; mBuildLevel resets both together.
	/// </summary>
	struct stDispenser {
		public stDispenserSide pRight;
		public stDispenserSide	pLeft;
	}

	/// <summary>
	/// pCounter counts the ticks processed this floor, including silent -1 ticks, and selects the
	/// active rule. pIndex is that rule's index, kept to detect a change of rule. pSpawnPosX is set
	/// once in Start. pEnabled drops to false for the rest of the floor once the item sequence is
	/// down to its last entry.
	/// </summary>
	public struct stDispenserSide {
		public bool				pEnabled;
		public int				pCounter;
		public int				pIndex;
		public float			pSpawnPosX;
		public int				pAmount;
		public stDispenserTime	pTime;
	}

	/// <summary>
	/// pDelay.pStart accumulates the seconds waited since the active rule changed, pCounter
	/// accumulates the seconds since the last tick, and pSpawn is the drawn interval the counter
	/// must exceed.
	/// </summary>
	public struct stDispenserTime {
		public stDelay	pDelay;
		public float	pCounter;
		public float 	pSpawn;
	}

	/// <summary>
	/// Door mesh and 2D collider assigned in the inspector; pVertices and pCPoints are scratch
	/// copies that mDoorsOperation rewrites on every call.
	/// </summary>
	[System.Serializable]
	public struct stDoor {
		public MeshFilter		pMeshFilter;
		public PolygonCollider2D pCollider;
		[HideInInspector]
		public Vector3[] pVertices;
		[HideInInspector]
		public Vector2[] pCPoints;
	}

	/// <summary>
	/// pCount is the number of indicator lights lit, kept between 0 and 4 by mElevatorLightsOn;
	/// pMaterials is indexed by the cELEVATOR_LIGHT_COLOR_* values.
	/// </summary>
	[System.Serializable]
	public struct stElevator {
		[HideInInspector]
		public int pCount;
		public MeshRenderer[] pLights;
		public Material[] pMaterials;
	}

	/// <summary>
	/// One of the two floor sets the building alternates between. pWalls holds one parent per wall
	/// colour group, indexed by cWALL_COLOR values, and its children are the pieces named in
	/// cWALL_NAME.
	/// </summary>
	[System.Serializable]
	public struct stFloor {
		public stDoor[] pDoors;
		public Transform[] pWalls;		
	}

	/// <summary>
	/// State of the per-floor item sequence. pIdx is the current entry in the floor's
	/// cPATTERN_ITEMS table and pAmount the number of entries after it, so 0 means the last entry
	/// is current and below 0 means the sequence is finished. pStartDelay is the one-second hold at
	/// floor start, and pTime and pSpawn time the wait before the current item appears.
	/// </summary>
	public struct stItems {
		public bool pEnabled;
		public int pIdx;
		public int pID;
		public float pStartDelay;
		public float pTime;
		public int pSlotSide;
		public int pSlotIdx;
		public float pSpawn;
		public float pAmount;
		public float pPosX;
	}

	/// <summary>
	/// One of the ten pickup spots, with pOwner holding a cSLOT_OWNER_* code. mGetSlotIndex treats
	/// a slot as free by its owner alone, while mSlotUnregister matches on both the owner and
	/// pOccupied.
	/// </summary>
	public struct stSlot {
		public int pOwner;
		public bool pOccupied;
	}

	/// <summary>
	/// Floor-number readout; mNextFloor shifts its transform sideways depending on how many digits
	/// the number has.
	/// </summary>
	[System.Serializable]
	public struct stTextDisplay {
		public Transform pTransform;
		public TextMesh pText;
	}

	/// <summary>
	/// Per-side counters that cycle 0, 1, 2 to stagger enemy depth; see mGetZOrder.
	/// </summary>
	public struct stZOrder {
		public int pLeft;
		public int pRight;
	}


	/// <summary>
	/// Names compared ordinally against the names of wall child objects. A stBackWall pID indexes
	/// this array, so the order must match the IDs 0 to 9 used in the cWALL_* tables.
	/// </summary>
	readonly string[] cWALL_NAME = {
									"Blank"
								, "BlockedDoor"
								, "Doorway"
								, "Electronics_Start"
								, "Electronics_Straight"
								, "Electronics_End"
								, "Hole_Small"
								, "Hole_Large"
								, "TornWallpaper_01"
								, "TornWallpaper_02"
							};

	/// <summary>
	/// Wall colour group for each floor index: mBuildLevel reads cWALL_COLOR[pIndex] to choose
	/// which pWalls parent to fill. Floors come in runs of four sharing a group: indices 0 to 3 use
	/// group 0, 4 to 7 use group 1, and so on. The array has 20 entries against 19 floor patterns.
	/// </summary>
	readonly int[] cWALL_COLOR = {
									0
								, 0
								, 0
								, 0
								, 1
								, 1
								, 1
								, 1
								, 2	
								, 2
								, 2
								, 2
								, 3
								, 3
								, 3
								, 3
								, 4
								, 4
								, 4
								, 4
							};
	/// <summary>
	/// Group values as they appear in cWALL_COLOR.
	/// </summary>
	const int cWALL_COLOR_GRAY = 0;
	const int cWALL_COLOR_BLUE = 1;
	const int cWALL_COLOR_PINK = 2;
	const int cWALL_COLOR_GREEN = 3;
	const int cWALL_COLOR_RED = 4;
	const int cWALL_COLOR_SEQUENCCIAL = 0;
	const int cWALL_COLOR_RANDOM = 1;
	const int cWALL_COLOR_MODE = 1;

	/// <summary>
	/// Each wall pattern places six pieces at the same x positions: -10.5, -7.5, -4.5, then 1.5,
	/// 4.5 and 7.5. Only the IDs differ between patterns, and this one uses ID 0, "Blank",
	/// everywhere.
	/// </summary>
	static readonly stBackWall[] cWALL_00		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(0, -7.5f)
										, new stBackWall(0, -4.5f)
										, new stBackWall(0, 1.5f)
										, new stBackWall(0, 4.5f)
										, new stBackWall(0, 7.5f)
									};	
	static readonly stBackWall[] cWALL_01		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(7, -7.5f)
										, new stBackWall(0, -4.5f)
										, new stBackWall(3, 1.5f)
										, new stBackWall(5, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	static readonly stBackWall[] cWALL_02		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(1, -7.5f)
										, new stBackWall(0, -4.5f)
										, new stBackWall(8, 1.5f)
										, new stBackWall(0, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	static readonly stBackWall[] cWALL_03		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(9, -7.5f)
										, new stBackWall(8, -4.5f)
										, new stBackWall(7, 1.5f)
										, new stBackWall(0, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	static readonly stBackWall[] cWALL_04		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(9, -7.5f)
										, new stBackWall(8, -4.5f)
										, new stBackWall(0, 1.5f)
										, new stBackWall(1, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	static readonly stBackWall[] cWALL_05		= {
										  new stBackWall(3, -10.5f)
										, new stBackWall(5, -7.5f)
										, new stBackWall(0, -4.5f)
										, new stBackWall(0, 1.5f)
										, new stBackWall(2, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	static readonly stBackWall[] cWALL_06		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(8, -7.5f)
										, new stBackWall(7, -4.5f)
										, new stBackWall(0, 1.5f)
										, new stBackWall(9, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	static readonly stBackWall[] cWALL_07		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(2, -7.5f)
										, new stBackWall(0, -4.5f)
										, new stBackWall(6, 1.5f)
										, new stBackWall(0, 4.5f)
										, new stBackWall(9, 7.5f)
									};
	static readonly stBackWall[] cWALL_08		= {
										  new stBackWall(4, -10.5f)
										, new stBackWall(5, -7.5f)
										, new stBackWall(0, -4.5f)
										, new stBackWall(7, 1.5f)
										, new stBackWall(6, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	/// <summary>
	/// ID 2 appears twice in this pattern. That works because mShowSelectedWall takes the first
	/// inactive child with a matching name, so the colour group must hold at least two "Doorway"
	/// children; cWALL_11 needs two of ID 4 in the same way.
	/// </summary>
	static readonly stBackWall[] cWALL_09		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(2, -7.5f)
										, new stBackWall(9, -4.5f)
										, new stBackWall(8, 1.5f)
										, new stBackWall(2, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	static readonly stBackWall[] cWALL_10		= {
										  new stBackWall(0, -10.5f)
										, new stBackWall(1, -7.5f)
										, new stBackWall(0, -4.5f)
										, new stBackWall(0, 1.5f)
										, new stBackWall(1, 4.5f)
										, new stBackWall(0, 7.5f)
									};
	static readonly stBackWall[] cWALL_11		= {
										  new stBackWall(6, -10.5f)
										, new stBackWall(7, -7.5f)
										, new stBackWall(9, -4.5f)
										, new stBackWall(3, 1.5f)
										, new stBackWall(4, 4.5f)
										, new stBackWall(4, 7.5f)
									};

	/// <summary>
	/// Twelve patterns; mBuildLevel picks one at random and never the same one as the previous
	/// build.
	/// </summary>
	static readonly stBackWall[][] cPATTERN_WALL = {
										cWALL_00
									, cWALL_01
									, cWALL_02
									, cWALL_03
									, cWALL_04
									, cWALL_05
									, cWALL_06
									, cWALL_07
									, cWALL_08
									, cWALL_09
									, cWALL_10
									, cWALL_11
								};

	/// <summary>
	/// Starts at -1, which no random pick can equal, so the first pick is never bumped.
	/// </summary>
	int pWallIdx = -1;	

	/// <summary>
	/// Seconds for one ride; mNextFloor turns elapsed time into a 0 to 1 ratio with it.
	/// </summary>
	const float cNEXT_FLOOR_DURATION = 2.5f;
	/// <summary>
	/// The left side maps to pSlots[0..4] and the right to pSlots[5..9]. The same side-local index
	/// chooses the distance in cSLOT_POS_X, negated for the left side.
	/// </summary>
	const int cSLOT_SIDE_LEFT = 0;
	const int cSLOT_SIDE_RIGHT = 1;
	/// <summary>
	/// Door close time in seconds.
	/// </summary>
	const float cDOOR_OPERATION_CLOSE_DURATION = 0.25f;
	const float cDOOR_OPERATION_OPEN_DURATION = 0.1f;
	/// <summary>
	/// Index 1 and index 2 in both the door mesh and collider path 0 are the only points moved
	/// vertically; all other points keep their positions.
	/// </summary>
	const int cMESH_DOOR_VERTICE_LEFT = 1;
	const int cMESH_DOOR_VERTICE_RIGHT = 2;
	/// <summary>
	/// Slot owner codes; 0 marks a free slot.
	/// </summary>
	const int cSLOT_OWNER_NULL = 0;
	const int cSLOT_OWNER_ITEM = 1;
	const int cSLOT_OWNER_AMMO = 2;


	private enPrgCtrl			pPrgCtrl;
	/// <summary>
	/// Timer shared by door closing and the ride. Each of those states resets it to 0 when it
	/// finishes, so the next state starts from zero.
	/// </summary>
	private float					pTime;
	/// <summary>
	/// Distances from the centre of the five slots on a side; mItems and mAmmos negate them for the
	/// left side, so left slot 2 gives x -5.5.
	/// </summary>
	readonly float[]			cSLOT_POS_X = {3.5f, 4.5f, 5.5f, 6.5f, 7.5f};	
	/// <summary>
	/// Y moves indexed by pFloorID: entry 1 goes from 0 to -30.8 and entry 0 from -30.8 to -61.6.
	/// Both span 30.8, which lets mNextFloor swap between them mid-ride.
	/// </summary>
	readonly stMove[]			cFLOOR_MOVE_START_END = {new stMove(-30.8f, -61.6f), new stMove(0, -30.8f)};	
	/// <summary>
	/// Ammo asset IDs handed out in order by mAmmos and wrapping after the 19th; mBuildLevel starts
	/// each floor at a random position in the list.
	/// </summary>
	readonly int[]				cAMMO_SEQUENCE = {0, 1, 2, 1, 0, 2, 1, 1, 0, 2, 1, 0, 0, 2, 1, 0, 1, 0, 2};
	
	/// <summary>
	/// Indices into pElevator.pMaterials.
	/// </summary>
	int							cELEVATOR_LIGHT_COLOR_GRAY = 0;
	int							cELEVATOR_LIGHT_COLOR_YELLOW = 1;
	int							cELEVATOR_LIGHT_COLOR_GREEN = 2;


	/// <summary>
	/// The pFloors entry used by the doors and the ride. Start sets it to 1, and mNextFloor
	/// switches it between 0 and 1.
	/// </summary>
	int							pFloorID;
	/// <summary>
	/// Set once the next level has been built during the current ride so mNextFloor builds only
	/// once; mAdvanceNextFloor clears it.
	/// </summary>
	bool						pBuild;
	stMove						pMove;
	stDispenser				pDispenser;
	stItems							pItems;
	stAmmos							pAmmos;
	/// <summary>
	/// Created in Start with ten entries; the slot methods split it into two halves of five to
	/// match cSLOT_POS_X.
	/// </summary>
	stSlot[]						pSlots;

	/// <summary>
	/// Never reset between floors, so the depth cycle of each side continues across levels.
	/// </summary>
	stZOrder					pZOrder;

	/// <summary>
	/// Inspector references. pTransform is the moving building, pCorridor is the parent of every
	/// created asset and the place mBuildLevel searches for leftover ammo, and pFoundation is
	/// hidden at the end of each ride.
	/// </summary>
	public Transform			pTransform;
	public stFloor[]			pFloors;
	public stTextDisplay		pTextDisplay;
	public stElevator			pElevator;
	public Transform			pCorridor;
	public Transform			pFoundation;

	/// <summary>
	/// Stays true until the first build, so the first level keeps the starting pIndex while each
	/// later build advances it by one first.
	/// </summary>
	bool pComingFromBasement = true;

	
	/// <summary>
	/// Returns 0, -1 and -2 in turn for each side: the side's counter goes 0, 1, 2 and wraps after
	/// passing 2. Three right-side enemies from a fresh counter get z 0, -1 and -2, and a fourth
	/// goes back to 0. Any side other than Right or Left returns 0 and leaves both counters alone.
	/// </summary>
	float mGetZOrder(int aType, clMonoBase.enSide aSide) {	
		float lZOrder = 0.0f;		

		switch (aSide) {
			case clMonoBase.enSide.Right:
				lZOrder = pZOrder.pRight;
				pZOrder.pRight+=1;
				if (pZOrder.pRight > 2) {
					pZOrder.pRight = 0;
				}
				break;

			case clMonoBase.enSide.Left:
				lZOrder = pZOrder.pLeft;
				pZOrder.pLeft+=1;
				if (pZOrder.pLeft > 2) {
					pZOrder.pLeft = 0;
				}
				break;

		}

		return -lZOrder;
	}

	/// <summary>
	/// Creates an asset of the given type and ID under pCorridor through the asset manager, resets
	/// its properties at the origin, then applies spawn defaults. Type -1 does nothing, which is
	/// how silent dispenser rules are skipped. Enemies get a full Vector3 whose z comes from
	/// mGetZOrder, so each enemy created advances its side's depth cycle; every other type gets
	/// only the x value.
	/// </summary>
	void mCreateAsset(int aType, int aID, float aPosX, clMonoBase.enSide aSide, clMonoBase.enDirection aDirection, int aBehavior) {
		if (aType == -1) {
			return;
		}

		clGameRefs.pAssetManager.mCreateAsset(aType, aID, pCorridor);
		clGameRefs.pAssetManager.mSetAssetProperties(aType, aID, Vector3.zero);
		if (aType == (int)clAssetManager.enType.Enemy) {
			float lZOrder = mGetZOrder(aType, aSide);
			Vector3 lPosition = new Vector3(aPosX, 0, lZOrder); 
			clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID, lPosition, aSide, aDirection, aBehavior);
		}
		else {
			clGameRefs.pAssetManager.mSetAssetDefaults(aType, aID, aPosX, aSide, aDirection, aBehavior);
		}
	}

	/// <summary>
	/// Advances one side's spawner by a frame. The active rule is the last entry in aPattern whose
	/// inclusive range holds aSide.pCounter, so narrow later entries override a broad first entry.
	/// On the right side of pattern index 0, for example, ticks 2 and 3 use entry 1 and tick 4
	/// falls back to entry 0. After the rule's start delay, a tick fires each time the elapsed
	/// counter passes the drawn interval.
	/// </summary>
	void mDispenserProcessSide(ref stDispenserSide aSide, stSideDispenser[] aPattern, clMonoBase.enSide aFloorSide, clMonoBase.enDirection aFloorDirection) {		
		if (!aSide.pEnabled) {
			return;
		}

		int lIndex = -1;
		// Scanning from the end gives later entries priority wherever ranges overlap.
		for (int i = (aPattern.Length - 1); i >= 0; i--) {
			if (aSide.pCounter >= aPattern[i].pRange.pFrom && aSide.pCounter <= aPattern[i].pRange.pTo) {				
				// A change of rule restarts the start delay, so each new rule waits its own
				// pDelay.pStart before ticking.
				if (aSide.pIndex != i) {
					aSide.pTime.pDelay.pStart = 0;					
				}				
				aSide.pIndex = i;				
				lIndex = i;
				break;
			}
		}
		
		// The counter is past every range, such as 10 on a side whose highest pTo is 9, so it
		// wraps to the start of the table and entry 0 is used.
		if (lIndex < 0) {
			aSide.pCounter = 0;
			aSide.pIndex = 0;

			lIndex = 0;
		}

		// During the delay only the delay accumulator grows, and the tick timer stays frozen.
		if (aSide.pTime.pDelay.pStart < aPattern[lIndex].pDelay.pStart) {
			aSide.pTime.pDelay.pStart += Time.deltaTime;
		}
		else {
			aSide.pTime.pCounter += Time.deltaTime;
			if (aSide.pTime.pCounter > aSide.pTime.pSpawn) {				
				// Spawning continues only while entries remain after the current item. Once
				// pItems.pAmount reaches 0 the side turns itself off and stays off until
				// mBuildLevel.
				if (pItems.pAmount > 0) {
					stSideDispenser lPattern = aPattern[lIndex];
					if (lPattern.pType != -1) {
						mCreateAsset(lPattern.pType, lPattern.pID, aSide.pSpawnPosX, aFloorSide, aFloorDirection, 0);
					}
					// Subtracting instead of zeroing keeps the overshoot: a 2.1-second wait
					// against a 2.0 interval carries 0.1 into the next interval.
					aSide.pTime.pCounter -= aSide.pTime.pSpawn;					
					// The next interval comes from the rule that just ticked, even when the
					// counter increment below moves the side to another rule.
					aSide.pTime.pSpawn = Random.Range(lPattern.pTime.pMin, lPattern.pTime.pMax);
					
					// Only these two types feed the floor counts that mItems, mAmmos and Update
					// check to decide whether the floor is clear.
					switch (lPattern.pType) {
						case (int)clAssetManager.enType.Enemy:
							clGameData.pFloor.pEnemies++;
							break;

						case (int)clAssetManager.enType.Friendly:
							clGameData.pFloor.pFriendlies++;
							break;
					}
					// Silent -1 ticks are counted too, so a -1 rule with range (1, 4) keeps the
					// side quiet until four ticks have passed.
					aSide.pCounter++;
				}
				else {
					aSide.pEnabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Runs both sides against the current floor's table. The right side starts from its positive
	/// spawn x and moves left, and the left side mirrors it.
	/// </summary>
	void mDispenser() {
		mDispenserProcessSide(ref pDispenser.pRight, cPATTERN_DISPENSAR[clGameData.pFloor.pIndex].pPattern.pRight, clMonoBase.enSide.Right, clMonoBase.enDirection.Left);
		mDispenserProcessSide(ref pDispenser.pLeft, cPATTERN_DISPENSAR[clGameData.pFloor.pIndex].pPattern.pLeft, clMonoBase.enSide.Left, clMonoBase.enDirection.Right);
	}

	/// <summary>
	/// Maps a side-local index to pSlots: the left side uses it directly and the right side adds
	/// half the array length, so right index 2 is pSlots[7].
	/// </summary>
	void mSlotRegister(int aOwner, int aSide, int aIdx) {
		int lSlotIdx = (aSide == cSLOT_SIDE_LEFT ? 0 : pSlots.Length / 2) + aIdx;

		pSlots[lSlotIdx].pOwner = aOwner;
		pSlots[lSlotIdx].pOccupied = true;
	}

	/// <summary>
	/// Frees the first occupied slot owned by aOwner, scanning from pSlots[0], and frees nothing
	/// more. mBuildLevel calls it once per ammo object it hides, so several calls free several
	/// slots. A call that finds nothing logs an error and changes nothing.
	/// </summary>
	void mSlotUnregister(int aOwner) {
		for (int i = 0; i < pSlots.Length; i++) {
			if (pSlots[i].pOwner == aOwner && pSlots[i].pOccupied) {				
				pSlots[i].pOwner = cSLOT_OWNER_NULL;
				pSlots[i].pOccupied = false;

				return;
			}
		}

		Debug.Log("[ERROR] - mSlotUnregister - Not Found");
	}

	/// <summary>
	/// Returns a side-local index from 0 to 4, chosen at random among that side's free slots. When
	/// the side matches the previous side, the previous index is left out so a pickup does not
	/// reappear in the same spot. For example, the right side with pSlots[6] owned and a previous
	/// pick of right 3 leaves {0, 2, 4}. The pick indexes the list directly, so at least one
	/// candidate must remain.
	/// </summary>
	int mGetSlotIndex(int aSide, int aPreviousSide, int aPreviousIdx) {
		List<int> lResult = new List<int>();

		// Bounds of the chosen half: [0, 5) for left and [5, 10) for right with ten slots.
		int lLeftStart = (aSide == cSLOT_SIDE_LEFT ? 0 : pSlots.Length / 2);
		int lRightEnd = (aSide == cSLOT_SIDE_LEFT ? pSlots.Length / 2 : pSlots.Length);

		int lCounter = 0;
		for (int idx = lLeftStart; idx < lRightEnd; idx++) {
			if (pSlots[idx].pOwner == cSLOT_OWNER_NULL) {
				// Stores the position within the half rather than the pSlots index, which is what
				// mSlotRegister and cSLOT_POS_X expect.
				lResult.Add(lCounter);
			}
			lCounter++;
		}

		if (aSide == aPreviousSide) {
			for (int i = 0; i < lResult.Count; i++) {
				if (lResult[i] == aPreviousIdx) {
					lResult.RemoveAt(i);
					break;
				}
			}
		}

		// Random.Range with ints excludes the upper bound, so each candidate has the same chance.
		int lRandom = Random.Range(0, lResult.Count);
		int lIndex = lResult[lRandom];

		return lIndex;
	}

	/// <summary>
	/// Spawns the current item of the floor's sequence, one at a time, after a one-second hold at
	/// the start of the floor. While entries remain after the current one, it waits pSpawn seconds,
	/// puts the item in a free slot on the side away from the player, and disables itself until
	/// mNextItem re-arms it. The last entry instead waits until the floor has no enemies or
	/// friendlies, then spawns at x 0 without a slot.
	/// </summary>
	void mItems() {		
		if (!pItems.pEnabled) {
			return;
		}

		// Only mBuildLevel resets pStartDelay, so this hold applies to the first item of a floor
		// alone.
		if (pItems.pStartDelay < 1) {
			pItems.pStartDelay += Time.deltaTime;
			return;
		}

		if (pItems.pAmount > 0) {
			pItems.pTime += Time.deltaTime;

			if (pItems.pTime >= pItems.pSpawn) {												
				pItems.pEnabled = false;

				// A player at x >= 0 puts the item on the left half and otherwise on the right, so
				// a player exactly at 0 counts as right of centre.
				int lSlotSide = (clGameData.pPlayer.pPosition.x >= 0 ? cSLOT_SIDE_LEFT : cSLOT_SIDE_RIGHT);
				int lSlotIdx = mGetSlotIndex(lSlotSide, pItems.pSlotSide, pItems.pSlotIdx);

				mSlotRegister(cSLOT_OWNER_ITEM, lSlotSide, lSlotIdx);

				pItems.pSlotSide = lSlotSide;
				pItems.pSlotIdx = lSlotIdx;

				// Left side, index 1 gives x -4.5; right side, index 4 gives 7.5.
				pItems.pPosX = (lSlotSide == cSLOT_SIDE_RIGHT ? cSLOT_POS_X[lSlotIdx] : -cSLOT_POS_X[lSlotIdx]);

				mCreateAsset((int)clAssetManager.enType.Items, pItems.pID, pItems.pPosX, clMonoBase.enSide.Null, clMonoBase.enDirection.Null, 0);
			}
		}
		else {
			// Time accumulates only while the floor is clear, so the last item appears after
			// pSpawn seconds spent clear: 1 second for ID 1, which ends every item table here.
			if (clGameData.pFloor.pEnemies <= 0 && clGameData.pFloor.pFriendlies <= 0) {
				pItems.pTime += Time.deltaTime;
				if (pItems.pTime >= pItems.pSpawn) {
					pItems.pEnabled = false;
					mCreateAsset((int)clAssetManager.enType.Items, pItems.pID, 0, clMonoBase.enSide.Null, clMonoBase.enDirection.Null, 0);
				}
			}
		}
	}

	/// <summary>
	/// Every 15 seconds of armed time, places one ammo pickup in a random free slot on a random
	/// side, using the next ID from cAMMO_SEQUENCE, then disarms until mNextAmmo. If the floor is
	/// clear when the 15 seconds pass, it disarms without spawning.
	/// </summary>
	void mAmmos() {
		if (!pAmmos.pEnabled) {
			return;
		}

		pAmmos.pTime += Time.deltaTime;
		// mBuildLevel does not reset pTime, so time left over while armed carries into the next
		// floor.
		if (pAmmos.pTime >= 15.0f) {			
			pAmmos.pTime = 0;

			if (clGameData.pFloor.pEnemies <= 0 && clGameData.pFloor.pFriendlies <= 0) {
				pAmmos.pEnabled = false;
				return;
			}

			// Int Random.Range excludes the maximum, hence the +1 that lets the right side be
			// chosen.
			int lSlotSide = Random.Range(cSLOT_SIDE_LEFT, cSLOT_SIDE_RIGHT + 1);
			int lSlotIdx = mGetSlotIndex(lSlotSide, pAmmos.pSlotSide, pAmmos.pSlotIdx);

			mSlotRegister(cSLOT_OWNER_AMMO, lSlotSide, lSlotIdx);

			pAmmos.pSlotSide = lSlotSide;
			pAmmos.pSlotIdx = lSlotIdx;

			pAmmos.pPosX = (lSlotSide == cSLOT_SIDE_RIGHT ? cSLOT_POS_X[lSlotIdx] : -cSLOT_POS_X[lSlotIdx]);

			// Reads the ID, then advances the index, wrapping after the last of the 19 entries.
			int lID = cAMMO_SEQUENCE[pAmmos.pIdx];
			pAmmos.pIdx++;
			if (pAmmos.pIdx >= cAMMO_SEQUENCE.Length) {
				pAmmos.pIdx = 0;
			}
			mCreateAsset((int)clAssetManager.enType.Ammo, lID, pAmmos.pPosX, clMonoBase.enSide.Null, clMonoBase.enDirection.Null, 0);
			pAmmos.pEnabled = false;
		}	
	}

	/// <summary>
	/// Runs for a single frame after a ride. It clears the elevator flag, raises the engine's
	/// next-floor-done and stopped events, and greys all lights while resetting the lit count. It
	/// then goes to Process while floors remain, or to Null once pNumber has reached 0.
	/// </summary>
	void mDoorsOpen() {
		pTime = 0;		
		clGameData.pFloor.pElevator = false;

		clGameRefs.pEngine.pScript.mEventBuildingNextFloorDone();
		clGameRefs.pEngine.pScript.mEventBuildingElevatorStopped();

		mElevatorLightsReset();


		pPrgCtrl = (clGameData.pFloor.pNumber > 0 ? enPrgCtrl.Process : enPrgCtrl.Null);
	}

	/// <summary>
	/// Animates the current floor's doors over cDOOR_OPERATION_CLOSE_DURATION with SmoothStep from
	/// 1.3 to -1.3; at 0.125 s the ratio is 0.5 and the y is 0. When the ratio reaches 1 it plays
	/// the move sound, resets the timer, loads the move for the current pFloorID and switches to
	/// NextFloor.
	/// </summary>
	void mDoorsClose() {
		pTime += Time.deltaTime;

		float lRatio = pTime / cDOOR_OPERATION_CLOSE_DURATION;
		// Mathf.SmoothStep clamps the ratio, so a last frame that overshoots still lands exactly
		// on -1.3.
		float lPosY = Mathf.SmoothStep(1.3f, -1.3f, lRatio);
		mDoorsOperation(lPosY);
		if (lRatio >= 1) {
			clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ElevatorMove);
			pTime = 0;
			pMove = cFLOOR_MOVE_START_END[pFloorID];
			pPrgCtrl = enPrgCtrl.NextFloor;			
		}
	}

	/// <summary>
	/// Sets the y of points 1 and 2 on every door of pFloors[pFloorID], in both the rendered mesh
	/// and collider path 0, so what is drawn and what collides match.
	/// </summary>
	void mDoorsOperation(float aPosY) {		
		for (int i = 0; i < pFloors[pFloorID].pDoors.Length; i++) {
			// MeshFilter.mesh gives this renderer its own mesh instance, so the shared asset is
			// untouched. mesh.vertices returns a copy, so the array is edited and then assigned
			// back for the change to apply.
			pFloors[pFloorID].pDoors[i].pVertices = pFloors[pFloorID].pDoors[i].pMeshFilter.mesh.vertices;
			pFloors[pFloorID].pDoors[i].pVertices[cMESH_DOOR_VERTICE_LEFT].y = aPosY;
			pFloors[pFloorID].pDoors[i].pVertices[cMESH_DOOR_VERTICE_RIGHT].y = aPosY;

			pFloors[pFloorID].pDoors[i].pMeshFilter.mesh.vertices = pFloors[pFloorID].pDoors[i].pVertices;
			// Bounds are recomputed so that culling matches the moved vertices.
			pFloors[pFloorID].pDoors[i].pMeshFilter.mesh.RecalculateBounds();

			pFloors[pFloorID].pDoors[i].pCPoints = pFloors[pFloorID].pDoors[i].pCollider.GetPath(0);
			// The collider points take the y just written to the mesh, so the two stay identical.
			pFloors[pFloorID].pDoors[i].pCPoints[cMESH_DOOR_VERTICE_LEFT].y = pFloors[pFloorID].pDoors[i].pMeshFilter.mesh.vertices[cMESH_DOOR_VERTICE_LEFT].y;
			pFloors[pFloorID].pDoors[i].pCPoints[cMESH_DOOR_VERTICE_RIGHT].y = pFloors[pFloorID].pDoors[i].pMeshFilter.mesh.vertices[cMESH_DOOR_VERTICE_RIGHT].y;
			pFloors[pFloorID].pDoors[i].pCollider.SetPath(0, pFloors[pFloorID].pDoors[i].pCPoints);
		}
	}

	/// <summary>
	/// Lights one more indicator per call. Starting from a count of 0, calls 1 to 4 turn pLights[0]
	/// to pLights[3] yellow one by one, and a call made with the count already at 4 turns every
	/// light green. The count then rises and is capped at 4, so further calls keep everything
	/// green.
	/// </summary>
	void mElevatorLightsOn() {
		if (pElevator.pCount < 4) {
			pElevator.pLights[pElevator.pCount].material = pElevator.pMaterials[cELEVATOR_LIGHT_COLOR_YELLOW];
		}
		else {
			for (int i = 0; i < pElevator.pLights.Length; i++) {
				pElevator.pLights[i].material = pElevator.pMaterials[cELEVATOR_LIGHT_COLOR_GREEN];
			}
		}

		clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ElevatorLight);

		pElevator.pCount+=1;
		if (pElevator.pCount > 4) {
			pElevator.pCount = 4;
		}
	}

	/// <summary>
	/// Decrements first, then greys the light at the new count if it lies between 0 and 3, so the
	/// first call at a count of 4 greys pLights[3]. From a count of 0 the count drops to -1 with no
	/// light change.
	/// </summary>
	void mElevatorLightsOff() {
		pElevator.pCount-=1;
		if (pElevator.pCount >= 0 && pElevator.pCount <= 3) {
			pElevator.pLights[pElevator.pCount].material = pElevator.pMaterials[cELEVATOR_LIGHT_COLOR_GRAY];
			clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ElevatorLightDisable);
		}
	}

	/// <summary>
	/// Greys every light and zeroes the count; mDoorsOpen calls it at the end of each ride.
	/// </summary>
	void mElevatorLightsReset() {
		for (int i = 0; i < pElevator.pLights.Length; i++) {
			pElevator.pLights[i].material = pElevator.pMaterials[cELEVATOR_LIGHT_COLOR_GRAY];
		}
		pElevator.pCount = 0;
	}
	
	/// <summary>
	/// Start calls it and also sets the count to 4, so the first ride turns lights off the same way
	/// a ride after a full floor does.
	/// </summary>
	void mElevatorLightsGreen() {
		for (int i = 0; i < pElevator.pLights.Length; i++) {
			pElevator.pLights[i].material = pElevator.pMaterials[cELEVATOR_LIGHT_COLOR_GREEN];			
		}
	}

	/// <summary>
	/// Drives one ride over 2.5 seconds. Lights go out at ratios 0.25, 0.5 and 0.75 when the count
	/// is 4, 3 and 2, leaving pLights[0] lit until mDoorsOpen. The checks run in sequence and each
	/// lowers the count, so a first frame already past 0.75 turns off all three at once. Halfway
	/// through, the next level is built once, and the building's y follows SmoothStep along pMove
	/// throughout. At the end it updates the floor number and display and hands over to DoorsOpen.
	/// </summary>
	void mNextFloor() {
		pTime += Time.deltaTime;

		float lRatio = pTime / cNEXT_FLOOR_DURATION;

		if (lRatio >= 0.25f && pElevator.pCount == 4) {
			mElevatorLightsOff();
		}
		if (lRatio >= 0.5f && pElevator.pCount == 3) {
			mElevatorLightsOff();
		}
		if (lRatio >= 0.75f && pElevator.pCount == 2) {
			mElevatorLightsOff();
		}

		// Builds only while pIndex is below 18, tested before the increment below, so the highest
		// index built is 18, the last of the 19 pattern entries.
		if (lRatio >= 0.5f && pBuild == false && clGameData.pFloor.pIndex < 18) {
			// Switching from entry 0's move (-30.8 to -61.6) to entry 1's (0 to -30.8) at the same
			// ratio raises y by exactly 30.8 at any ratio; at 0.5, for example, -46.2 becomes
			// -15.4. The view therefore jumps back one floor spacing while staying on the same
			// curve.
			if (pFloorID == 0) {
				pFloorID = 1;
				pMove = cFLOOR_MOVE_START_END[pFloorID];
			}

			if (pBuild == false) {
				// The first build keeps the starting index, and each later build advances it
				// before building.
				if (pComingFromBasement == false) {
					clGameData.pFloor.pIndex++;
				}
				pComingFromBasement = false;
				
				mBuildLevel();
			}

			pBuild = true;
		}

		float lPosY = Mathf.SmoothStep(pMove.pFrom, pMove.pTo, lRatio);
		pTransform.localPosition = new Vector3(0, lPosY, 0);

		if (lRatio >= 1) {				
			pTime = 0;

			// Whenever a build happened mid-ride, a ride that began with pFloorID 0 ends on 0: it
			// switched from 0 to 1 halfway and switches from 1 to 0 here. The first ride, which
			// starts from Start's value of 1, also ends on 0.
			pFloorID = (pFloorID == 1 ? 0 : 1);			
			pFoundation.gameObject.SetActive(false);

			clGameData.pFloor.pReaction = true;
			// pNumber drops by one per ride; mDoorsOpen ends the loop when it reaches 0.
			clGameData.pFloor.pNumber--;

			// Two-digit numbers move the text to x -0.05, and single digits sit at x 0.03.
			if (clGameData.pFloor.pNumber >= 10) {
				pTextDisplay.pTransform.localPosition = new Vector3(-0.05f, 0.85f, 0);
			}
			else {
				pTextDisplay.pTransform.localPosition = new Vector3(0.03f, 0.85f, 0);
			}

			pTextDisplay.pText.text = clAuxFunctions.mFormatValue(clGameData.pFloor.pNumber, 2);

			clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ElevatorPing);
			clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ElevatorBell);

			pPrgCtrl = enPrgCtrl.DoorsOpen;
		}
	}

	/// <summary>
	/// Activates the first inactive child under pFloors[aFloorIdx].pWalls[aColorIdx] whose name
	/// matches cWALL_NAME[aWallID] ordinally. It moves that child to local x aPosX, keeping y and
	/// z, and returns. Skipping active children lets one ID appear several times in a pattern as
	/// long as enough copies exist. If no inactive match exists, it logs an error and shows
	/// nothing.
	/// </summary>
	void mShowSelectedWall(int aFloorIdx, int aWallID, int aColorIdx, float aPosX) {
		for (int i = 0; i < pFloors[aFloorIdx].pWalls[aColorIdx].childCount; i++) {
			foreach (Transform lChild in (pFloors[aFloorIdx].pWalls[aColorIdx].transform)) {
				if (!lChild.gameObject.activeSelf) {
					if (string.CompareOrdinal(cWALL_NAME[aWallID], lChild.name) == 0) {
						lChild.gameObject.SetActive(true);

						lChild.localPosition = new Vector3(aPosX, lChild.localPosition.y, lChild.localPosition.z);

						return;
					}
				}
			}
		}

		Debug.Log("[ERROR] Selected Wall found was not found!!!");
	}

	/// <summary>
	/// Prepares floor 0 for the level at clGameData.pFloor.pIndex, and mNextFloor calls it mid-ride
	/// after advancing that index. It removes leftover ammo, then picks and shows a wall pattern in
	/// the floor's colour group. It creates the pre-placed enemies, then re-arms both dispensers,
	/// the item sequence and the ammo timer.
	/// </summary>
	void mBuildLevel() {
		// Removing Ammo
		foreach (Transform lChild in pCorridor) {
			GameObject lGameObject = lChild.gameObject;
			// Each active object whose name contains "Ammo_" is hidden, and one ammo slot is freed
			// for each such object.
			if (lGameObject.activeSelf && lGameObject.name.Contains("Ammo_")) {
				lGameObject.SetActive(false);				
				mSlotUnregister(cSLOT_OWNER_AMMO);
			}
		}

		// Random.Range(int, int) excludes 12 and gives 0 to 11. A repeat of the last pattern moves
		// to the next one and wraps, so a second 11 becomes 0.
		int lRandomIdx = Random.Range(0, cPATTERN_WALL.Length);
		if (lRandomIdx == pWallIdx) {
			lRandomIdx = ((lRandomIdx + 1) < cPATTERN_WALL.Length ? lRandomIdx + 1 : 0);
		}
		pWallIdx = lRandomIdx;


		// Hides every wall piece in every colour group first, so only the chosen pattern's pieces
		// end up active and mShowSelectedWall finds inactive candidates.
		for (int i = 0; i < pFloors[0].pWalls.Length; i ++) {			
			for (int j = 0; j < pFloors[0].pWalls[i].childCount; j ++) {				
				foreach (Transform lChild in (pFloors[0].pWalls[i].transform)) {
					lChild.gameObject.SetActive(false);
				}
			}
		}		
			
		for (int j = 0; j < cPATTERN_WALL[pWallIdx].Length; j++) {			
			mShowSelectedWall(0, cPATTERN_WALL[pWallIdx][j].pID, cWALL_COLOR[clGameData.pFloor.pIndex], cPATTERN_WALL[pWallIdx][j].pPosX);
		}

		// Each enemy created here adds one to the floor's enemy count, which mAdvanceNextFloor
		// zeroed before the ride.
		for (int i = 0; i < cPATTERN_ENEMIES[clGameData.pFloor.pIndex].pPattern.Length; i++) {
			stFloorEnemies lEnemies = cPATTERN_ENEMIES[clGameData.pFloor.pIndex].pPattern[i];
			mCreateAsset(lEnemies.pType, lEnemies.pID, lEnemies.pPosX, lEnemies.pSide, lEnemies.pDirection, lEnemies.pBehavior);
			clGameData.pFloor.pEnemies++;
		}

		// The counters and delay accumulators go back to zero. Since the counter restarts at 0,
		// the first interval is drawn from entry 0 of each side's table, so every table needs an
		// entry 0.
		pDispenser.pRight.pEnabled = true;
		pDispenser.pRight.pCounter = 0;
		pDispenser.pRight.pIndex = 0;
		pDispenser.pRight.pTime.pCounter = 0;
		pDispenser.pRight.pTime.pDelay = new stDelay();
		pDispenser.pRight.pTime.pSpawn = Random.Range(cPATTERN_DISPENSAR[clGameData.pFloor.pIndex].pPattern.pRight[0].pTime.pMin, cPATTERN_DISPENSAR[clGameData.pFloor.pIndex].pPattern.pRight[0].pTime.pMax);
		
		pDispenser.pLeft.pEnabled = true;
		pDispenser.pLeft.pCounter = 0;
		pDispenser.pLeft.pIndex = 0;
		pDispenser.pLeft.pTime.pCounter = 0;
		pDispenser.pLeft.pTime.pDelay = new stDelay();
		pDispenser.pLeft.pTime.pSpawn = Random.Range(cPATTERN_DISPENSAR[clGameData.pFloor.pIndex].pPattern.pLeft[0].pTime.pMin, cPATTERN_DISPENSAR[clGameData.pFloor.pIndex].pPattern.pLeft[0].pTime.pMax);

		// pAmount is the number of entries after the first: a table of 5 entries gives 4, which
		// mNextItem counts down to 0 when the last entry becomes current and below 0 when the
		// sequence ends.
		pItems.pIdx = 0;
		pItems.pID = cPATTERN_ITEMS[clGameData.pFloor.pIndex].pPattern[0].pID;
		pItems.pStartDelay = 0;
		pItems.pTime = 0;
		// The first item waits the one-second start hold plus these 2 seconds; mNextItem sets the
		// waits for later items.
		pItems.pSpawn = 2;
		pItems.pAmount = cPATTERN_ITEMS[clGameData.pFloor.pIndex].pPattern.Length - 1;
		pItems.pEnabled = true;

		pAmmos.pEnabled = true;
		// Ammo starts each floor armed, at a random point in its ID sequence.
		pAmmos.pIdx = Random.Range(0, cAMMO_SEQUENCE.Length);
	}

	/// <summary>
	/// Polled in Idle. Once clGameData.pPlayer.pRevive is set, it clears the floor's enemy count
	/// and resumes processing.
	/// </summary>
	void mPlayerRevive() {
		if (!clGameData.pPlayer.pRevive) {
			return;
		}
		clGameData.pFloor.pEnemies = 0;
		pPrgCtrl = enPrgCtrl.Process;
	}

	/// <summary>
	/// Loads the prefab at the Resources path "Particles/PAR_" plus the name and instantiates it.
	/// The instance is named after aParticle and placed under the playfield's particle folder at
	/// the given position and rotation. An empty name does nothing.
	/// </summary>
	void mFireParticle(string aParticle, Vector3 aPosition, Quaternion aRotation) {
		if (aParticle.Length <= 0) {
			return;
		}

		string lPath = "Particles/PAR_" + aParticle;
		GameObject lParticle = Instantiate(Resources.Load(lPath)) as GameObject;
		// The as-cast yields null when the instance is not a GameObject, and then nothing is
		// placed.
		if (lParticle != null) {
			lParticle.name = aParticle;
			lParticle.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameData.cASSET_TYPE_PARTICLE);
			lParticle.transform.position = aPosition;
			lParticle.transform.rotation = aRotation;
		}
	}

	/// <summary>
	/// Starts a ride. It clears the build guard, the floor's reaction flag and both floor counts,
	/// marks the elevator busy, raises the engine's elevator-working event and switches to
	/// DoorsClose. Update calls it once the floor's enemy count is 0 and the item sequence is
	/// finished.
	/// </summary>
	public void mAdvanceNextFloor() {
		pBuild = false;
		clGameData.pFloor.pReaction = false;
		clGameData.pFloor.pEnemies = 0;
		clGameData.pFloor.pFriendlies = 0;
		clGameData.pFloor.pElevator = true;

		clGameRefs.pEngine.pScript.mEventBuildingElevatorWorking();

		pPrgCtrl = enPrgCtrl.DoorsClose;
	}

	/// <summary>
	/// Applies the effect of the item in pItems.pID. IDs 0, 2 and 3 free the item slot, since the
	/// slotted branch of mItems placed them. ID 1 frees none, matching the spawn at x 0 without a
	/// slot, and its particle fires at x 0. IDs 0 and 1 each light one more elevator light, and
	/// other IDs do nothing.
	/// </summary>
	public void mProcessItem() {
		switch (pItems.pID) {
			case 0:
				mElevatorLightsOn();
				clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ItemLight);
				mFireParticle("CollectItem", new Vector3(pItems.pPosX, 0.34f, -6.0f), Quaternion.identity);
				mSlotUnregister(cSLOT_OWNER_ITEM);
				break;

			case 1:
				clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ItemKey);
				mFireParticle("CollectItem", new Vector3(0, 0.34f, -6.0f), Quaternion.identity);
				mElevatorLightsOn();
				break;

			case 2:
				// Just beyond half the camera width; with a 20-unit view the power-up starts at x
				// 11 on the side opposite the item's slot side and heads toward the centre.
				float lPosX = clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2 + 1;
				switch (pItems.pSlotSide) {
					case cSLOT_SIDE_RIGHT:
						mCreateAsset((int)clAssetManager.enType.PowerUp, 0, -lPosX, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0);
						break;

					case cSLOT_SIDE_LEFT:
						mCreateAsset((int)clAssetManager.enType.PowerUp, 0, lPosX, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0);
						break;
				}
				clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ItemHelper);
				mFireParticle("CollectItem", new Vector3(pItems.pPosX, 0.34f, -6.0f), Quaternion.identity);
				mSlotUnregister(cSLOT_OWNER_ITEM);
				break;

			case 3:
				clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSound.ItemBomb);
				mFireParticle("LevelExplode", new Vector3(0, 0, 0), Quaternion.identity);
				mSlotUnregister(cSLOT_OWNER_ITEM);
				break;
		}
	}

	/// <summary>
	/// Moves to the next entry after a pickup. pAmount drops first, and once it goes below 0
	/// nothing is re-armed, which Update takes as one condition for leaving the floor. Otherwise it
	/// loads the next ID and re-arms mItems with a wait of 1 second for ID 1 or 2 seconds for any
	/// other ID. For the table 0,0,0,0,1, pAmount goes from 4 to 3, 2, 1 and 0 over the four ID 0
	/// pickups, the last making ID 1 current, and then to -1.
	/// </summary>
	public void mNextItem() {
		pItems.pAmount--;
		if (pItems.pAmount < 0) {
			return;
		}

		pItems.pIdx++;
		pItems.pEnabled = true;
		pItems.pID = cPATTERN_ITEMS[clGameData.pFloor.pIndex].pPattern[pItems.pIdx].pID;
		pItems.pTime = 0;
		pItems.pSpawn = (pItems.pID == 1 ? 1 : 2);
	}

	/// <summary>
	/// Frees the ammo slot; mNextAmmo re-arms the timer separately.
	/// </summary>
	public void mProcessAmmo() {
		mSlotUnregister(cSLOT_OWNER_AMMO);
	}

	public void mNextAmmo() {
		pAmmos.pEnabled = true;
	}

	/// <summary>
	/// Pauses the elevator music if it is playing and parks the state machine in Tutorial, where
	/// Update does nothing.
	/// </summary>
	public void mTutorialEnter() {
		if (clGameRefs.pSoundManager.mIsSoundPlaying((int)clSoundManager.enSound.ElevatorMusic)) {
			clGameRefs.pSoundManager.mPauseSound((int)clSoundManager.enSound.ElevatorMusic, true);
		}
		pPrgCtrl = enPrgCtrl.Tutorial;
	}

	/// <summary>
	/// Unpauses the music without checking whether it was paused and resumes at NextFloor, leaving
	/// pTime as it was.
	/// </summary>
	public void mTutorialExit() {
		clGameRefs.pSoundManager.mPauseSound((int)clSoundManager.enSound.ElevatorMusic, false);
		pPrgCtrl = enPrgCtrl.NextFloor;
	}

	/// <summary>
	/// Publishes the corridor transform to clGameData in Awake, before any Start runs.
	/// </summary>
	void Awake() {
		clGameData.pFloor.pCorridor = pCorridor;
	}

	/// <summary>
	/// Sets up runtime state: ten slots, and dispenser spawn x just outside the camera's half width
	/// on each side, so a width of 20 gives 11 and -11. All lights turn green with the count at 4,
	/// and floor 1's doors are set to y 1.3, the start value of the closing animation.
	/// </summary>
	void Start() {
		pSlots = new stSlot[10];

		pDispenser.pRight.pSpawnPosX = clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2 + 1;
		pDispenser.pLeft.pSpawnPosX = -pDispenser.pRight.pSpawnPosX;

		mElevatorLightsGreen();
		pElevator.pCount = 4;

		pFloorID = 1;
		mDoorsOperation(1.3f);
	}

	void Update() {
		switch (pPrgCtrl) {
			case enPrgCtrl.Idle:
				mPlayerRevive();
				break;

			case enPrgCtrl.Process:
				// A dead player suspends all spawning and timers until mPlayerRevive sees a
				// revive.
				if (clGameData.pPlayer.pDead) {
					pPrgCtrl = enPrgCtrl.Idle;
					return;
				}

				mDispenser();
				mItems();
				mAmmos();

				// Friendlies are not part of this check: the floor ends when the enemy count is 0
				// and mNextItem has moved past the last item.
				if (clGameData.pFloor.pEnemies <= 0 && pItems.pAmount < 0) {
					mAdvanceNextFloor();
				}
				break;

			case enPrgCtrl.DoorsClose:
				mDoorsClose();
				break;

			case enPrgCtrl.DoorsOpen:
				mDoorsOpen();
				break;

			case enPrgCtrl.NextFloor:
				mNextFloor();
				break;

			case enPrgCtrl.Tutorial:
				break;
		}
	}


	/// <summary>
	/// Right-side entries have positive x and move left, and left-side entries have negative x and
	/// move right. mBuildLevel creates them in array order. Since pZOrder is not reset between
	/// floors, each enemy's depth depends on where its side's cycle currently stands.
	/// </summary>
	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_19			=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 10.0f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 7.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -7.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -4.0f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};	
	
	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_18		=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 3.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 4.5f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 5.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -4.0f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)	
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -7.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_17		=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 5.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 7.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -5.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)	
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_16		=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 4.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -4.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)	
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -7.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_15		=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 3.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 5.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -6.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_14		=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 6.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -5.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -7.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -8.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_13		=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 5.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 7.0f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -4.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)	
									};
	
	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_12		=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 5.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -6.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -3.7f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_11 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 7.00f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 4.0f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -5, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -6, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_10 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 7.00f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 5.5f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 3.7f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -5.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_09 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 6.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 4.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -7.0f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};
	
	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_08 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 3.7f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 5.5f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 7.5f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -6.5f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_07 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 3.75f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 7.75f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -4.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_06 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 6.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -6.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -3.75f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_05 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 4.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -5f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -6.5f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_04 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 6.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 3.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -4.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -7.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_03 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 5.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 7.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -6.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_02 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, 4.75f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 6.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -5f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -7.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};

	static readonly stFloorEnemies[] cPATTERN_ENEMIES_FLOOR_01 	=	{
											  new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, 7.25f, clMonoBase.enSide.Right, clMonoBase.enDirection.Left, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 2, -4.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
											, new stFloorEnemies((int)clAssetManager.enType.Enemy, 0, -6.25f, clMonoBase.enSide.Left, clMonoBase.enDirection.Right, 0)
									};


	/// <summary>
	/// Indexed by clGameData.pFloor.pIndex: entry 0 holds the _19 table and entry 18 the _01 table.
	/// Each wrapper refers to the same array rather than a copy.
	/// </summary>
	static readonly stPatternEnemies[] cPATTERN_ENEMIES		=	{
										new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_19)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_18)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_17)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_16)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_15)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_14)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_13)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_12)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_11)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_10)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_09)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_08)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_07)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_06)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_05)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_04)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_03)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_02)
									, new stPatternEnemies(ref cPATTERN_ENEMIES_FLOOR_01)
							};



	/// <summary>
	/// Five entries give a pAmount of 4. The four ID 0 items appear in slots one at a time, and ID
	/// 1 spawns at the centre after the floor is cleared.
	/// </summary>
	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_19			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};	

	/// <summary>
	/// ID 3 comes first: collecting it plays the bomb sound, fires the "LevelExplode" particle at
	/// the origin and frees its slot without lighting anything.
	/// </summary>
	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_18			=	{
											  new stFloorItems(3)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};	

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_17			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(3)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};	

	/// <summary>
	/// ID 2 comes third: collecting it sends a power-up in from beyond the screen edge on the side
	/// opposite the item's slot.
	/// </summary>
	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_16			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(2)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};	

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_15			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};	

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_14			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(2)
											, new stFloorItems(1)
								};	

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_13			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)	
								};	

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_12			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)	
								};	

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_11			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_10			=	{
											  new stFloorItems(0)
											, new stFloorItems(2)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_09			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};
	
	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_08			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_07			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(3)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_06			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_05			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(2)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_04			=	{
											  new stFloorItems(3)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_03			=	{
											  new stFloorItems(0)
											, new stFloorItems(2)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};

	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_02			=	{
											  new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(3)
											, new stFloorItems(1)
								};

	/// <summary>
	/// Seven entries give a pAmount of 6, so six slotted pickups come before the final ID 1.
	/// </summary>
	static readonly stFloorItems[]	cPATTERN_ITEMS_FLOOR_01			=	{
											  new stFloorItems(0)
											, new stFloorItems(2)
											, new stFloorItems(0)
											, new stFloorItems(0)
											, new stFloorItems(3)
											, new stFloorItems(0)
											, new stFloorItems(1)
								};


	/// <summary>
	/// Each table here holds exactly four ID 0 entries and ends with ID 1. On a full floor the four
	/// ID 0 pickups light pLights[0] to pLights[3] yellow in turn, and the final ID 1 pickup, the
	/// fifth call to mElevatorLightsOn, turns them all green.
	/// </summary>
	static readonly stPatternItems[] cPATTERN_ITEMS		=	{
										new stPatternItems(ref cPATTERN_ITEMS_FLOOR_19)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_18)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_17)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_16)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_15)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_14)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_13)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_12)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_11)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_10)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_09)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_08)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_07)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_06)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_05)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_04)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_03)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_02)
									, new stPatternItems(ref cPATTERN_ITEMS_FLOOR_01)
							};


	/// <summary>
	/// Right side: entry 0 covers ticks 0 to 9, and entries 1 and 2 override ticks 2 to 3 and 7 to
	/// 8 with ID 2; tick 10 matches nothing, so the counter wraps to 0. The left side covers 0 to
	/// 10, with ID 2 overrides at 4, 7 and 10. Each side draws its first interval from entry 0's
	/// 1.5 to 3.0 seconds.
	/// </summary>
	static readonly stFloorDispenser	cDISPENSER_FLOOR_19	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 9)	//From To
												, new stDelay(0.1f, 0.0f) //Start End
												, new stTime(1.5f, 3.0f)	//Min Max
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(2, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(7, 8)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(4, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(7, 7)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(10, 10)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	/// <summary>
	/// Types 1 and 6 both appear here. mDispenserProcessSide counts a spawned type toward the floor
	/// counts only when it equals clAssetManager.enType.Enemy or Friendly.
	/// </summary>
	static readonly stFloorDispenser	cDISPENSER_FLOOR_18	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 30)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		1
												, 0
												, new stRange(4, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(7, 7)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 9)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(2, 2)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(5, 5)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(8, 8)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	/// <summary>
	/// On the right side, the -1 rule over ticks 3 to 6 silences the broad rule for four ticks, and
	/// tick 7 then uses ID 1. With a broad range reaching 30, the counter must pass 30 before this
	/// side wraps.
	/// </summary>
	static readonly stFloorDispenser	cDISPENSER_FLOOR_17	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 30)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 3
												, new stRange(2, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(	 -1
												, 0
												, new stRange(3, 6)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(7, 7)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 30)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(1, 1)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(4, 4)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(7, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_16	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 30)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		1
												, 0
												, new stRange(1, 1)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(2, 2)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(5, 5)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(9, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(13, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(1, 4)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(6, 7)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(10, 12)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	/// <summary>
	/// Both sides start with one ID 4 tick at 0. Ticks 1 to 4 are then silent, with a one-second
	/// delay and a fixed 1.5-second interval, and from tick 5 the broad rule and its overrides
	/// apply. On the right, tick 10 falls in entries 2 and 4, and entry 4 wins as the later one.
	/// </summary>
	static readonly stFloorDispenser	cDISPENSER_FLOOR_15	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 4
												, new stRange(0, 0)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(1, 4)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(5, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(7, 8)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(10, 12)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 4
												, new stRange(0, 0)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(1, 4)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(5, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(7, 9)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(11, 13)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	/// <summary>
	/// The left side's broad rule uses ID 1 with a 0.3-second start delay. It is overridden at
	/// ticks 1 to 2, 4, 5 to 6 and 9 to 10, and tick 13 wraps to 0.
	/// </summary>
	static readonly stFloorDispenser	cDISPENSER_FLOOR_14	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 5
												, new stRange(1, 1)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(2, 3)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(4, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(5, 7)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(8, 10)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(11, 11)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 12)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(1, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(4, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(5, 6)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(9, 10)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_13	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 16)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(2, 4)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 5
												, new stRange(6, 6)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(7, 11)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(12, 13)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(14, 14)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 3
												, new stRange(1, 1)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(2, 3)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(6, 7)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(8, 9)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(12, 12)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_12	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(2, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 5
												, new stRange(4, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(5, 9)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(10, 12)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(2, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 4
												, new stRange(5, 5)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(6, 9)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(10, 11)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_11	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(1, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(3, 3)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 3
												, new stRange(4, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(5, 7)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(6, 8)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(10, 11)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(13, 13)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 3
												, new stRange(1, 1)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(2, 2)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(6, 6)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(8, 10)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(13, 13)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);
	
	static readonly stFloorDispenser	cDISPENSER_FLOOR_10	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(1, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		1
												, 0
												, new stRange(3, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(5, 7)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(10, 12)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(2, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(4, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 4
												, new stRange(5, 5)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(6, 9)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_09	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(1, 2)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(4, 6)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(7, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(1, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 4
												, new stRange(3, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(4, 7)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_08	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		1
												, 0
												, new stRange(1, 1)
												, new stDelay(0.5f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(2, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(4, 6)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(8, 9)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(10, 12)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(2, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 3
												, new stRange(3, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(4, 5)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(9, 9)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	/// <summary>
	/// The left side has only two rules: ID 1 over ticks 0 to 15 and ID 2 at ticks 5 and 6,
	/// wrapping at 16.
	/// </summary>
	static readonly stFloorDispenser	cDISPENSER_FLOOR_07	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(1, 1)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 5
												, new stRange(2, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(3, 5)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(6, 7)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(8, 9)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(11, 12)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(5, 6)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_06	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 4
												, new stRange(0, 0)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(1, 2)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		1
												, 0
												, new stRange(4, 4)
												, new stDelay(0.5f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(5, 7)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 4
												, new stRange(2, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(3, 4)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(5, 5)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(8, 8)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	/// <summary>
	/// Right side: entries 0 and 1 both include tick 0, so entry 1 with ID 1 is used from the very
	/// first tick through tick 2. Left side: entry 1 overrides tick 0 with ID 3, and two -1 rules
	/// silence ticks 1 to 2 and 4 to 6.
	/// </summary>
	static readonly stFloorDispenser	cDISPENSER_FLOOR_05	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(0, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(3, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(6, 8)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(10, 10)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 3
												, new stRange(0, 0)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(1, 2)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 3
												, new stRange(3, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(4, 6)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
							}
					);

	/// <summary>
	/// On the left side, the -1 rule at tick 7 makes a single silent tick between the ID 2 override
	/// at 6 and the broad rule from tick 8.
	/// </summary>
	static readonly stFloorDispenser	cDISPENSER_FLOOR_04	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		1
												, 0
												, new stRange(1, 1)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(2, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 5
												, new stRange(4, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(5, 7)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(8, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(6, 6)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(7, 7)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_03	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 10)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(2, 4)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(5, 5)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(8, 8)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(3, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(5, 5)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(8, 8)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_02	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 4
												, new stRange(1, 1)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(2, 3)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(4, 5)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(6, 8)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 10)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		1
												, 0
												, new stRange(1, 1)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(2, 2)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(3, 3)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		-1
												, 0
												, new stRange(4, 4)
												, new stDelay(1.0f, 0.0f)
												, new stTime(1.5f, 1.5f)
											)
							}
					);

	static readonly stFloorDispenser	cDISPENSER_FLOOR_01	=	new stFloorDispenser(	new stSideDispenser[] {
								  new stSideDispenser(		6
												, 0
												, new stRange(0, 15)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(2, 4)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(6, 7)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 1
												, new stRange(9, 11)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(14, 14)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
						, new stSideDispenser[] {
								  new stSideDispenser(		6
												, 1
												, new stRange(0, 15)
												, new stDelay(0.3f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(2, 2)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(5, 5)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 2
												, new stRange(9, 9)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
								, new stSideDispenser(		6
												, 0
												, new stRange(13, 13)
												, new stDelay(0.1f, 0.0f)
												, new stTime(1.5f, 3.0f)
											)
							}
					);


	/// <summary>
	/// Indexed by pIndex like the other per-floor tables, with entry 0 holding the _19 data.
	/// mDispenser looks up both sides from it on every frame.
	/// </summary>
	static readonly stPatternDispenser[]	cPATTERN_DISPENSAR		=	{
										  new stPatternDispenser(ref cDISPENSER_FLOOR_19)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_18)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_17)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_16)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_15)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_14)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_13)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_12)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_11)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_10)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_09)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_08)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_07)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_06)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_05)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_04)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_03)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_02)
										, new stPatternDispenser(ref cDISPENSER_FLOOR_01)
							};
}
