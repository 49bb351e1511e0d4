using UnityEngine;
using Xunit;

/// <summary>
/// The start: loading with its progress number, then the main menu.
/// </summary>
public class StartTests {

	[Fact]
	public void LoadingCountsToHundredAndOpensTheMainMenu() {
		clStart.mBuildScene(clTestGame.mNewSaveFolder(), RuntimePlatform.LinuxPlayer, DeviceType.Desktop);
		// The armory's ammo can be read before its own Start has run, as another script's Start may.
		Assert.Equal(0, clGameRefs.pArmory.mGetWeaponAmmo(clArmory.cWEAPON_RPG));
		GUIText lText = GameObject.Find("LoadText").GetComponent<GUIText>();
		Assert.True(clStart.mRunUntil(() => lText.text == "100", 30f));
		Assert.True(clStart.mRunUntil(clTestGame.mMenuIdle, 10f));
		Assert.True(clMonoBase.pWarmUpDone);
		Assert.Null(GameObject.Find("Loader"));
		Assert.IsType<clSubMain>(clGameRefs.pMenuManager.pScript.pSubMenu);
		Assert.Equal(clMenuManager.SUB_IDX_MAIN_MENU, clGameRefs.pMenuManager.pScript.activeSubMenuIndex);
		Assert.True(clGameRefs.pSoundManager.mIsMusicPlaying());
		Assert.NotNull(clGameRefs.pStartRoom.pScript);
		Assert.Null(Engine.lastException);
	}
}
