/*
 * Shows one sub-menu at a time, loading its prefab by name from Resources under
 * cPREFAB_SUB_MENUS_PATH and parenting it under this object. Callers and notification handlers
 * only buffer requests through RequestMenuIndex and RequestClearMenu. Update acts on them from
 * IDLE: it springs the old menu out, moves to TRANSITION_OUT to replace or clear it, then goes to
 * TRANSITION_IN and back to IDLE a frame later. Initialize must run after Start, because Start
 * resets the state to NOT_INITIALIZED, which Update ignores.
 */
using UnityEngine;

public class clMenuManager : MonoBehaviour 
{
	/// <summary>
	/// Tracks work done while the menu sits idle. It is reset only in the INITIALIZE step, so the
	/// newsfeed check runs at most once per initialization.
	/// </summary>
	public struct stIdleStateTasks
	{
		public float elapsedTime;
		public bool newsfeedDone;

		public void ResetSystem()
		{
			elapsedTime = 0;
			newsfeedDone = false;
		}
	}

	//-------------------------------------------------
	// CONSTANT:
	//-------------------------------------------------
	public const int SUB_IDX_NONE 		= -1;
	public const int SUB_IDX_MAIN_MENU 	= 0;
	public const int SUB_IDX_OPTIONS 	= 1;
	public const int SUB_IDX_GAME_OVER 	= 2;
	public const int SUB_IDX_TUTORIAL 	= 3;
	public const int SUB_IDX_PAUSE 		= 4;
	public const int SUB_IDX_SHOP 		= 5;
	public const int SUB_IDX_MISSIONS 	= 6;
	/// <summary>
	/// The values follow the SUB_IDX constants, from Main at 0 to Missions at 6.
	/// </summary>
	public enum enMenuIndex { Main = SUB_IDX_MAIN_MENU, Options, GameOver, Tutorial, Pause, Shop, Missions }
	public const string cPREFAB_SUB_MENUS_PATH = "Menus/SubMenus/";

	//-------------------------------------------------
	// STATES:
	//-------------------------------------------------
	public enum STATE
	{
		NOT_INITIALIZED, INITIALIZE, 
		IDLE, TRANSITION_OUT, TRANSITION_IN, 
		OFFLINE, WAITING
	}

	//-------------------------------------------------
	// ARRAY & LISTS
	//-------------------------------------------------
	public string[] pSubMenus;
	
	//-------------------------------------------------
	// BEHAVIOURS:
	//-------------------------------------------------
	private static clMenuManager instance;

	//-------------------------------------------------
	// GAMEPLAY-MECHANICS:
	//-------------------------------------------------
	public STATE 	pCurrentState;
	public int		initializationMenuIndex;
	/// <summary>
	/// This is SUB_IDX_NONE (-1) when no sub-menu is shown.
	/// </summary>
	public int		activeSubMenuIndex;
	/// <summary>
	/// The pending index, where SUB_IDX_NONE means no request. Each RequestMenuIndex overwrites it,
	/// so only the latest request survives.
	/// </summary>
	private int		requestedMenuIndexBuffer;
	/// <summary>
	/// Set to the outgoing index when a menu is replaced or cleared. NTF_GO_PREVIOUS requests it,
	/// and when it is SUB_IDX_NONE, IDLE treats that request as empty.
	/// </summary>
	public int		previousSubMenuIndex;
	private bool 	requestedClearMenus;
	public clSubMenu pSubMenu;
	
	//-------------------------------------------------
	// CONTROL-FLAGS:
	//-------------------------------------------------
	private const float TIME_TO_DELETE_OLD_SUB_MENU_DELAY = 0.5f;
	private bool requestedDisableMenuCamera;
	private float cameraDisableRequestElapsedTime;
	/// <summary>
	/// Because this struct is held in a field, ResetSystem and the elapsedTime update modify it in
	/// place.
	/// </summary>
	private stIdleStateTasks idleTasks;

	//-------------------------------------------------
	// PROPERTIES:
	//-------------------------------------------------
	public GameObject SubMenuShadowPrefab;
		
	//-------------------------------------------------
	// COMPONENTS:
	//-------------------------------------------------
	public clPopupManager 	pPopupManager;
	public Camera 	pMenuCameraObject;

	void Awake() 
	{
		//Ntf. register:
		clNotificationCenter.AddObserver(this, "NTF_GO_PREVIOUS");
		clNotificationCenter.AddObserver(this, "NTF_GO_MAIN_MENU");
		clNotificationCenter.AddObserver(this, "NTF_CLEAR_ALL_MENUS");
		clNotificationCenter.AddObserver(this, "NTF_SHOW_HINT_DONE");
		clNotificationCenter.AddObserver(this, "NTF_NEWSFEED_RESULT");

		//singleton simulated class:
		instance = this;
	}

	/// <summary>
	/// Gets the menu manager instance
	/// </summary>
	/// <returns>The instance</returns>
	public static clMenuManager GetInstance()
	{
		// Returns null until an Awake has run; if several managers exist, the last one to wake is
		// returned.
		return instance;
	}
	public void Initialize () 
	{
		if (pPopupManager == null)
		{
			Debug.Log ("ERROR: PopupManager not assigned!");
		}
		for (int i = 0; i < pSubMenus.Length; i++)
		{
			if( pSubMenus[i] == null)
			{
				Debug.Log ("ERROR: Sub menu not assigned. Check the submenus array on the MenuManager prefab.");
			}
		}
		// Update picks this up on the next frame and does the actual setup.
		pCurrentState = STATE.INITIALIZE;
	}

	void Start()
	{
		// Update has no case for NOT_INITIALIZED, so nothing happens until Initialize is called.
		pCurrentState = STATE.NOT_INITIALIZED;
	}

	void Update () 
	{
		switch (pCurrentState) 
		{
			case STATE.INITIALIZE:
				pPopupManager.Initialize();
				
				requestedClearMenus = false;
				activeSubMenuIndex = SUB_IDX_NONE;
				previousSubMenuIndex = SUB_IDX_NONE;
				
				requestedDisableMenuCamera = false;
				cameraDisableRequestElapsedTime = 0;
				
				idleTasks.ResetSystem();
				
				// Buffers the first menu; the IDLE state set next loads it on the following frame.
				RequestMenuIndex(initializationMenuIndex);
				
				pCurrentState = STATE.IDLE;
				break;

			case STATE.TRANSITION_IN:
				// The requested index became active when the prefab was instantiated, so a request
				// made since then stays buffered for IDLE.
				pCurrentState = STATE.IDLE;
				break;
				
			case STATE.TRANSITION_OUT:
				// On the clear path, the old menu's destruction is scheduled and the manager stays
				// in OFFLINE until a new RequestMenuIndex.
				if (requestedClearMenus) {
					requestedClearMenus = false;

					previousSubMenuIndex = activeSubMenuIndex;
					activeSubMenuIndex = SUB_IDX_NONE;
					if (pSubMenu != null) DestroyObject(pSubMenu.gameObject, TIME_TO_DELETE_OLD_SUB_MENU_DELAY);
					pSubMenu = null;

					pCurrentState = STATE.OFFLINE;
				}
				else {
					previousSubMenuIndex = activeSubMenuIndex;
					// The old menu is destroyed on a delay, so for a while it coexists with the
					// new one. A retry after a failed load finds it already gone.
					if (pSubMenu != null) DestroyObject(pSubMenu.gameObject, TIME_TO_DELETE_OLD_SUB_MENU_DELAY);
					pSubMenu = null;

					//Instantiate new and transition in:
					string pfbPath = cPREFAB_SUB_MENUS_PATH + pSubMenus[requestedMenuIndexBuffer];
					Object pfb = Resources.Load(pfbPath);
					GameObject go = (pfb != null) ? Instantiate(pfb) as GameObject : null;
					if (go != null) {
						pSubMenu = go.GetComponent<clSubMenu>();
						if (pSubMenu == null) {
							Debug.Log ("ERROR: unable to retrieve submenu component class: " + go);
						}
						else 
						{
							pSubMenu.SpringInComponents();
							pSubMenu.RegisterObservers();
						}
						// The new object is parented even when the clSubMenu component is missing,
						// and its index is still marked active below.
						go.transform.parent = this.gameObject.transform;
					}
					else {
						Debug.Log ("Unable to transition in requested sub menu with index: " + requestedMenuIndexBuffer);
						return;
					}

					activeSubMenuIndex = requestedMenuIndexBuffer;
					requestedMenuIndexBuffer = SUB_IDX_NONE;
					pCurrentState = STATE.TRANSITION_IN;
				} 
				break;
				
			case STATE.IDLE:
				// A clear requested after the last RequestMenuIndex wins over any buffered index.
				if(requestedClearMenus) {
					if (activeSubMenuIndex != SUB_IDX_NONE)
					{
						if (pSubMenu != null)
						{
							pSubMenu.SpringOutComponents();
							pSubMenu.UnRegisterObservers();
						}
						else
						{
							Debug.Log ("Request to clear menu has failed beacuse there is no submenu object instantiated!");
						}
						pCurrentState = STATE.TRANSITION_OUT;
					}
					else
					{
						// Nothing is shown, so the clear request is simply dropped.
						requestedClearMenus = false;
					}
				}
				else if (requestedMenuIndexBuffer != SUB_IDX_NONE)
				{
					// A request for the menu already shown is dropped.
					if (requestedMenuIndexBuffer != activeSubMenuIndex)
					{
						// With no current menu there is nothing to spring out, so the new menu
						// loads here and TRANSITION_OUT is skipped.
						if( activeSubMenuIndex == SUB_IDX_NONE)
						{
							string pfbPath = cPREFAB_SUB_MENUS_PATH + pSubMenus[requestedMenuIndexBuffer];
							Object pfb = Resources.Load(pfbPath);
							GameObject go = (pfb != null) ? Instantiate(pfb) as GameObject : null;
							if (go != null) {
								pSubMenu = go.GetComponent<clSubMenu>();
								go.transform.parent = this.gameObject.transform;
							}
							else {
								Debug.Log ("Unable to instantiate requested sub menu with index: " + requestedMenuIndexBuffer);
								return;
							}
							if (pSubMenu != null) {
								pSubMenu.SpringInComponents();
								pSubMenu.RegisterObservers();
							}
							else {
								Debug.Log("Unable to retrieve subMenu component from subMenu prefab: " + go.name);
							}
							activeSubMenuIndex = requestedMenuIndexBuffer;
							requestedMenuIndexBuffer = SUB_IDX_NONE;
							pCurrentState = STATE.TRANSITION_IN;
						}
						else
						{

							// Springs the current menu out now; the swap itself happens in
							// TRANSITION_OUT on the next frame.
							if (pSubMenu != null)
							{
								pSubMenu.SpringOutComponents();
								pSubMenu.UnRegisterObservers();
							}
							else
							{
								Debug.Log ("ERROR: failed to transition out the current subMenu because it's null!");
							}
							pCurrentState = STATE.TRANSITION_OUT;
						}
					}
					else 
					{
						requestedMenuIndexBuffer = SUB_IDX_NONE;
					}
				}
				else
				{
					CheckIdleTasks();	
				}
				break;
			case STATE.OFFLINE:
				break;
			case STATE.WAITING:
				break;
				
		}
	}
	private void CheckIdleTasks()
	{
		// Time accumulates only on IDLE frames with no pending request.
		idleTasks.elapsedTime += Time.deltaTime;
		// The check needs at least one second of that idle time; at 60 fps, for example, that is
		// 60 frames.
		if (idleTasks.elapsedTime < 1) return;

		if (!idleTasks.newsfeedDone && activeSubMenuIndex == SUB_IDX_MAIN_MENU)
		{
			// This is polled every idle frame until the news manager reports done; newsfeedDone is
			// then set whether or not the popup was allowed.
			if (clGameRefs.pNewsManager.mItsDone())
			{
				if (clGameRefs.pNewsManager.mCanShow())
				{
					pPopupManager.RequestPopupYesNo(clPopupManager.POPUP_ID_NEWSFEED, 1.2f, string.Empty, string.Empty, string.Empty, string.Empty, "NTF_NEWSFEED_RESULT", true);
				}
				idleTasks.newsfeedDone = true;
			}
		}
	}
	
	// Public interface methods
	public bool IsMenuIdle()
	{
		// OFFLINE, which is reached after a clear, also counts as idle.
		return pCurrentState == STATE.IDLE || pCurrentState == STATE.OFFLINE;
	}

	public void RequestMenuIndex(int menuIdx)
	{
		// Leaving OFFLINE here lets the IDLE case pick up the new index.
		if (pCurrentState == STATE.OFFLINE)
		{
			pCurrentState = STATE.IDLE;
		}

		requestedDisableMenuCamera = false;
		// A new index cancels any pending clear.
		requestedClearMenus = false;
		requestedMenuIndexBuffer = menuIdx;
	}
	
	public void RequestClearMenu()
	{
		requestedClearMenus = true;
	}
	
	public void RequestEnableMenuCamera()
	{
	}
	
	public void RequestDisableMenuCamera()
	{
	}
	
	//========================================================================================
	// NOTIFICATION HANDLERS:
	//========================================================================================
	public void NTF_GO_MAIN_MENU()
	{
		RequestMenuIndex (SUB_IDX_MAIN_MENU);
	}
	
	public void NTF_GO_PREVIOUS()
	{
		RequestMenuIndex (previousSubMenuIndex);
	}
	
	public void NTF_SHOW_HINT_DONE()
	{
		clGameRefs.pGameManager.mEventPlayerGameOver();
	}
	public void NTF_NEWSFEED_RESULT(clNotification n)
	{
		// The popup reports the pressed button under HASH_RESULT: button A opens the store URL,
		// and button B does nothing here.
		switch ((int)n.pData[clPopupManager.HASH_RESULT]) 
		{
			case clPopupManager.RESULT_BTN_A:
				Application.OpenURL(clGameRefs.pNewsManager.pStoreURL);
				break;
			case clPopupManager.RESULT_BTN_B:
				break;
		}
	}

}
