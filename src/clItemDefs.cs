/// <summary>
/// Table of four item types; each constant equals its entry's position in cTYPES_DEF, and
/// cTYPE_COUNT matches that length.
/// </summary>
public class clItemDefs
{
    public static readonly string cASSET_PATH = "Game/Items/Item_";

    public const int cTYPE_COUNT = 4;

    public const int cITEM_A = 0;
    public const int cITEM_B = 1;
    public const int cITEM_C = 2;
    public const int cITEM_D = 3;

    public static clGameDefs.stAssetDef[] cTYPES_DEF = new clGameDefs.stAssetDef[]
    {
        new clGameDefs.stAssetDef(cITEM_A, "Item_A", "A"),
        new clGameDefs.stAssetDef(cITEM_B, "Item_B", "B"),
        new clGameDefs.stAssetDef(cITEM_C, "Item_C", "C"),
        new clGameDefs.stAssetDef(cITEM_D, "Item_D", "D")
    };
}
