using UnityEngine;

//
// This class represents a menu buildng block
//
public class clSubMenu : MonoBehaviour 
{
	/// <summary>
	/// Hidden in the Inspector; the values are assigned from code.
	/// </summary>
	[HideInInspector]
	public string pMenuName;
	[HideInInspector]
	public clFadeShadow pShadowInstance;
	
	//
	// Attaches a shadow instance
	//
	public void AttachShadow() 
	{
		// Instantiates a new shadow each call; RemoveShadow only fades the latest one, so calls
		// should be paired.
		GameObject shadowGO = Object.Instantiate( clMenuManager.GetInstance().SubMenuShadowPrefab.gameObject ) ;
		// Pushes the shadow 10 units along z so it sits at a different depth than the menu.
		shadowGO.transform.position += new Vector3(0.0f, 0.0f, 10.0f);
		pShadowInstance = shadowGO.GetComponent<clFadeShadow>();
	}
	
	//
	// Removes shadow instance
	//
	public void RemoveShadow() 
	{
		if( pShadowInstance != null )
		{
			pShadowInstance.RequestfadeOut();
		}
	}
	
	
	//
	// Executes the Spring command for all subcomponents
	//
	public virtual void SpringInComponents()
	{
	}
	
	//
	// Executes the Spring command for all subcomponents
	//
	public virtual void SpringOutComponents()
	{
	}
	
	//
	// Registers observers for general Notifications
	//
	public virtual void RegisterObservers()
	{
	}
	
	//
	// Unregisters observers for general Notifications
	//
	public virtual void UnRegisterObservers()
	{
	}
}
