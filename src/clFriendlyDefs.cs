/// <summary>
/// Lists the single friendly type; its id 0 is also its index in the table.
/// </summary>
public class clFriendlyDefs
{
    public static readonly string cASSET_PATH = "Game/Friendlies/Friendly_";

    public const int cTYPE_COUNT = 1;
    public const int cFRIENDLY_A = 0;

    public static clGameDefs.stAssetDef[] cTYPES_DEF = new clGameDefs.stAssetDef[]
    {
        new clGameDefs.stAssetDef(cFRIENDLY_A, "Friendly_A", "A"),
    };
}
