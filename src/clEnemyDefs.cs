/*
 * Lists the six enemy types: each index constant matches its entry's position in cTYPES_DEF, and
 * cTYPE_COUNT equals the table length. Each entry pairs the index with two name strings, and
 * cASSET_PATH is a shared path prefix.
 */
using UnityEngine;

public class clEnemyDefs
{
    public const int cTYPE_COUNT = 6;

    public const int cENEMY_A = 0;
    public const int cENEMY_B = 1;
    public const int cENEMY_C = 2;
    public const int cENEMY_D = 3;
    public const int cENEMY_E = 4;
    public const int cENEMY_F = 5;

    public static readonly string cASSET_PATH = "Game/Enemies/Enemy_";

    public static clGameDefs.stAssetDef[] cTYPES_DEF =
    {
        new clGameDefs.stAssetDef( cENEMY_A, "Enemy_A", "A" ),
        new clGameDefs.stAssetDef( cENEMY_B, "Enemy_B", "B" ),
        new clGameDefs.stAssetDef( cENEMY_C, "Enemy_C", "C" ),
        new clGameDefs.stAssetDef( cENEMY_D, "Enemy_D", "D" ),
        new clGameDefs.stAssetDef( cENEMY_E, "Enemy_E", "E" ),
        new clGameDefs.stAssetDef( cENEMY_F, "Enemy_F", "F" )
    };
}
