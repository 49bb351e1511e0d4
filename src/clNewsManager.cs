/*
 * Decides once per run whether to fetch a promotional image, and if so downloads it and reads two
 * store URLs from its tail. Awake loads or creates a small binary state file. Update then steps
 * through Analize, either straight to Done or on to Download, Idle while the coroutine runs, and
 * Resolver, which parses the image and marks it showable. Callers poll the outcome with mItsDone
 * and mCanShow.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class clNewsManager : MonoBehaviour {

	private enum enPrgCtrl {
		Null,
		Analize,
		Idle,
		Download,
		Resolver,
		Show,
		Done
	}

	private const int cNEWSFEED_COUNT = 5;
	private const int cDATA_VERSION = 2;
	private const string cDATA_FILENAME = "newsfeed.dat";
	private const int cSHOW_AT_RUN_DEFAULT = 1;
	private const string cIMAGE_FILENAME = "newsfeed.jpg";
	/// <summary>
	/// Set by the host from its settings.
	/// </summary>
	public static string cURL = "https://www.calvora.com/";
	private const int cIMAGE_SIZE = 512;

	private const int cRESULT_OK = 0;
	private const int cRESULT_NO_CONNECTION = 1;
	private const int cRESULT_USER_CANCEL = 2;
	private const int cRESULT_ERROR_MISC = 3;

	public class clData {
		public int pVersion;
		public int pRunCount;
		public string pItunesURL;
		public string pGoogleURL;
		public int pNFNumber;

		public clData() {
			pVersion = cDATA_VERSION;
			pRunCount = 0;
			pItunesURL = string.Empty;
			pGoogleURL = string.Empty;
		}
	}

	readonly DateTime cACTIVATE_DATE = new DateTime(2017, 1, 1);

	private enPrgCtrl pPrgCtrl;
	private clData pData;
	private string pImagePath;
	private string pDataPath;
	private bool pCanShow;
	public string pStoreURL;

	/// <summary>
	/// Writes the downloaded bytes over any existing file at aSavePath and reports through
	/// aCallback. A request error reports cRESULT_ERROR_MISC and writes nothing.
	/// </summary>
	private IEnumerator mDownloadFile(string aURL, string aSavePath, Action<int> aCallback) {
		WWW fileRequest = new WWW(aURL);
		yield return fileRequest;
		if ((!fileRequest.isDone) || (!string.IsNullOrEmpty(fileRequest.error))) {
			Debug.Log("NF: Error: " + fileRequest.error);
			aCallback(cRESULT_ERROR_MISC);
		} else {
			if (fileRequest.isDone) {
				byte[] tempFile = fileRequest.bytes;
				var fileStream = new FileStream(aSavePath, FileMode.Create);
				fileStream.Write(tempFile, 0, tempFile.Length);
				fileStream.Flush();
				fileStream.Close();
				aCallback(cRESULT_OK);
			}
		}
	}

	/// <summary>
	/// Advances the image number before the resolver saves, so the next download requests the
	/// following image: number 4 becomes 5 and wraps to 0. A failure sets Null, which Update has no
	/// case for, so the manager stops there.
	/// </summary>
	public void mDownloadFileCallback(int aResult)  {
		if (aResult == cRESULT_OK) {
			// Trye the next image for the next run
			pData.pNFNumber++;
			if (pData.pNFNumber >= cNEWSFEED_COUNT)
				pData.pNFNumber = 0;	// Start from beginning
			pPrgCtrl = enPrgCtrl.Resolver;
		} else {
			pPrgCtrl = enPrgCtrl.Null;
		}
	}

	private void mInitiate()  {
		if (File.Exists(pDataPath))  {
			mLoadData();
		} else{
			mSaveData();
		}
	}
	
	/// <summary>
	/// Reads fields in the same order mSaveData writes them. A version 1 file has no image number,
	/// so pNFNumber keeps its default 0, and the version is raised so the next save writes the full
	/// layout.
	/// </summary>
	private bool mLoadData() {
		bool res = false;
		try {
			// Disposed when the try block is left, so a read that throws does not leave it open.
			using var fileStream = new FileStream(pDataPath, FileMode.Open);
			var binaryReader = new BinaryReader(fileStream);
			if (binaryReader != null) {
				pData.pVersion = binaryReader.ReadInt32();
				pData.pRunCount = binaryReader.ReadInt32();
				pData.pItunesURL = binaryReader.ReadString();
				pData.pGoogleURL = binaryReader.ReadString();
				if (pData.pVersion > 1) {
					pData.pNFNumber = binaryReader.ReadInt32();
				}
				pData.pVersion = cDATA_VERSION;
				res = true;
			}
			binaryReader.Close();
			fileStream.Close();
		} catch (Exception e) {
			Debug.Log("clNewsfeed::mLoadData -> Exception: " + e);
		}
		return(res);
	}
	
	private bool mSaveData() {
		bool res = false;
		try {
			var fileStream = new FileStream(pDataPath, FileMode.Create);
			var binaryWriter = new BinaryWriter(fileStream);

			binaryWriter.Write(pData.pVersion);
			binaryWriter.Write(pData.pRunCount);
			binaryWriter.Write(pData.pItunesURL);
			binaryWriter.Write(pData.pGoogleURL);
			binaryWriter.Write(pData.pNFNumber);

			binaryWriter.Close();
			fileStream.Close();
			res = true;
		} catch (Exception e)	{
			Debug.Log("clNewsfeed::mSaveData -> Exception: " + e);
		}
		return(res);
	}
	
	private void mAnalize() {		
		if (DateTime.Now < cACTIVATE_DATE) {
			pPrgCtrl = enPrgCtrl.Done;
			return;
		}
		if (clGameRefs.pProfileManager.mGetNoAds()) {
			pPrgCtrl = enPrgCtrl.Done;
			return;
		}
		// With the threshold at 1, runs alternate. Count 0 is raised to 1 and saved without
		// downloading, then on the next run count 1 triggers a download, after which mResolver
		// resets the count to 0.
		if (pData.pRunCount >= cSHOW_AT_RUN_DEFAULT) {
			pData.pRunCount = cSHOW_AT_RUN_DEFAULT;
			pPrgCtrl = enPrgCtrl.Download;
		} else {
			pData.pRunCount++;
			if (pData.pRunCount > cSHOW_AT_RUN_DEFAULT) {
				pData.pRunCount = cSHOW_AT_RUN_DEFAULT;
			}
			mSaveData();
			pPrgCtrl = enPrgCtrl.Done;
		}
	}

	private void mResolver() {
		try {
			using var fileStream = new FileStream(pImagePath, FileMode.Open);
			var binaryReader = new BinaryReader(fileStream);
			if (binaryReader != null) {
				// Two BinaryReader strings start 130 bytes before the end of the image. A shorter
				// file throws and is caught, and the stream is disposed.
				binaryReader.BaseStream.Position = fileStream.Length - 130;
				pData.pItunesURL = binaryReader.ReadString().Trim();
				pData.pGoogleURL = binaryReader.ReadString().Trim();
				pData.pRunCount = 0;
			}
			binaryReader.Close();
			fileStream.Close();
			// Saving here stores the new URLs, the zero run count and the advanced image number
			// together. Any exception skips this and leaves pCanShow false, yet the state still
			// ends at Done.
			mSaveData();
			pCanShow = true;
		} catch (Exception e) {
			Debug.Log("clNewsfeed::mLoadData -> Exception: " + e);
		}
		pPrgCtrl = enPrgCtrl.Done;
	}

	public bool mItsDone() {
		return(pPrgCtrl == enPrgCtrl.Done);
	}
	public bool mCanShow() {
		if ((!pCanShow) || (clGameRefs.pProfileManager.mGetNoAds()))
			return false;

		// Every condition must hold: the image file exists, and the Google URL is non-empty and
		// differs from a fixed URL. On success, the URL is published in pStoreURL.
		if ((File.Exists(pImagePath)) && (!string.IsNullOrEmpty(pData.pGoogleURL)) && (string.CompareOrdinal(pData.pGoogleURL, "market://details?id=com.calvora.reachthesurface") != 0)) {
			pStoreURL = pData.pGoogleURL;
			return true;
		}
		return false;
	}

	void Awake()  {
		pData = new clData();
		pDataPath = clAuxFunctions.mGetApplicationSavePath() + cDATA_FILENAME;
		mInitiate();
	}
		
	// Use this for initialization
	void Start () {
		// Init variables
		pImagePath = clAuxFunctions.mGetApplicationSavePath() + cIMAGE_FILENAME;
		pPrgCtrl = enPrgCtrl.Analize;
	}

	// Update is called once per frame
	void Update () {
		switch (pPrgCtrl) {
		case enPrgCtrl.Analize:
			mAnalize();
			break;

		case enPrgCtrl.Download:
			// Switching to Idle first keeps later frames from starting a second download while the
			// coroutine waits. The request name is built from the image number, so 3 gives
			// nf_3.jpg.
			pPrgCtrl = enPrgCtrl.Idle;
			string lRequestURL = clNewsManager.cURL + "nf_" + pData.pNFNumber.ToString() + ".jpg";
			StartCoroutine(mDownloadFile(lRequestURL, pImagePath, this.mDownloadFileCallback));			
			break;

		case enPrgCtrl.Idle:
			break;

		case enPrgCtrl.Resolver:
			mResolver();
			break;
		}
	}
}
