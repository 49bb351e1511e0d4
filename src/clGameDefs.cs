/*
 * Collects the game's fixed values: app identity, screen and frame settings, element codes, tag
 * and layer names, Resources prefab paths, sound IDs and particle names. Nothing here runs. Other
 * classes pass these values to Unity calls such as Resources.Load and to the sound manager, so
 * each string must match an asset or project setting, and each number must match what its consumer
 * looks up.
 */
using UnityEngine;

public class clGameDefs 
{		
	/// <summary>
	/// Serializable lets Unity store the struct's public fields in serialized data such as
	/// inspector-edited lists. The constructor fills all three fields at once.
	/// </summary>
	[System.Serializable] 
	public struct stAssetDef
	{
		public int		pID;
		public string	pName;
		public string	pAssetPath;

		public stAssetDef(int aID, string aName, string aAssetPath)
		{
			pID			= aID;
			pName		= aName;
			pAssetPath	= aAssetPath;
		}
	}

	public const	int			cAPP_ID							= 28;
	public const	string 		cVERSION						= "1.0.0";	

	public const	string		cAPP_NAME						= "Reach the Surface";
	/// <summary>
	/// Built only from const parts, so the whole string is a compile-time constant and picks up
	/// cVERSION automatically.
	/// </summary>
	public const	string		cAPP_COPYRIGHT					= "copyright (c) "+"2017 "+"calvora (v"+cVERSION+")";
	/// <summary>
	/// Virtual screen size in pixels: 768 wide by 1024 high, a portrait layout.
	/// </summary>
	public const	int			cSCREEN_VIRTUAL_WIDTH			= 768;
	public const	int			cSCREEN_VIRTUAL_HEIGHT			= 1024;

	public const	float 		cASPECT_RATIO					= 0.7496617f;
	public const	float 		cASPECT_RATIO_MENU_CAM			= 1.33333f;
	/// <summary>
	/// clEngine scales its input acceleration by Time.deltaTime, so that behaviour does not depend
	/// on this target.
	/// </summary>
	public const	int			cTARGET_FRAME_RATE				= 60;	

	public const	float 		cGAME_SPEED_DEFAULT				= 2;	
	public const	int			cNUMBER_PRODUCTS				= 46;

    public const	string		cCALVORA_TWITTER_PAGE			= "https://twitter.com/calvora";
	public const	string		cRATE_APP_URL_IOS				= "https://itunes.apple.com/app/id" + "YOUR_APP_STORE_ID";
	public const	string		cRATE_APP_URL_ADR				= "market://details?id=" + "YOUR_BUNDLE_ID";

	//Defs
	
	//Elements
	public const	int 		cGAME_ELEMENT_NULL				= -1;
	//Platform elements 
	public const	int 		cGAME_ELEMENT_PLAYER			= 0;
	/// <summary>
	/// Platform codes 0 to 8 match clGameData.cASSET_TYPE_* one for one, and world codes start at
	/// 100. clEngine passes cGAME_ELEMENT_PARTICLE to the playfield to find the folder that
	/// particles are parented to.
	/// </summary>
	public const	int 		cGAME_ELEMENT_FRIENDLY			= 1;
	public const	int 		cGAME_ELEMENT_ITEM				= 2;
	public const	int 		cGAME_ELEMENT_AMMO				= 3;
	public const	int 		cGAME_ELEMENT_POWERUP			= 4;
	public const	int 		cGAME_ELEMENT_HAZARD			= 5;
	public const	int 		cGAME_ELEMENT_ENEMY				= 6;
	public const	int 		cGAME_ELEMENT_REWARD			= 7;	
	public const	int 		cGAME_ELEMENT_PROP				= 8;
	//World elements
	public const	int 		cGAME_ELEMENT_PROJECTILE		= 100;
	public const	int 		cGAME_ELEMENT_PARTICLE			= 101;
	
	//Tags
	public const	string 		cTAG_PLAYER						= "Player";
	/// <summary>
	/// Tag strings must equal tags defined in the project, or tag lookups and comparisons fail at
	/// run time.
	/// </summary>
	public const	string 		cTAG_PLATFORM					= "Platform";
	public const	string 		cTAG_ITEM						= "Item";
	public const	string 		cTAG_AMMO						= "Ammo";
	public const	string 		cTAG_POWERUP					= "PowerUp";	
	public const	string 		cTAG_HAZARD						= "Hazard";
	public const	string 		cTAG_ENEMY						= "Enemy";
	public const	string 		cTAG_FRIENDLY					= "Friendly";
	public const	string 		cTAG_REWARD						= "Reward";
	public const	string 		cTAG_PROP						= "Prop";
	public const	string 		cTAG_PROJECTILE					= "Projectile";

	/// <summary>
	/// "MainCamera" is Unity's built-in tag, the one Camera.main looks for.
	/// </summary>
	public const	string 		cTAG_CAMERA						= "MainCamera";

	//Layermasks
	public const	string 		cLAYERMASK_GROUND				= "Ground";
	/// <summary>
	/// Layer names, which must match layers defined in the project.
	/// </summary>
	public const	string 		cLAYERMASK_SOLID				= "Solid";
	public const	string 		cLAYERMASK_PLAYER				= "Player";		

	//Prefabs
	public const	string		cPREFAB_PLAYFIELD_PATH			= "Playfield";
	public const	string		cPREFAB_PLAYFIELD_NAME			= "Playfield";

	public const	string		cPREFAB_MENU_MAIN				= "Menus/MenuMain";
	public const	string		cPREFAB_MENU_PAUSED				= "Menus/MenuPaused";

	/// <summary>
	/// Paths are relative to a Resources folder. Entries ending in "/" are prefixes that a name is
	/// appended to.
	/// </summary>
	public const	string		cPREFAB_MANAGER_PATH			= "Managers/";
	public const	string		cPREFAB_GAME_PATH				= "Game/";
	public const	string		cPREFAB_GAME_PLAYERS_PATH		= "Game/Players/";
	public const	string		cPREFAB_SHOP_PLAYERS_PATH		= "Game/Shop/";
	public const	string		cPREFAB_THEMES_TOWER_PATH		= "Menus/SubMenus/";

	public const	string		cPREFAB_MANAGER_PROFILE_NAME	= "ProfileManager";
	public const	string		cPREFAB_MANAGER_ASSET_NAME		= "AssetManager";
	public const	string		cPREFAB_MANAGER_PATTERN_NAME	= "PatternManager";
	public const	string		cPREFAB_MANAGER_SCENE_NAME		= "SceneManager";
	public const	string		cPREFAB_MANAGER_GAME_NAME		= "GameManager";
	public const	string		cPREFAB_MANAGER_SOUND_NAME		= "SoundManager";
	public const	string		cPREFAB_MANAGER_AD_NAME			= "AdManager";
	public const	string		cPREFAB_MANAGER_IAP_NAME		= "IAPManager";
	public const	string		cPREFAB_MANAGER_NEWS_NAME		= "NewsManager";

	public const	string		cPREFAB_HUD_NAME				= "HUD";
	/// <summary>
	/// These equal the literal paths clEngine loads and names its children with, such as
	/// "Game/CtrlBox" and "HUD", so moving a prefab means updating both places.
	/// </summary>
	public const	string		cPREFAB_ENGINE_NAME				= "Game/Engine";
	public const	string		cPREFAB_CTRLBOX_NAME			= "Game/CtrlBox";
	public const	string		cPREFAB_PLAYER_NAME				= "Game/Player";
	public const	string		cPREFAB_DISPENSER_NAME			= "Game/Dispenser";
	public const	string		cPREFAB_BUILDING_NAME			= "Game/Building";
	public const	string		cPREFAB_START_ROOM_NAME			= "Game/StartRoom";
	public const	string		cPREFAB_END_ROOM_NAME			= "Game/EndRoom";

	/// <summary>
	/// Music indices 0 to 2, with names given for the first two.
	/// </summary>
	public const	int 		cMUSIC_DEFAULT					= 0;
	public const	int 		cMUSIC_GAME						= 1;
	public const	int 		cMUSIC_END						= 2;

	public const	string 		cMUSIC_NAME_DEFAULT				= "00_Default";
	public const	string 		cMUSIC_NAME_GAME				= "01_Game";	
	
	/// <summary>
	/// Sound IDs run from 0 to 48 without gaps, 49 in all. They are passed as plain numbers to the
	/// sound manager; clEngine, for example, plays 10 for the elevator engine and 41 for the
	/// looping heartbeat. Inserting an ID in the middle therefore shifts every later one.
	/// </summary>
	public const	int 		cSOUND_CLICK_TAP				= 0;
	public const	int 		cSOUND_WEAPON_RPG				= 1;
	public const	int 		cSOUND_MONSTER_DEATH			= 2;
	public const	int 		cSOUND_BULLET_ON_METAL			= 3;
	public const	int 		cSOUND_IMPACT_METAL_SHEET		= 4;
	public const	int 		cSOUND_IMPACT_METAL_DEEP		= 5;
	public const	int 		cSOUND_WEAPON_RELOAD_RIFLE		= 6;
	public const	int 		cSOUND_WEAPON_RELOAD_SHOTGUN	= 7;
	public const	int 		cSOUND_WEAPON_RELOAD_RPG		= 8;
	public const	int 		cSOUND_ELEVATOR_START			= 9;
	public const	int 		cSOUND_ELEVATOR_ENGINE			= 10;
	public const	int 		cSOUND_ELEVATOR_END				= 11;
	public const	int 		cSOUND_ELEVATOR_READY			= 12;
	public const	int 		cSOUND_ELEVATOR_LIGHT_ON		= 13;
	public const	int 		cSOUND_ELEVATOR_LIGHT_OFF		= 14;
	public const	int 		cSOUND_ITEM_PART				= 15;
	public const	int 		cSOUND_ITEM_EXPLOSIVES			= 16;
	public const	int 		cSOUND_ITEM_TOILET_PAPER		= 17;
	public const	int 		cSOUND_FORKLIFT_ENGINE			= 18;
	public const	int 		cSOUND_WEAPON_RIFLE				= 19;
	public const	int 		cSOUND_RPG_EXPLOSION			= 20;
	public const	int 		cSOUND_SURVIVOR					= 21;
	public const	int 		cSOUND_WEAPON_SHOTGUN			= 22;
	public const	int 		cSOUND_WATER_DROP				= 23;
	public const	int 		cSOUND_DRAGGING					= 24;
	public const	int 		cSOUND_ROCK_JUMPS				= 25;
	public const	int 		cSOUND_WEAPON_RIFLE_EMPTY		= 26;
	public const	int 		cSOUND_WEAPON_SHOTGUN_EMPTY		= 27;
	public const	int 		cSOUND_WEAPON_RPG_EMPTY			= 28;
	public const	int 		cSOUND_OPEN_BOX					= 29;
	public const	int 		cSOUND_ROCK_BOTTOM				= 30;
	public const	int 		cSOUND_PLAYER_HURT				= 31;
	public const	int 		cSOUND_WHOOSH					= 32;
	public const	int 		cSOUND_WHOOSH_DARK				= 33;
	public const	int 		cSOUND_MONSTER_HURT				= 34;
	public const	int 		cSOUND_ITEM_MOTHERBOARD			= 35;
	public const	int 		cSOUND_MONSTER_ENTER			= 36;
	public const	int 		cSOUND_IMPACT_BALL				= 37;
	public const	int 		cSOUND_WEAPON_SELECT			= 38;
	public const	int 		cSOUND_ITEM_FADEIN      		= 39;
	public const	int 		cSOUND_WARNING_ALARM    		= 40;
	public const	int 		cSOUND_HEART_BEAT      			= 41;
	public const	int 		cSOUND_ZOMBIE_CHASE_1      		= 42;
	public const	int 		cSOUND_ZOMBIE_CHASE_2      		= 43;
	public const	int 		cSOUND_ZOMBIE_CHASE_3      		= 44;
	public const	int 		cSOUND_DROP_WEAPON      		= 45;
	public const	int 		cSOUND_STEP_RUN_1      			= 46;
	public const	int 		cSOUND_STEP_RUN_2      			= 47;
	public const	int 		cSOUND_STEP_RUN_3      			= 48;
	
	/// <summary>
	/// clEngine builds particle paths as this prefix plus one of the names below, so "ImpactRpg"
	/// loads "Particles/PAR_ImpactRpg".
	/// </summary>
	public const	string 		cPREFAB_PARTICLE_PATH			= "Particles/PAR_";	
	public const	string 		cPARTICLE_NULL					= "";	
	public const	string 		cPARTICLE_BALL_IMPACT			= "BallImpact";	
	public const	string 		cPARTICLE_COLLECT_IMPACT		= "CollectItem";	
	public const	string 		cPARTICLE_ENEMY_IMPACT			= "EnemyImpact";	
	public const	string 		cPARTICLE_FORK_LIFT_IMPACT		= "ForkliftImpact";	
	public const	string 		cPARTICLE_IMPACT_RPG			= "ImpactRpg";	
	public const	string 		cPARTICLE_LEVEL_EXPLODE			= "LevelExplode";	
	/// <summary>
	/// Muzzle flashes come in right and left versions for each weapon, except the minigun, which
	/// has one.
	/// </summary>
	public const	string 		cPARTICLE_MUZZLE_FLASH_DEFAULT_RIGHT	= "MuzzleFlashDefaultRight";	
	public const	string 		cPARTICLE_MUZZLE_FLASH_DEFAULT_LEFT		= "MuzzleFlashDefaultLeft";	
	public const	string 		cPARTICLE_MUZZLE_FLASH_SHOTGUN_RIGHT	= "MuzzleFlashShotgunRight";	
	public const	string 		cPARTICLE_MUZZLE_FLASH_SHOTGUN_LEFT		= "MuzzleFlashShotgunLeft";	
	public const	string 		cPARTICLE_MUZZLE_FLASH_RPG_RIGHT		= "MuzzleFlashRpgRight";	
	public const	string 		cPARTICLE_MUZZLE_FLASH_RPG_LEFT			= "MuzzleFlashRpgLeft";	
	public const	string 		cPARTICLE_MUZZLE_FLASH_MINIGUN			= "MuzzleFlashMiniGun";	
	public const	string 		cPARTICLE_SURVIVOR				= "Survivor";	
	public const	string 		cPARTICLE_TOILET_IMPACT			= "ToiletImpact";	
	public const	string 		cPARTICLE_TRAIL_RPG				= "TrailRpg";	
	public const	string 		cPARTICLE_EXPLOSION_TRAIL		= "ExplosionTrail";
	public const	string 		cPARTICLE_EJECT_SHELL			= "EjectShell";
	public const	string 		cPARTICLE_EJECT_BULLET			= "EjectBullet";
}
