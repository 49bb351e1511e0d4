/*
 * Static registry through which the game's components reach shared managers and objects. Some
 * entries are filled by the components themselves, such as pGameManager in clGameManager.Start and
 * pHUD in clHUD.Awake. clGameManager creates and clears the engine, start room and end room
 * holders as levels are built and torn down.
 */
#region Using Directives
using UnityEngine;
#endregion

//##############################################################################

public class clGameRefs {
  #region Variables
  public static clGenericHolder<clMainCamera>             pMainCamera;
  public static clGenericHolder<clMenuCamera>             pMenuCamera;
  public static clGenericHolder<clMenuManager>            pMenuManager;
  public static clSoundManager                            pSoundManager;
  public static clProfileManager                          pProfileManager;
  public static clAssetManager                            pAssetManager;
  public static clIAPManager                              pIAPManager;
  public static clAdManager                               pAdManager;
  public static clNewsManager                             pNewsManager;
  public static clPlayfield                               pPlayfield;
  public static clGameManager                             pGameManager;
  public static clArmory                                  pArmory;
  public static clHUD                                     pHUD;
  /// <summary>
  /// These three holders are null whenever their object is absent. clGameManager sets them to null
  /// after destroying the object, so code that runs outside a level or the end scene must expect
  /// null.
  /// </summary>
  public static clGenericHolder<clEngine>                 pEngine;
  public static clGenericHolder<clStartRoom>              pStartRoom;
  public static clGenericHolder<clEndRoom>                pEndRoom;
  #endregion
}
