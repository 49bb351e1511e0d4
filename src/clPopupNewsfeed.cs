/*
 * Shows a newsfeed image read from newsfeed.jpg in the application save path and wires buttons A
 * and B to the manager's notifications, tagged with this popup's id. Caption, message and button A
 * text from the manager are ignored. When the file does not exist, both loaders leave their target
 * unchanged, so the prefab's own image stays.
 */
using System.IO;
using UnityEngine;

public class clPopupNewsfeed : clPopup
{	

	public SpriteRenderer newsFeedImage;
	public clMenuTouchComponent buttonA;	
	public clMenuTouchComponent buttonB;
    
	private const int cPHOTO_SIZE = 512;
	
	void Start()
	{
        mApplyNewsfeedPicture(ref newsFeedImage);
	}
		
	public override void SetCaption(string captionString)
	{}
	
	public override void SetMessage(string textString)
	{}
	
	public override void SetButtonAText(string textString)
	{}
	
	public override void SetButtonANotification(string notificationName)
	{
		buttonA.touchUpNotification = notificationName;
		// Writes popupID as decimal text, for example 12 becomes "12", so the press can be matched
		// back to this popup.
		buttonA.touchNotificationHash = ""+popupID;
	}

	public override void SetButtonBText(string textString)
	{}
	
	public override void SetButtonBNotification(string notificationName)
	{
		buttonB.touchUpNotification = notificationName;
		buttonB.touchNotificationHash = ""+popupID;
	}

	public static void mApplyNewsfeedPicture(ref Texture2D aTexture2D)
	{
		string newsfeed_path = clAuxFunctions.mGetApplicationSavePath()+ "newsfeed.jpg";
		
		if (File.Exists (newsfeed_path))
		{
			var fileData = File.ReadAllBytes(newsfeed_path);			
			// Decodes into the texture the caller passes, replacing that texture's size and
			// pixels.
			aTexture2D.LoadImage(fileData);
		}
	}

    public static void mApplyNewsfeedPicture(ref SpriteRenderer aSpriteRenderer)
    {
        string newsfeed_path = clAuxFunctions.mGetApplicationSavePath() + "newsfeed.jpg";

        if (File.Exists(newsfeed_path))
        {
            var fileData = File.ReadAllBytes(newsfeed_path);
            // LoadImage resizes the texture to the decoded image, so the 512-pixel square is only
            // a starting allocation.
            Texture2D newsFeedTexture2D = new Texture2D(cPHOTO_SIZE, cPHOTO_SIZE, TextureFormat.RGB565, false);
            newsFeedTexture2D.LoadImage(fileData);
            clAuxFunctions.mSetTextureOnSpriteRenderer(newsFeedTexture2D, aSpriteRenderer);
        }
    }

	public void NTF_BTN_GET_NOW()
	{	
        Application.OpenURL(clGameRefs.pNewsManager.pStoreURL);
    }
	
}
