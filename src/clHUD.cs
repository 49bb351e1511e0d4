/*
 * Heads-up display showing the score and the current weapon with its ammo, and sliding as a whole
 * vertically in and out of view. Start places the two entries for the screen's aspect ratio and
 * parks the display at the hidden height. mSetShow and mSetHide pick a direction, and Update
 * animates it over 0.35 s before settling in Idle. The update methods rewrite text only when the
 * shown number changes.
 */
using UnityEngine;
using System;
//------------------------------------------------------------------------------

public class clHUD : MonoBehaviour {	
  #region Structures
  [Serializable]
  public class clEntry {
    public Transform          pTransform;
    public TextMesh           pValue;
    public MeshRenderer       pRenderer;
    public TextMesh           pTextMesh;
    [HideInInspector] public int pID;
    [HideInInspector] public int pNumber;
  }
  #endregion

  #region Enums
  private enum enStatus {
    Null,
    Show,
    Hide
  }

  private enum enAligment {
    Null,
    Left,
    Right,
    Top,
    Bottom
  }

  private enum enPrgCtrl {
    Null,
    Show,
    Idle,
    Hide
  }

  private enum enSide {
    Null,
    Left,
    Right
  }
  #endregion
    
  #region Variables
  private enPrgCtrl       pPrgCtrl;

  private Transform       pTransform;
  private enStatus        pStatus;
  /// <summary>
  /// Index into the two position tables, chosen from the camera aspect ratio in Start.
  /// </summary>
  private int             pARIdx;

  private float           pPosYHide;
  private float           pPosYShow;

  public clEntry          pScore;
  public clEntry          pWeapon;

  public GameObject[]     pWeapons;

  private float           pTime;
  #endregion

  #region Vectors
  /// <summary>
  /// Positions per aspect index, from narrowest to widest screen. Only x changes, moving the entry
  /// outward as the screen gets wider.
  /// </summary>
  private Vector2[] cPOS_WEAPON_RIGHT = new Vector2[5] {
    new Vector3(5.52f, 3.95f),
    new Vector3(6.30f, 3.95f),
    new Vector3(6.80f, 3.95f),
    new Vector3(7.35f, 3.95f),
    new Vector3(7.68f, 3.95f)
  };

  private Vector3[] cPOS_SCORE_LEFT = new Vector3[5] {
    new Vector3(-6.20f, 4.37f),
    new Vector3(-7.00f, 4.37f),
    new Vector3(-7.50f, 4.37f),
    new Vector3(-8.05f, 4.37f),
    new Vector3(-8.40f, 4.37f)
  };
  #endregion

  #region Functions
  public void mEnabled(bool aEnabled) {
    
  }

  //----------------------------------------------------------------------------

  public void mUpdateScore() {
    if (pScore.pNumber != clGameData.pProperties.pScore) {
      pScore.pNumber = clGameData.pProperties.pScore;
      pScore.pValue.text = clAuxFunctions.mFormatValue(pScore.pNumber);      
    }
  }

  //----------------------------------------------------------------------------

  public void mUpdateWeapon(int aValue) {
    pWeapon.pID = aValue;

    for (int i = 0; i < pWeapons.Length; i++) {
      pWeapons[i].SetActive(false);
    }
    // aValue must be a valid index into pWeapons; only that one object stays active.
    pWeapons[pWeapon.pID].SetActive(true);
  }

  //----------------------------------------------------------------------------

  public void mUpdateAmmo(int aValue) {
    if (pWeapon.pNumber != aValue) {
      pWeapon.pNumber = aValue;
      pWeapon.pValue.text = clAuxFunctions.mFormatValue(aValue, 3);
    }
  }

  //----------------------------------------------------------------------------
  
  private void mShow() {
    pTime += Time.deltaTime;

    // Example: after 0.175 s progress is 0.5 and SmoothStep gives a height of 2, halfway between 4
    // and 0. SmoothStep clamps progress, so the last frame lands exactly on the target.
    float _prg  = pTime / 0.35f;
    float _poy  = Mathf.SmoothStep(pPosYHide, pPosYShow, _prg);
    pTransform.position = new Vector3(pTransform.position.x, _poy, pTransform.position.z);

    if (_prg >= 1f) {
      pTime   = 0f;
      pPrgCtrl = enPrgCtrl.Idle;
    }
  }

  //----------------------------------------------------------------------------
  
  private void mHide() {
    pTime += Time.deltaTime;

    float _prg  = pTime / 0.35f;
    float _poy  = Mathf.SmoothStep(pPosYShow, pPosYHide, _prg);
    pTransform.position = new Vector3(pTransform.position.x, _poy, pTransform.position.z);

    if (_prg >= 1f) {
      pTime   = 0f;
      pPrgCtrl = enPrgCtrl.Idle;
    }
  }

  //----------------------------------------------------------------------------

  public void mSetHide() {
    // The status check stops a repeated request from restarting an animation already moving the
    // same way.
    if (pStatus != enStatus.Hide) {
      pTime = 0f;
      pStatus = enStatus.Hide;
      pPrgCtrl = enPrgCtrl.Hide;
    }
  }

  //----------------------------------------------------------------------------

  public void mSetShow() {
    if (pStatus != enStatus.Show) {
      pTime = 0f;
      pStatus = enStatus.Show;
      pPrgCtrl = enPrgCtrl.Show;
    }
  }
  #endregion

  #region Unity
  private void Awake() {
    clGameRefs.pHUD = this;
    pTransform = transform;
  }
  
  //----------------------------------------------------------------------------
  
  private void Start() {
    float _ar = Camera.main.aspect;
    Vector2 _score, _weapon = Vector2.zero;

    // Later checks overwrite earlier ones, so the widest matching band wins. An aspect of 1.6
    // gives index 2, a 16:9 screen (about 1.78) gives 4, and anything below 1.33 keeps the field's
    // default of 0.
    if (_ar >= 1.33f) pARIdx = 0;
    if (_ar >= 1.50f) pARIdx = 1;
    if (_ar >= 1.60f) pARIdx = 2;
    if (_ar >= 1.70f) pARIdx = 3;
    if (_ar >= 1.77f) pARIdx = 4;

    pScore.pTextMesh.anchor     = TextAnchor.MiddleLeft;
    pScore.pTextMesh.alignment  = TextAlignment.Left;
    pScore.pTransform.position  = new Vector3(cPOS_SCORE_LEFT[pARIdx].x, cPOS_SCORE_LEFT[pARIdx].y, pScore.pTransform.position.z);

    pWeapon.pTextMesh.anchor    = TextAnchor.MiddleRight;
    pWeapon.pTextMesh.alignment = TextAlignment.Right;
    pWeapon.pTransform.position = new Vector3(cPOS_WEAPON_RIGHT[pARIdx].x, cPOS_WEAPON_RIGHT[pARIdx].y, pWeapon.pTransform.position.z);

    // Hidden is 4 units up and shown is 0; the display starts hidden.
    pPosYHide = 4f;
    pPosYShow = 0f;

    pTransform.position = new Vector3(pTransform.position.x, pPosYHide, pTransform.position.z);
  }

  //----------------------------------------------------------------------------
  
  private void Update() {
    // Idle and Null need no work; the display stays where the last animation left it.
    switch(pPrgCtrl) {
      case enPrgCtrl.Show:
        mShow();
      break;
      
      case enPrgCtrl.Hide:
        mHide();
      break;
    }
  }
  #endregion
}
