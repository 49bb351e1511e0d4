/// <summary>
/// Texts by language index, in the order of clGameData.cLANGUAGE_IDX_*: EN, PT, BR, ES, FR, CN.
/// Only English is written, in all six slots.
/// </summary>
public class clLocStrings {

	/// <summary>
	/// Each array must keep six entries, one per language index; reading with an index of 6 or more
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static readonly string[] cLST_POPUP_BTN_OK = { "OK", "OK", "OK", "OK", "OK", "OK" };
	/// <summary>
	/// Being readonly, these fields are skipped by clStart.mResetStatics, so a restart of the
	/// player does not restore an element changed in place; only the array reference stays fixed.
	/// </summary>
	public static readonly string[] cLST_POPUP_TITLE_ERROR = { "Error", "Error", "Error", "Error", "Error", "Error" };
	public static readonly string[] cLST_POPUP_TITLE_PLEASE_WAIT = { "Please wait", "Please wait", "Please wait", "Please wait", "Please wait", "Please wait" };
	/// <summary>
	/// The message form ends in an ellipsis and the title above it does not, which is why the two
	/// arrays are kept separate.
	/// </summary>
	public static readonly string[] cLST_POPUP_MSG_PLEASE_WAIT = { "Please wait...", "Please wait...", "Please wait...", "Please wait...", "Please wait...", "Please wait..." };
	public static readonly string[] cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER = { "Please try again later.", "Please try again later.", "Please try again later.", "Please try again later.", "Please try again later.", "Please try again later." };
	public static readonly string[] cLST_POPUP_MSG_CONNECTING_TO_THE_STORE = { "Connecting to the store...", "Connecting to the store...", "Connecting to the store...", "Connecting to the store...", "Connecting to the store...", "Connecting to the store..." };
	public static readonly string[] cLST_SUB_GAME_OVER_FREE = { "FREE", "FREE", "FREE", "FREE", "FREE", "FREE" };
	public static readonly string[] cLST_SUB_GAME_OVER_DESC_SCORE = { "SCORE", "SCORE", "SCORE", "SCORE", "SCORE", "SCORE" };
	public static readonly string[] cLST_SUB_GAME_OVER_DESC_BEST = { "BEST", "BEST", "BEST", "BEST", "BEST", "BEST" };
}
