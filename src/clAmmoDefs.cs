/// <summary>
/// Asset table for ammo pickups; the IDs index cTYPES_DEF and are the weapon IDs.
/// </summary>
public class clAmmoDefs
{
	public static readonly string cASSET_PATH = "Game/Ammos/Ammo_";

	public const int cTYPE_COUNT = 3;

	public const int cAMMO_A = 0;
	public const int cAMMO_B = 1;
	public const int cAMMO_C = 2;

	public static clGameDefs.stAssetDef[] cTYPES_DEF = new clGameDefs.stAssetDef[]
	{
		new clGameDefs.stAssetDef(cAMMO_A, "Ammo_A", "A"),
		new clGameDefs.stAssetDef(cAMMO_B, "Ammo_B", "B"),
		new clGameDefs.stAssetDef(cAMMO_C, "Ammo_C", "C")
	};
}
