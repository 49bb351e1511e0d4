/// <summary>
/// Lists the single hazard type; its id 0 is also its index in the table.
/// </summary>
public class clHazardDefs
{
    public static readonly string cASSET_PATH = "Game/Hazards/Hazard_";

    public const int cTYPE_COUNT = 1;
    public const int cHAZARD_A = 0;

    public static clGameDefs.stAssetDef[] cTYPES_DEF = new clGameDefs.stAssetDef[]
    {
        new clGameDefs.stAssetDef(cHAZARD_A, "Hazard_A", "A"),
    };
}
