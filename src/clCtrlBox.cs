/*
 * Drives an on-screen box of four buttons that slides vertically in and out and answers input
 * queries from keyboard keys or from touches, picked once by device type. Start places each button
 * from a table chosen by screen aspect and turns its collider into a screen rectangle, which the
 * touch queries then test. Update runs a phase machine: mSetShow and mSetHide start a 0.35 s
 * slide. A show ending in tutorial mode hands over to tutorial steps that fade in info sprites,
 * wait for a dismiss button, fade them out and set normal mode.
 */
using UnityEngine;

public class clCtrlBox : MonoBehaviour
{
    //  ### ENUMERATIONS ### //
    public enum enControlState
    {
        /// <summary>
        /// Visual state of one button; only Down and Up are written in this class, by mControlDown
        /// and mControlUp.
        /// </summary>
        Null = 0,
        Down,
        Press,
        Up
    }
    /// <summary>
    /// Values 1 to 4 matter because mSetControlButton casts an array index plus one to this type.
    /// Each query takes one of these to pick both the mapped key and the pControls slot. Null
    /// matches no case and yields false.
    /// </summary>
    public enum enControlButton
    {
        Null = 0,
        Left,
        Right,
        ActionA,
        ActionB
    }

    /// <summary>
    /// Chosen once in Start: Keyboard on desktop devices, Touch on every other device type.
    /// </summary>
    private enum enControlType
    {
        Null = 0,
        Keyboard,
        Touch
    }
    /// <summary>
    /// Phase run by Update each frame; Null and Idle run nothing, so the box stays wherever its
    /// last slide left it.
    /// </summary>
    private enum enPrgCtrl
    {
        Null = 0,
        Show,
        Idle,
        Hide,
        Tutorial
    }
    /// <summary>
    /// Last requested visibility, used only to ignore repeated mSetShow or mSetHide calls; Null
    /// before the first call lets either request through.
    /// </summary>
    private enum enStatus
    {
        Null = 0,
        Show,
        Hide
    }
    /// <summary>
    /// Steps of the tutorial sequence in mTutorial, taken in declared order from Delay to Hide and
    /// then left for enPrgCtrl.Idle.
    /// </summary>
    public enum enTutorialCtrl
    {
        Null = 0,
        Delay,
        Show,
        Idle,
        Hide
    }

    //  ### INTERNAL CLASSES ### //
    #region
    [System.Serializable]
    public struct stControl
    {
        /// <summary>
        /// Only the collider's bounds size is read, to size the screen rectangle built around
        /// pTransform's local position.
        /// </summary>
        public Collider2D pCollider;
        public Transform pTransform;
        public SpriteRenderer pRenderer;

        /// <summary>
        /// Set from the array index by mSetControlButton.
        /// </summary>
        [HideInInspector]
        public enControlButton pButton;
        /// <summary>
        /// Last visual state set by mControlDown or mControlUp, compared so repeated calls in later
        /// frames do not reapply the scale.
        /// </summary>
        [HideInInspector]
        public enControlState pState;
        /// <summary>
        /// Screen-space hit rectangle computed once in Start by mSetCollisionRectangle and tested
        /// by every touch query; it is not recomputed when the box slides.
        /// </summary>
        [HideInInspector]
        public Rect pRect;
    }
    /// <summary>
    /// Tutorial overlay: the pInfo sprites are faded in and out together, and pButton is the
    /// dismiss button whose rectangle is computed when it appears.
    /// </summary>
    [System.Serializable]
    public struct stTutorial
    {
        [HideInInspector]
        public enTutorialCtrl pCtrl;
        /// <summary>
        /// Timer for the Delay, Show and Hide steps, separate from the class's slide timer pTime.
        /// </summary>
        [HideInInspector]
        public float pTime;
        public stTutorialInfo[] pInfo;
        public stTutorialInfo pButton;
    }
    [System.Serializable]
    public struct stTutorialInfo
    {
        public Transform pTransform;
        public SpriteRenderer pRenderer;
        public BoxCollider2D pCollider;

        [HideInInspector]
        public Rect pRect;
    }
    #endregion

    //  ### INTERNAL CONSTANTS ### //
    private const int cLEFT = 0;
    /// <summary>
    /// Slots in pControls for each button. The inspector array must follow this order, with ActionB
    /// at 2 and ActionA at 3, because Start places each slot from its matching position table and
    /// the queries read these slots.
    /// </summary>
    private const int cRIGHT = 1;
    private const int cACTION_B = 2;
    private const int cACTION_A = 3;

    //  ### LOCAL VARIABLES ### //
    private enPrgCtrl pPrgCtrl;
    private enStatus pStatus;

    private Transform pTransform;

    /// <summary>
    /// Aspect bucket from 0 to 4 picked in Start and used to index the four position tables.
    /// </summary>
    private int pARIdx;
    private enControlType pType;
    /// <summary>
    /// Slide timer shared by mShow and mHide; reset to 0 by mSetShow, mSetHide and at the end of
    /// each slide so every slide starts from fraction 0.
    /// </summary>
    private float pTime;

    //  ### PUBLIC VARIABLES ### //
    [HideInInspector]
    public bool pEnabled;
    /// <summary>
    /// Four entries expected, in the slot order given by cLEFT to cACTION_A.
    /// </summary>
    public stControl[] pControls;
    public stTutorial pTutorial;

    //  ### OTHERS VARIABLES ### //
    private float pPosYHide;
    /// <summary>
    /// Root Y for hidden and shown, set in Start to -4 and 0; both slides interpolate between these
    /// two values.
    /// </summary>
    private float pPosYShow;
    /// <summary>
    /// Each table holds one position per aspect bucket, indexed by pARIdx; only x and y are used,
    /// since Start keeps each button's current z. On a 16:9 screen pARIdx is 4, so the left button
    /// goes to (-7.0, -2.6).
    /// </summary>
    private Vector2[] cPOS_BUTTON_LEFT = new Vector2[5]
    {
        new Vector3(-5.0f, -2.5f),
        new Vector3(-5.8f, -2.2f),
        new Vector3(-6.1f, -2.3f),
        new Vector3(-6.5f, -2.5f),
        new Vector3(-7.0f, -2.6f)
        //1.33, 1.50, 1.60, 1.70, 1.77
    };
    private Vector3[] cPOS_BUTTON_RIGHT = new Vector3[5]
    {
        new Vector3(-2.75f, -2.5f),
        new Vector3(-3.6f, -2.2f),
        new Vector3(-3.9f, -2.3f),
        new Vector3(-4.25f, -2.5f),
        new Vector3(-4.8f, -2.6f)
        //1.33, 1.50, 1.60, 1.70, 1.77
    };
    private Vector3[] cPOS_BUTTON_B = new Vector3[5]
    {
        new Vector3(2.75f, -2.5f),
        new Vector3(3.6f, -2.2f),
        new Vector3(3.9f, -2.3f),
        new Vector3(4.25f, -2.5f),
        new Vector3(4.8f, -2.6f)
        //1.33, 1.50, 1.60, 1.70, 1.77
    };
    private Vector3[] cPOS_BUTTON_A = new Vector3[5]
    {
        new Vector3(5.0f, -2.5f),
        new Vector3(5.8f, -2.2f),
        new Vector3(6.1f, -2.3f),
        new Vector3(6.5f, -2.5f),
        new Vector3(7.0f, -2.6f)
        //1.33, 1.50, 1.60, 1.70, 1.77
    };
    /// <summary>
    /// Pressed scale, 5% larger than the released scale below; used for both the four main buttons
    /// and the tutorial button.
    /// </summary>
    private readonly Vector3 cTOUCH_SCALE_DOWN = new Vector3(1.05f, 1.05f, 1.05f);
    private readonly Vector3 cTOUCH_SCALE_UP = new Vector3(1.00f, 1.00f, 1.00f);

    //  ### OTHER METHODS ### //
    #region
    private void mShow()
    {
        // Slides the root from pPosYHide to pPosYShow over 0.35 s. SmoothStep clamps its fraction,
        // so a last frame that overshoots 1 lands exactly on pPosYShow; halfway, at 0.175 s, Y is
        // -2.
        pTime += Time.deltaTime;
        float tNormalizedTime = pTime / 0.35f;

        float tPosYY = Mathf.SmoothStep(pPosYHide, pPosYShow, tNormalizedTime);
        // X and Z are forced to 0 every frame, so the root's horizontal placement is fixed by this
        // method.
        pTransform.position = new Vector3(0, tPosYY, 0);

        if (tNormalizedTime >= 1.0f)
        {
            pTime = 0;
            // The game mode decides what follows the slide: normal mode enables input at once,
            // while tutorial mode keeps input off and hands each later frame to mTutorial,
            // starting at its Delay step.
            switch (clGameData.pGame.pMode)
            {
                case clGameData.enGameMode.Normal:
                    {
                        pEnabled = true;
                        pPrgCtrl = enPrgCtrl.Idle;
                    }
                    break;
                case clGameData.enGameMode.Tutorial:
                    {
                        pTutorial.pCtrl = enTutorialCtrl.Delay;
                        pPrgCtrl = enPrgCtrl.Tutorial;
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Reverse of mShow over the same 0.35 s; input was already turned off by mSetHide, and at the
    /// end the phase returns to Idle with the box at pPosYHide.
    /// </summary>
    private void mHide()
    {
        pTime += Time.deltaTime;
        float tNormalizedTime = pTime / 0.35f;

        float tPosYY = Mathf.SmoothStep(pPosYShow, pPosYHide, tNormalizedTime);
        pTransform.position = new Vector3(0, tPosYY, 0);

        if (tNormalizedTime >= 1.0f)
        {
            pTime = 0;
            pPrgCtrl = enPrgCtrl.Idle;
        }
    }
    /// <summary>
    /// Color is a struct, so each renderer's color is read, changed and written back; assigning to
    /// .a on the property itself would not compile.
    /// </summary>
    private void mSetTutorialInfoAlpha(float aAlpha)
    {
        for (int i = 0; i < pTutorial.pInfo.Length; i++)
        {
            Color tColor = pTutorial.pInfo[i].pRenderer.color;
            tColor.a = aAlpha;
            pTutorial.pInfo[i].pRenderer.color = tColor;
        }
    }
    /// <summary>
    /// Toggles the info GameObjects; the Delay step sets alpha 0 before activating them so they
    /// never appear at full opacity.
    /// </summary>
    private void mSetTutorialInfoVisible(bool aEnabled)
    {
        for (int i = 0; i < pTutorial.pInfo.Length; i++)
        {
            pTutorial.pInfo[i].pTransform.gameObject.SetActive(aEnabled);
        }
    }
    /// <summary>
    /// Builds the tutorial button's screen hit rectangle the same way mSetCollisionRectangle does
    /// for the four main buttons.
    /// </summary>
    private void mSetTutorialCollisionRectangle()
    {
        Vector3 tPointB1, tPointB2, tPointB3, tPointB4;
        float tSizeX, tLeftX, tRightX;
        float tSizeY, tTopY, tBottomY;

        // Corners are the button's local position plus and minus half the collider's bounds size,
        // which is measured in world units.
        tSizeX = -(pTutorial.pButton.pCollider.bounds.size.x / 2.0f);
        tLeftX = pTutorial.pButton.pTransform.localPosition.x + tSizeX;
        tSizeX = pTutorial.pButton.pCollider.bounds.size.x / 2.0f;
        tRightX = pTutorial.pButton.pTransform.localPosition.x + tSizeX;

        tSizeY = -(pTutorial.pButton.pCollider.bounds.size.y / 2.0f);
        tBottomY = pTutorial.pButton.pTransform.localPosition.y + tSizeY;
        tSizeY = (pTutorial.pButton.pCollider.bounds.size.y / 2.0f);
        tTopY = pTutorial.pButton.pTransform.localPosition.y + tSizeY;

        tPointB1 = new Vector3(tLeftX, tBottomY, 0.0f);
        tPointB2 = new Vector3(tRightX, tBottomY, 0.0f);
        tPointB3 = new Vector3(tRightX, tTopY, 0.0f);
        tPointB4 = new Vector3(tLeftX, tTopY, 0.0f);

        Vector3 tPoint1, tPoint2, tPoint3, tPoint4;

        // The corners are projected through the menu camera, giving pixel coordinates with the
        // origin at the bottom left, the same space as Touch.position.
        tPoint1 = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(tPointB1);
        tPoint2 = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(tPointB2);
        tPoint3 = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(tPointB3);
        tPoint4 = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(tPointB4);

        // The rectangle starts at the bottom-left corner, with width and height taken from the
        // bottom-right and top-left corners. Corners projected to (100, 50), (300, 50) and (100,
        // 150) give x 100, y 50, width 200, height 100.
        pTutorial.pButton.pRect = new Rect(tPoint1.x, tPoint1.y, Mathf.Abs(tPoint2.x - tPoint1.x), Mathf.Abs(tPoint4.y - tPoint1.y));

    }
    /// <summary>
    /// Advances the tutorial one step per frame while pPrgCtrl is Tutorial; mShow enters it at
    /// Delay, and the Hide step hands control back to Idle with input enabled.
    /// </summary>
    private void mTutorial()
    {
        switch (pTutorial.pCtrl)
        {
            case enTutorialCtrl.Delay:
                {
                    pTutorial.pTime += Time.deltaTime;
                    // After 0.8 s the engine is told the tutorial starts. Subtracting 1.0 leaves
                    // the timer near -0.2, so the Show fade holds at alpha 0 for about 0.2 s,
                    // since SmoothStep clamps negative fractions to its start value.
                    if (pTutorial.pTime >= 0.8f)
                    {
                        clGameRefs.pEngine.pScript.mTutorialEnter();

                        mSetTutorialInfoAlpha(0.0f);
                        mSetTutorialInfoVisible(true);
                        pTutorial.pTime = pTutorial.pTime - 1.0f;
                        pTutorial.pCtrl = enTutorialCtrl.Show;
                    }
                }
                break;
            case enTutorialCtrl.Show:
                {
                    pTutorial.pTime += Time.deltaTime;
                    // Fade-in over 0.25 s once the timer passes 0; at 0.125 s the alpha is 0.5.
                    float tNormalizedTime = pTutorial.pTime / 0.25f;

                    float tAlpha = Mathf.SmoothStep(0.0f, 1.0f, tNormalizedTime);
                    mSetTutorialInfoAlpha(tAlpha);

                    if (tNormalizedTime >= 1.0f)
                    {
                        // The dismiss button is centred at x 0 at the left button's height. Its
                        // rectangle is computed only after it is placed and activated, because the
                        // rectangle reads its local position.
                        pTutorial.pButton.pTransform.localPosition = new Vector3(0, pControls[cLEFT].pTransform.localPosition.y, 0);
                        pTutorial.pButton.pTransform.gameObject.SetActive(true);
                        mSetTutorialCollisionRectangle();
                        pTutorial.pTime = 0;
                        pTutorial.pCtrl = enTutorialCtrl.Idle;
                    }
                }
                break;
            case enTutorialCtrl.Idle:
                {
                    bool tButtonPress = false;

                    // The tutorial button is read directly here rather than through the query
                    // methods, because pEnabled is still false during the tutorial.
                    switch (pType)
                    {
                        case enControlType.Touch:
                            {
                                // Only a touch inside pButton.pRect counts. The press is taken on
                                // release.
                                for (int i = 0; i < Input.touchCount; i++)
                                {
                                    Touch tTouch = Input.GetTouch(i);
                                    if (!clGeoFunctions.mPointInRect(tTouch.position, pTutorial.pButton.pRect)) continue;

                                    // A touch that begins inside plays the click and enlarges the
                                    // button; ending inside restores the scale.
                                    if (tTouch.phase == TouchPhase.Began)
                                    {
                                        clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_CLICK_TAP);
                                        pTutorial.pButton.pTransform.localScale = cTOUCH_SCALE_DOWN;
                                    }
                                    if (tTouch.phase == TouchPhase.Ended)
                                    {
                                        pTutorial.pButton.pTransform.localScale = cTOUCH_SCALE_UP;
                                        tButtonPress = true;
                                    }
                                }
                            }
                            break;
                        case enControlType.Keyboard:
                            {
                                // GetKey is true on every frame Space is held, but the step leaves
                                // Idle in this same frame, so the click plays once.
                                tButtonPress = Input.GetKey(KeyCode.Space);
                                if (tButtonPress)
                                {
                                    clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_CLICK_TAP);
                                }
                            }
                            break;
                    }

                    if (tButtonPress)
                    {
                        // The button disappears at once while the info sprites fade out over the
                        // next 0.25 s.
                        pTutorial.pButton.pTransform.gameObject.SetActive(false);
                        pTutorial.pCtrl = enTutorialCtrl.Hide;
                    }
                }
                break;
            case enTutorialCtrl.Hide:
                {
                    // The timer was reset to 0 at the end of Show, so the fade-out starts from
                    // full alpha.
                    pTutorial.pTime += Time.deltaTime;
                    float tNormalizedTime = pTutorial.pTime / 0.25f;

                    float tAlpha = Mathf.SmoothStep(1.0f, 0.0f, tNormalizedTime);
                    mSetTutorialInfoAlpha(tAlpha);

                    if (tNormalizedTime >= 1.0f)
                    {
                        mSetTutorialInfoVisible(false);

                        // Leaving the tutorial sets normal mode, clears the profile's tutorial
                        // flag and saves it before the engine is told, so a later mShow goes
                        // straight to Idle.
                        clGameData.pGame.pMode = clGameData.enGameMode.Normal;
                        clGameRefs.pProfileManager.mSetTutorial(false);
                        clGameRefs.pProfileManager.mSaveData();

                        clGameRefs.pEngine.pScript.mTutorialExit();

                        pEnabled = true;
                        pPrgCtrl = enPrgCtrl.Idle;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Converts each control's collider into a screen-space rectangle with the same corner and
    /// projection steps as mSetTutorialCollisionRectangle. It is called once from Start after the
    /// buttons are placed, so the rectangles reflect those positions.
    /// </summary>
    private void mSetCollisionRectangle()
    {
        Vector3 tPointB1, tPointB2, tPointB3, tPointB4;
        float tSizeX, tLeftX, tRightX;
        float tSizeY, tTopY, tBottomY;

        for (int i = 0; i < pControls.Length; i++)
        {
            tSizeX = -(pControls[i].pCollider.bounds.size.x / 2.0f);
            tLeftX = pControls[i].pTransform.localPosition.x + tSizeX;
            tSizeX = (pControls[i].pCollider.bounds.size.x / 2.0f);
            tRightX = pControls[i].pTransform.localPosition.x + tSizeX;

            tSizeY = -(pControls[i].pCollider.bounds.size.y / 2.0f);
            tBottomY = pControls[i].pTransform.localPosition.y + tSizeY;
            tSizeY = (pControls[i].pCollider.bounds.size.y / 2.0f);
            tTopY = pControls[i].pTransform.localPosition.y + tSizeY;

            tPointB1 = new Vector3(tLeftX, tBottomY, 0.0f);
            tPointB2 = new Vector3(tRightX, tBottomY, 0.0f);
            tPointB3 = new Vector3(tRightX, tTopY, 0.0f);
            tPointB4 = new Vector3(tLeftX, tTopY, 0.0f);

            Vector3 tPoint1, tPoint2, tPoint3, tPoint4;

            tPoint1 = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(tPointB1);
            tPoint2 = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(tPointB2);
            tPoint3 = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(tPointB3);
            tPoint4 = clGameRefs.pMenuCamera.pScript.pCamera.WorldToScreenPoint(tPointB4);

            pControls[i].pRect = new Rect(tPoint1.x, tPoint1.y, Mathf.Abs(tPoint2.x - tPoint1.x), Mathf.Abs(tPoint4.y - tPoint1.y));
        }
    }
    /// <summary>
    /// Gives each slot the button value of its index plus one, so slot 0 gets Left and slot 1 gets
    /// Right.
    /// </summary>
    private void mSetControlButton()
    {
        for (int i = 0; i < pControls.Length; i++)
        {
            pControls[i].pButton = (enControlButton)(i + 1);
        }
    }
    #endregion

    //  ### PUBLIC METHODS ### //
    #region
    public void mEnabled(bool aEnable)
    {
        // Switches input directly; it neither moves the box nor changes the phase.
        pEnabled = aEnable;
    }

    /// <summary>
    /// Starts the slide out and turns input off at once. The status guard ignores a repeated call,
    /// so a hide in progress is not restarted.
    /// </summary>
    public void mSetHide()
    {
        if (pStatus != enStatus.Hide)
        {
            pEnabled = false;
            pTime = 0;
            pStatus = enStatus.Hide;
            pPrgCtrl = enPrgCtrl.Hide;
        }
    }
    /// <summary>
    /// Starts the slide in; input stays off until mShow or the tutorial finishes. A second call
    /// while already shown does nothing.
    /// </summary>
    public void mSetShow()
    {
        if (pStatus != enStatus.Show)
        {
            pTime = 0;
            pStatus = enStatus.Show;
            pPrgCtrl = enPrgCtrl.Show;
        }
    }

    /// <summary>
    /// True on the frame a touch begins inside the button's rectangle, or the mapped key goes down:
    /// LeftArrow, RightArrow, Space for ActionA, LeftControl for ActionB. A touch that slides in
    /// after beginning elsewhere never counts. The first matching touch returns at once.
    /// </summary>
    public bool mIsControlDown(enControlButton aID)
    {
        bool tDown = false;
        if (!pEnabled) return tDown;

        switch (pType)
        {
            case enControlType.Touch:
                {
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch tTouch = Input.GetTouch(i);

                        if (tTouch.phase == TouchPhase.Began)
                        {
                            switch (aID)
                            {
                                case enControlButton.Left:
                                    {
                                        if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cLEFT].pRect))
                                        {
                                            tDown = true;
                                            return tDown;
                                        }
                                    }
                                    break;
                                case enControlButton.Right:
                                    {
                                        if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cRIGHT].pRect))
                                        {
                                            tDown = true;
                                            return tDown;
                                        }
                                    }
                                    break;
                                case enControlButton.ActionA:
                                    {
                                        if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cACTION_A].pRect))
                                        {
                                            tDown = true;
                                            return tDown;
                                        }
                                    }
                                    break;
                                case enControlButton.ActionB:
                                    {
                                        if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cACTION_B].pRect))
                                        {
                                            tDown = true;
                                            return tDown;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                break;
            case enControlType.Keyboard:
                {
                    switch (aID)
                    {
                        case enControlButton.Left:
                            {
                                tDown = Input.GetKeyDown(KeyCode.LeftArrow);
                            }
                            break;
                        case enControlButton.Right:
                            {
                                tDown = Input.GetKeyDown(KeyCode.RightArrow);
                            }
                            break;
                        case enControlButton.ActionA:
                            {
                                tDown = Input.GetKeyDown(KeyCode.Space);
                            }
                            break;
                        case enControlButton.ActionB:
                            {
                                tDown = Input.GetKeyDown(KeyCode.LeftControl);
                            }
                            break;
                    }
                }
                break;
        }

        return tDown;
    }
    /// <summary>
    /// True while any touch lies inside the button's rectangle in any phase, including the frame it
    /// ends, or while the mapped key is held.
    /// </summary>
    public bool mIsControlPress(enControlButton aID)
    {
        bool tPress = false;
        if (!pEnabled) return tPress;

        switch (pType)
        {
            case enControlType.Touch:
                {
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch tTouch = Input.GetTouch(i);

                        switch (aID)
                        {
                            case enControlButton.Left:
                                {
                                    if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cLEFT].pRect))
                                    {
                                        tPress = true;
                                        return tPress;
                                    }
                                }
                                break;
                            case enControlButton.Right:
                                {
                                    if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cRIGHT].pRect))
                                    {
                                        tPress = true;
                                        return tPress;
                                    }
                                }
                                break;
                            case enControlButton.ActionA:
                                {
                                    if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cACTION_A].pRect))
                                    {
                                        tPress = true;
                                        return tPress;
                                    }
                                }
                                break;
                            case enControlButton.ActionB:
                                {
                                    if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cACTION_B].pRect))
                                    {
                                        tPress = true;
                                        return tPress;
                                    }
                                }
                                break;
                        }
                    }
                }
                break;
            case enControlType.Keyboard:
                {
                    switch (aID)
                    {
                        case enControlButton.Left:
                            {
                                tPress = Input.GetKey(KeyCode.LeftArrow);
                            }
                            break;
                        case enControlButton.Right:
                            {
                                tPress = Input.GetKey(KeyCode.RightArrow);
                            }
                            break;
                        case enControlButton.ActionA:
                            {
                                tPress = Input.GetKey(KeyCode.Space);
                            }
                            break;
                        case enControlButton.ActionB:
                            {
                                tPress = Input.GetKey(KeyCode.LeftControl);
                            }
                            break;
                    }
                }
                break;
        }

        return tPress;
    }
    /// <summary>
    /// True only on the frame a touch ends inside the control's rectangle, or the mapped key goes
    /// up. Always false while disabled.
    /// </summary>
    public bool mIsControlUp(enControlButton aID)
    {
        bool tButtonUp = false;
        if (!pEnabled) return tButtonUp;

        switch (pType)
        {
            case enControlType.Touch:
                {
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch tTouch = Input.GetTouch(i);

                        // Only the end position is tested, so a touch that began outside and ends
                        // inside the rectangle still counts as up.
                        if (tTouch.phase == TouchPhase.Ended)
                        {
                            switch (aID)
                            {
                                case enControlButton.Left:
                                    {
                                        if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cLEFT].pRect))
                                        {
                                            tButtonUp = true;
                                            return tButtonUp;
                                        }
                                    }
                                    break;
                                case enControlButton.Right:
                                    {
                                        if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cRIGHT].pRect))
                                        {
                                            tButtonUp = true;
                                            return tButtonUp;
                                        }
                                    }
                                    break;
                                case enControlButton.ActionA:
                                    {
                                        if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cACTION_A].pRect))
                                        {
                                            tButtonUp = true;
                                            return tButtonUp;
                                        }
                                    }
                                    break;
                                case enControlButton.ActionB:
                                    {
                                        if (clGeoFunctions.mPointInRect(tTouch.position, pControls[cACTION_B].pRect))
                                        {
                                            tButtonUp = true;
                                            return tButtonUp;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                break;
            case enControlType.Keyboard:
                {
                    switch (aID)
                    {
                        case enControlButton.Left:
                            {
                                tButtonUp = Input.GetKeyUp(KeyCode.LeftArrow);
                            }
                            break;
                        case enControlButton.Right:
                            {
                                tButtonUp = Input.GetKeyUp(KeyCode.RightArrow);
                            }
                            break;
                        case enControlButton.ActionA:
                            {
                                tButtonUp = Input.GetKeyUp(KeyCode.Space);
                            }
                            break;
                        case enControlButton.ActionB:
                            {
                                tButtonUp = Input.GetKeyUp(KeyCode.LeftControl);
                            }
                            break;
                    }
                }
                break;
        }

        return tButtonUp;
    }

    /// <summary>
    /// Shows a button as pressed by setting cTOUCH_SCALE_DOWN; the state check skips repeated
    /// calls. Does nothing while input is disabled.
    /// </summary>
    public void mControlDown(enControlButton aID)
    {
        if (!pEnabled) return;

        switch (aID)
        {
            case enControlButton.Left:
                {
                    if (pControls[cLEFT].pState != enControlState.Down)
                    {
                        pControls[cLEFT].pTransform.localScale = cTOUCH_SCALE_DOWN;
                        pControls[cLEFT].pState = enControlState.Down;
                    }
                }
                break;
            case enControlButton.Right:
                {
                    if (pControls[cRIGHT].pState != enControlState.Down)
                    {
                        pControls[cRIGHT].pTransform.localScale = cTOUCH_SCALE_DOWN;
                        pControls[cRIGHT].pState = enControlState.Down;
                    }
                }
                break;
            case enControlButton.ActionA:
                {
                    if (pControls[cACTION_A].pState != enControlState.Down)
                    {
                        pControls[cACTION_A].pTransform.localScale = cTOUCH_SCALE_DOWN;
                        pControls[cACTION_A].pState = enControlState.Down;
                    }
                }
                break;
            case enControlButton.ActionB:
                {
                    if (pControls[cACTION_B].pState != enControlState.Down)
                    {
                        pControls[cACTION_B].pTransform.localScale = cTOUCH_SCALE_DOWN;
                        pControls[cACTION_B].pState = enControlState.Down;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Restores the released scale; mirror of mControlDown and likewise skipped while input is
    /// disabled.
    /// </summary>
    public void mControlUp(enControlButton aID)
    {
        if (!pEnabled) return;

        switch (aID)
        {
            case enControlButton.Left:
                {
                    if (pControls[cLEFT].pState != enControlState.Up)
                    {
                        pControls[cLEFT].pTransform.localScale = cTOUCH_SCALE_UP;
                        pControls[cLEFT].pState = enControlState.Up;
                    }
                }
                break;
            case enControlButton.Right:
                {
                    if (pControls[cRIGHT].pState != enControlState.Up)
                    {
                        pControls[cRIGHT].pTransform.localScale = cTOUCH_SCALE_UP;
                        pControls[cRIGHT].pState = enControlState.Up;
                    }
                }
                break;
            case enControlButton.ActionA:
                {
                    if (pControls[cACTION_A].pState != enControlState.Up)
                    {
                        pControls[cACTION_A].pTransform.localScale = cTOUCH_SCALE_UP;
                        pControls[cACTION_A].pState = enControlState.Up;
                    }
                }
                break;
            case enControlButton.ActionB:
                {
                    if (pControls[cACTION_B].pState != enControlState.Up)
                    {
                        pControls[cACTION_B].pTransform.localScale = cTOUCH_SCALE_UP;
                        pControls[cACTION_B].pState = enControlState.Up;
                    }
                }
                break;
        }
    }
    #endregion

    //  ### UNITY ### //
    #region
    void Awake()
    {
        // Cached for mShow, mHide and Start, which set the root position.
        pTransform = transform;
    }
    void Start ()
    {
        // Fixed for the object's lifetime: desktop devices use the keyboard, every other device
        // type uses touch.
        pType = (SystemInfo.deviceType == DeviceType.Desktop) ? enControlType.Keyboard : enControlType.Touch;

        pPosYHide = -4.0f;
        pPosYShow = 0.0f;

        // Each later threshold overwrites the earlier one, so the highest one reached wins: an
        // aspect of 1.65 passes 1.33, 1.50 and 1.60 and gives 2. Below 1.33 no line runs and
        // pARIdx keeps its default 0.
        float tAR = Camera.main.aspect;
        if (tAR >= 1.33f) pARIdx = 0;
        if (tAR >= 1.50f) pARIdx = 1;
        if (tAR >= 1.60f) pARIdx = 2;
        if (tAR >= 1.70f) pARIdx = 3;
        if (tAR >= 1.77f) pARIdx = 4;

        pControls[cLEFT].pTransform.localPosition = new Vector3(cPOS_BUTTON_LEFT[pARIdx].x, cPOS_BUTTON_LEFT[pARIdx].y, pControls[cLEFT].pTransform.localPosition.z);
        pControls[cRIGHT].pTransform.localPosition = new Vector3(cPOS_BUTTON_RIGHT[pARIdx].x, cPOS_BUTTON_RIGHT[pARIdx].y, pControls[cRIGHT].pTransform.localPosition.z);
        pControls[cACTION_B].pTransform.localPosition = new Vector3(cPOS_BUTTON_B[pARIdx].x, cPOS_BUTTON_B[pARIdx].y, pControls[cACTION_B].pTransform.localPosition.z);
        pControls[cACTION_A].pTransform.localPosition = new Vector3(cPOS_BUTTON_A[pARIdx].x, cPOS_BUTTON_A[pARIdx].y, pControls[cACTION_A].pTransform.localPosition.z);

        // Rectangles are built after the buttons are placed because they read each button's local
        // position; the menu camera must already exist here.
        mSetControlButton();
        mSetCollisionRectangle();

        // Starts hidden with phase Null, so nothing moves until mSetShow is called.
        pTransform.position = new Vector3(0, pPosYHide, 0);

        pPrgCtrl = enPrgCtrl.Null;
    }
    void Update ()
    {
        // Only Show, Hide and Tutorial do work each frame.
        switch (pPrgCtrl)
        {
            case enPrgCtrl.Show: mShow(); break;
            case enPrgCtrl.Hide: mHide(); break;
            case enPrgCtrl.Tutorial: mTutorial(); break;
        }
    }
    #endregion
}
