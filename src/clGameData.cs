/*
 * Holds the game's shared state as static struct fields that any class can read and write, plus
 * language and asset code constants. mReset rebuilds each gameplay struct at the start of a run,
 * setting the floor to 20 and the player ID from the profile manager. mInitiate only sets the
 * language index.
 */
using UnityEngine;

public class clGameData 
{
	//>> Multi-language

	public const string			cLANGUAGE_CODE_ENGLISH		= "en"; 	//English
	public const string			cLANGUAGE_CODE_PORTUGUES	= "pt"; 	//Portuguese (Portugal)
	public const string			cLANGUAGE_CODE_SPANISH		= "es"; 	//Spanish
	public const string			cLANGUAGE_CODE_FRENCH		= "fr"; 	//French
	public const string			cLANGUAGE_CODE_CHINESE		= "zh"; 	//Chinese

	/// <summary>
	/// The indices number six languages against five codes, because Portugal and Brazil get
	/// separate indices.
	/// </summary>
	public const int			cLANGUAGE_IDX_EN			= 0; 	//English
	public const int			cLANGUAGE_IDX_PT			= 1; 	//Portuguese (Portugal)
	public const int			cLANGUAGE_IDX_BR			= 2; 	//Portuguese (Brazilian)
	public const int			cLANGUAGE_IDX_ES			= 3; 	//Spanish
	public const int			cLANGUAGE_IDX_FR			= 4; 	//French
	public const int			cLANGUAGE_IDX_CN			= 5; 	//Chinese

	//Asset type codes (clGameDefs.cGAME_ELEMENT_*) and pickup IDs
	public const int			cASSET_TYPE_PLAYER			= 0;
	public const int			cASSET_TYPE_FRIENDLY		= 1;
	public const int			cASSET_TYPE_ITEM			= 2;
	public const int			cASSET_TYPE_AMMO			= 3;
	public const int			cASSET_TYPE_POWER_UP		= 4;
	public const int			cASSET_TYPE_HAZARD			= 5;
	public const int			cASSET_TYPE_ENEMY			= 6;
	public const int			cASSET_TYPE_REWARD			= 7;
	public const int			cASSET_TYPE_PROP			= 8;
	public const int			cASSET_TYPE_PROJECTILE		= 100;
	public const int			cASSET_TYPE_PARTICLE		= 101;
	public const int			cITEM_RETINAL_SCANNER_BLACK	= 3;	//the bomb, clItemDefs.cITEM_D
	public const int			cAMMO_RIFFLE				= 0;	//ammo IDs are weapon IDs
	public const int			cAMMO_SHOTGUN				= 1;
	public const int			cAMMO_ROCKET				= 2;
	public const int			cREWARD_CD_DVD_USB_FLASH	= 0;	//the ammo box, clRewardDefs.cREWARD_A

	public struct stLocalization
	{
		public string 			pCountry;
		public string 			pLanguage;
		public int 				pLanguageIdx;
	}

	//Controls
	public static bool			pPaused							= false;
	public static int			pPatternIdx						= 0;

	//Properties
	public struct stProperties
	{
		public int 				pScore;
		public int 				pTokens;
	}
	/// <summary>
	/// These are static struct fields, not properties, so clGameData.pFloor.pNumber = x changes the
	/// shared value in place. Copying a struct into a local and editing it leaves the shared one
	/// unchanged.
	/// </summary>
	public static stProperties	pProperties						= new stProperties();

	//Game
	
	public enum enGameMode 
	{  
		Null = 0,
		Tutorial = 1,
		Normal = 2,
	}
	
	public struct stGame
	{
		public enGameMode 		pMode;
		public bool				pRunning;
		public bool 			pActive;
		public bool 			pRated;
		public bool				pPaused;
	}		
	/// <summary>
	/// pRunning gates clEngine.Update. It is false after mReset because new stGame zeroes every
	/// field.
	/// </summary>
	public static stGame		pGame							= new stGame();

	public struct stFloor
	{
		public int 				pNumber;
		public int 				pIndex;
		public int 				pEnemies;			//counter for enemies
		public int 				pFriendlies;		//counter for friendlies
		public bool				pReaction;
		public Transform		pCorridor;
		
		public bool 			pElevator;
	}
	public static stFloor		pFloor							= new stFloor();

	//PROPERTIES
	
	public struct stPlayer
	{
		public int 				pID;
		public Vector3 			pPosition;
		
		public bool 			pDead;
		public bool 			pVictory;
		public bool 			pRevive;
		public bool 			pContinue;

		public int				pWeaponID;
	}	
	public static stPlayer		pPlayer							= new stPlayer();	

	public static void mReset()
	{
		//Game Tools
		pPaused 				= false;

		pProperties 			= new stProperties();

		pGame					= new stGame();
		pFloor					= new stFloor();
		// Floors count down from 20. clEngine shows the UI on floor 20 and ends the player on
		// floor 0.
		pFloor.pNumber			= 20;
		
		pPlayer					= new stPlayer();
		// Needs clGameRefs.pProfileManager to be assigned before mReset is called.
		pPlayer.pID 			= clGameRefs.pProfileManager.mGetShopIndex();
	}		
	
	public static void mInitiate()
	{
		// mReset leaves pLocalization alone, so the chosen language survives between runs.
		pLocalization.pLanguageIdx = 0;
	}

	//Multi-language

	public static stLocalization							pLocalization		= new stLocalization();
	
}
