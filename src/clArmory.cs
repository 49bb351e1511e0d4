using UnityEngine;

public class clArmory : MonoBehaviour
{
    /// <summary>
    /// Ammo per weapon, indexed by the cWEAPON_ ids 0..2; other ids throw.
    /// </summary>
    public struct stWeapon
    {
        public int pAmmo;
    }

    private const int cWEAPON_COUNT = 3;
    public static readonly int cWEAPON_RIFFLE = 0;
    public static readonly int cWEAPON_SHOTGUN = 1;
    public static readonly int cWEAPON_RPG = 2;

    public stWeapon[] pWeapon;

    //Member Functions
    public void mSetWeaponAmmo(int aWeaponID, int aAmmo)
    {
        pWeapon[aWeaponID].pAmmo = aAmmo;
    }

    /// <summary>
    /// Capped at 999 above; no lower bound, so a negative amount can push ammo below zero.
    /// </summary>
    public void mAddWeaponAmmo(int aWeaponID, int aAmmo)
    {
        pWeapon[aWeaponID].pAmmo += aAmmo;

        if (pWeapon[aWeaponID].pAmmo > 999)
        {
            pWeapon[aWeaponID].pAmmo = 999;
        }
    }

    public int mGetWeaponAmmo(int aWeaponID)
    {
        return pWeapon[aWeaponID].pAmmo;
    }

    //Reset
    public void mReset()
    {
        // Makes a new array, dropping any ammo held in the old one.
        pWeapon = new stWeapon[cWEAPON_COUNT];

        for (int lWeaponID = 0; lWeaponID < cWEAPON_COUNT; lWeaponID++)
        {
            pWeapon[lWeaponID].pAmmo = 0;
        }
    }

    //Use this for initialization
    private void Awake()
    {
        // Registered, with its weapons made, in Awake so other scripts can reach the armory from
        // their Start.
        clGameRefs.pArmory = this;
        mReset();
    }

    // Use this for initialization
    private void Start()
    {
        pWeapon = new stWeapon[cWEAPON_COUNT];

        for (int lWeaponID = 0; lWeaponID < cWEAPON_COUNT; lWeaponID++)
        {
            pWeapon[lWeaponID].pAmmo = 0;
        }
    }
}
