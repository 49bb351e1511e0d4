/*
 * Runs the boot sequence as a per-frame state machine. Update calls mTitle, which in the Load
 * state calls mLoad to perform one outer step, so managers are created across successive frames
 * rather than all at once. Some steps pause in Idle for a set delay, two steps repeat until their
 * manager reports completion, and step 9 switches to FadeOut. When the fade ends, the loader hides
 * its splash and text, marks global warm-up done, starts the game manager and destroys itself.
 * Created managers are published through clGameRefs for later steps and the rest of the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class clLoader : MonoBehaviour {

	private enum enPrgCtrl {
		Null,
		Login,
		Title,
		Logo
	}
	private enum enTitleCtrl {
		Null,
		FadeIn,
		Idle,
		Load,
		FadeOut,
	}
	public struct stIdle {
		public float pTime;
		public float pDelay;
	}
	public struct stLoadStep {
		public int pInner;
		public int pOuter;
	}

	private const int cLOAD_STEP_COUNT = 10;
	private const int cFONT_SIZE_DEFAULT = 60;

	private enPrgCtrl pPrgCtrl;
	private enTitleCtrl pTitleCtrl;
	private stLoadStep pLoadStep;
	private float pLogoTime;
	private float pLoginTime;
	private int pAR;
	private stIdle pIdle;
	
	public GUITexture pSplashTitle;
	public GUIText pText;

	private void mSetIdleDelay(float aDelay) {
		pIdle.pTime  = 0f;
		pIdle.pDelay = aDelay;
	}
	
	/// <summary>
	/// An empty name does nothing. The particle is parented to the playfield's particle folder, so
	/// this needs the playfield created in step 2.
	/// </summary>
	private void mFireParticle(string aParticle) {
		if (aParticle.Length > 0) {
			string lName = "Particles/PAR_" + aParticle;
			GameObject lObject = Instantiate(Resources.Load(lName)) as GameObject;
			if (lObject != null) {
				lObject.name = aParticle;
				lObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameDefs.cGAME_ELEMENT_PARTICLE);
				lObject.transform.position = new Vector3(0f, 0f, -50);
			}
		}
	}
	private void mFireParticles() {
	}
	private void mCreateSoundManager() {
		string lName = "Managers/SoundManager";
		GameObject lObject = Instantiate(Resources.Load(lName)) as GameObject;
		lObject.name = "SoundManager";
		clGameRefs.pSoundManager = lObject.GetComponent<clSoundManager>();
	}
	private void mCreateProfileManager() {
		string lName = "Managers/ProfileManager";
		GameObject lObject = Instantiate(Resources.Load(lName)) as GameObject;
		lObject.name = "ProfileManager";
		clGameRefs.pProfileManager = lObject.GetComponent<clProfileManager>();
	}
	private void mCreateAdManager() {
		string lName = "Managers/AdManager";
		GameObject lObject = Instantiate(Resources.Load(lName)) as GameObject;
		lObject.name = "AdManager";
		clGameRefs.pAdManager = lObject.GetComponent<clAdManager>();
	}
	private void mCreateNewsManager() {
		string lName = "Managers/NewsManager";
		GameObject lObject = Instantiate(Resources.Load(lName)) as GameObject;
		lObject.name = "NewsManager";
		clGameRefs.pNewsManager = lObject.GetComponent<clNewsManager>();
	}
	private void mCreateGameManager() {
		string lName = "Managers/GameManager";
		GameObject lObject = Instantiate(Resources.Load(lName)) as GameObject;
		lObject.name = "GameManager";
		clGameRefs.pGameManager = lObject.GetComponent<clGameManager>();
	}
	private void mCreatePlayfield() {
		GameObject lObject = Instantiate(Resources.Load("Playfield")) as GameObject;
		lObject.name = "Playfield";
		clGameRefs.pPlayfield = lObject.GetComponent<clPlayfield>();
	}
	private void mCreateAssetManager() {
		string lName = "Managers/AssetManager";
		GameObject lObject = Instantiate(Resources.Load(lName)) as GameObject;
		lObject.name = "AssetManager";
		clGameRefs.pAssetManager = lObject.GetComponent<clAssetManager>();
	}
	/// <summary>
	/// Step order matters because each manager is created in an earlier step than the one that
	/// calls it. For example, the sound manager is created in step 0 before mLoadAudio in step 1,
	/// and the asset manager in step 6 before mPerformCache in step 7.
	/// </summary>
	private void mLoad() {
		int lSoundProgress = 0;
		int lModelProgress = 0;

		switch (pLoadStep.pOuter) {
		case 0:
			mCreateSoundManager();
			pLoadStep.pOuter += 1;
            break;
		case 1:
			// Sounds and Musics
			bool lSoundDone = clGameRefs.pSoundManager.mLoadAudio();
			pLoadStep.pInner++;
			// Sub-progress while audio loads: three calls give 3*10/3 = 10 extra on top of the
			// outer percentage.
			lSoundProgress = (pLoadStep.pInner*cLOAD_STEP_COUNT)/3;
			if (lSoundDone) {
				pLoadStep.pOuter += 1;
				pLoadStep.pInner = 0;
				lSoundProgress = 0;
			}
			break;
		case 2:
			mCreateProfileManager();
			mCreatePlayfield();
			mFireParticles();
            pLoadStep.pOuter += 1;
            break;
		case 3:
			clGameData.mInitiate();
			pLoadStep.pOuter += 1;
			break;
		case 4:
			mCreateAdManager();
			// Drops to Idle for 2 seconds; mTitle returns to Load afterwards, and the next step
			// runs then.
			mSetIdleDelay(2f);
			pTitleCtrl = enTitleCtrl.Idle;
			pLoadStep.pOuter += 1;
			break;
		case 5:
			mCreateNewsManager();
			mSetIdleDelay(2f);
			pTitleCtrl = enTitleCtrl.Idle;
			pLoadStep.pOuter += 1;
			break;
		case 6:
			mCreateAssetManager();
			pLoadStep.pOuter += 1;
			break;
		case 7:
			bool lModelsDone = clGameRefs.pAssetManager.mPerformCache();
			pLoadStep.pInner++;
			lModelProgress = (pLoadStep.pInner*cLOAD_STEP_COUNT)/9;
			if (lModelsDone) {
				pLoadStep.pOuter += 1;
				pLoadStep.pInner = 0;
				lModelProgress = 0;
			}
			break;
		case 8:
			mCreateGameManager();
			clGameCenterWrapper.pInstance.mInitialize();
			pLoadStep.pOuter++;
			mSetIdleDelay(2f);
			pTitleCtrl = enTitleCtrl.Idle;
			break;
			
		case 9:
			pTitleCtrl = enTitleCtrl.FadeOut;
			pLoadStep.pOuter += 1;
			break;
		}

		// pOuter has already been advanced, so finishing step 0 shows 10 and finishing step 9
		// shows 100.
		int progress = (pLoadStep.pOuter*100)/cLOAD_STEP_COUNT; 
		pText.text = (progress+lSoundProgress+lModelProgress).ToString();			 
	}

	private void mTitle() {
		switch(pTitleCtrl) {
		case enTitleCtrl.FadeIn:
			if (!clScreenFader.mFade(-10, Color.black, 1.0f, 0.0f, 0.5f, true)) {
				pTitleCtrl = enTitleCtrl.Load;
			}
			if (!pSplashTitle.enabled) {
				pSplashTitle.enabled = true;
				pText.enabled = true;
			}
			break;

		case enTitleCtrl.Idle:
			// Counts scaled Time.deltaTime toward the delay set by mSetIdleDelay.
			pIdle.pTime += Time.deltaTime;
			if (pIdle.pTime >= pIdle.pDelay) {
				pIdle.pTime = 0f;
				pTitleCtrl = enTitleCtrl.Load;
			}
			break;

		case enTitleCtrl.Load:
			mLoad();
			break;

		case enTitleCtrl.FadeOut:
			// Once mFade returns false, the splash and text are hidden and the loader hands over.
			// Setting pWarmUpDone lets clMonoBase objects stop deactivating themselves, and then
			// the game manager starts.
			if (!clScreenFader.mFade(-10, Color.black, 0.0f, 1.0f, 0.5f, false)) {
				pText.enabled = false;
				pSplashTitle.enabled = false;
				clMonoBase.pWarmUpDone = true;
				clGameRefs.pGameManager.mStart();
				pTitleCtrl = enTitleCtrl.Null;
				pPrgCtrl = enPrgCtrl.Null;
				// Destroying the loader's object ends its Update calls, so none of this runs
				// again.
				Destroy (gameObject);
			}
			break;
		}
	}
	void Awake() {
	}
	// Use this for initialization
	void Start () {
		// Start goes straight to Load with progress at step 0, without passing through FadeIn.
		pSplashTitle.texture = Resources.Load ("SplashScreens/Splash_iPhone6") as Texture2D;
		pSplashTitle.transform.position = new Vector3(0.5f, 0.5f, 0f);
		pSplashTitle.enabled = true;

		pText.transform.position = new Vector3(.9f, .05f, 1f);
		pText.transform.localScale = new Vector3(.17f, .17f, 0f);
		// Set LoadStep
		pLoadStep.pOuter = 0;
		pLoadStep.pInner = 0;
		pText.enabled = true;
		
		pTitleCtrl = enTitleCtrl.Load;
		pPrgCtrl = enPrgCtrl.Title;
	}
	
	// Update is called once per frame
	void Update () {
		mTitle();
	}
}
