using UnityEngine;
using System;
using System.IO;

/// <summary>
/// The player's profile: scores, shop, purchases and flags. It loads in Awake, so it can be used
/// in the frame it is created, and is written by mSaveData.
/// </summary>
public class clProfileManager : MonoBehaviour {

	private const int cDATA_VERSION = 1;
	private const string cDATA_FILENAME = "profile.dat";

	public class clData {
		public int pVersion;
		public int pScoreBest;
		public int pScorePrevious;
		public int pScoreCurrent;
		public int pShopTokens;
		public int pShopIndex;
		public bool pNoAds;
		public int pRate;
		public bool pTutorial;

		public clData() {
			pVersion = cDATA_VERSION;
			// A new profile still has the tutorial to play.
			pTutorial = true;
		}
	}

	private clData pData;
	private string pDataPath;
	/// <summary>
	/// Set by the first score of a run, which takes the previous best; the later scores of the
	/// same run keep it.
	/// </summary>
	private bool pRunOpen;
	private bool pRunVictory;

	private void mInitiate() {
		if (File.Exists(pDataPath)) {
			mLoadData();
		} else {
			mSaveData();
		}
	}

	private bool mLoadData() {
		bool res = false;
		try {
			var fileStream = new FileStream(pDataPath, FileMode.Open);
			var binaryReader = new BinaryReader(fileStream);
			if (binaryReader != null) {
				// Fields must be read in the order mSaveData writes them.
				pData.pVersion = binaryReader.ReadInt32();
				pData.pScoreBest = binaryReader.ReadInt32();
				pData.pScorePrevious = binaryReader.ReadInt32();
				pData.pScoreCurrent = binaryReader.ReadInt32();
				pData.pShopTokens = binaryReader.ReadInt32();
				pData.pShopIndex = binaryReader.ReadInt32();
				pData.pNoAds = binaryReader.ReadBoolean();
				pData.pRate = binaryReader.ReadInt32();
				pData.pTutorial = binaryReader.ReadBoolean();
				pData.pVersion = cDATA_VERSION;
				res = true;
			}
			binaryReader.Close();
			fileStream.Close();
		} catch (Exception e) {
			Debug.Log("clProfileManager::mLoadData -> Exception: " + e);
		}
		return(res);
	}

	public bool mSaveData() {
		bool res = false;
		try {
			var fileStream = new FileStream(pDataPath, FileMode.Create);
			var binaryWriter = new BinaryWriter(fileStream);

			binaryWriter.Write(pData.pVersion);
			binaryWriter.Write(pData.pScoreBest);
			binaryWriter.Write(pData.pScorePrevious);
			binaryWriter.Write(pData.pScoreCurrent);
			binaryWriter.Write(pData.pShopTokens);
			binaryWriter.Write(pData.pShopIndex);
			binaryWriter.Write(pData.pNoAds);
			binaryWriter.Write(pData.pRate);
			binaryWriter.Write(pData.pTutorial);

			binaryWriter.Close();
			fileStream.Close();
			res = true;
		} catch (Exception e) {
			Debug.Log("clProfileManager::mSaveData -> Exception: " + e);
		}
		return(res);
	}

	/// <summary>
	/// A run can set its score more than once: a revive saves it and starts again from 0, and a
	/// victory saves it twice. The best from before the run is kept until the game-over screen
	/// reads it with mGetScore, or until a run after a victory sets its first score.
	/// </summary>
	public void mSetScore(int aScore) {
		if ((!pRunOpen) || (pRunVictory && !clGameData.pPlayer.pVictory)) {
			pData.pScorePrevious = pData.pScoreBest;
			pRunOpen = true;
		}
		pRunVictory = clGameData.pPlayer.pVictory;
		pData.pScoreCurrent = aScore;
		if (aScore > pData.pScoreBest) {
			pData.pScoreBest = aScore;
		}
	}

	public void mGetScore(ref int aPrevious, ref int aCurrent, ref int aBest, ref bool aNewBest) {
		aPrevious = pData.pScorePrevious;
		aCurrent = pData.pScoreCurrent;
		aBest = pData.pScoreBest;
		aNewBest = (pData.pScoreBest > pData.pScorePrevious);
		pRunOpen = false;
	}

	public int mGetScoreBest() {
		return(pData.pScoreBest);
	}

	public int mGetShopTokens() {
		return(pData.pShopTokens);
	}

	public int mGetShopIndex() {
		return(pData.pShopIndex);
	}

	public bool mGetNoAds() {
		return(pData.pNoAds);
	}

	public void mSetNoAds() {
		pData.pNoAds = true;
	}

	public void mSetRate(int aRate) {
		pData.pRate = aRate;
	}

	/// <summary>
	/// True while the tutorial is still to be played.
	/// </summary>
	public bool mGetTutorial() {
		return(pData.pTutorial);
	}

	public void mSetTutorial(bool aTutorial) {
		pData.pTutorial = aTutorial;
	}

	void Awake() {
		pData = new clData();
		pDataPath = clAuxFunctions.mGetApplicationSavePath() + cDATA_FILENAME;
		mInitiate();
	}
}
