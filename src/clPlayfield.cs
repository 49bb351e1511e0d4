/*
 * Holds the folder transforms that spawned objects are parented under and maps asset-type numbers
 * to those folders. It also destroys spawned particles on reset.
 */
using UnityEngine;

public class clPlayfield : MonoBehaviour
{
    [System.Serializable]
    public class clTransform
    {
        public Transform pPlayers;
        public Transform pFriendlies;
        public Transform pItems;
        public Transform pAmmos;
        public Transform pPowerUps;
        public Transform pHazards;
        public Transform pEnemies;
        public Transform pRewards;
        public Transform pProps;

        public Transform pProjectiles;
        public Transform pParticles; 
    }
    /// <summary>
    /// Projectiles and Particles must equal clGameData's asset-type constants, because the overload
    /// below casts the enum to int.
    /// </summary>
    public enum enParent { Players, Friendlies, Items, Ammos, PowerUps, Hazards, Enemies, Rewards, Props, Projectiles = 100, Particles = 101 }
    public clTransform pFolder;
    private Transform pTransform;

    public void mEnabled(bool aEnabled)
    {
        pTransform.gameObject.SetActive(aEnabled);
    }

    /// <summary>
    /// Destroys only the children of the particle folder. Unity defers Destroy to the end of the
    /// frame, so the loop still visits every child.
    /// </summary>
    public void mReset()
    {
        foreach (Transform lChild in pFolder.pParticles)
        {
            Destroy(lChild.gameObject);
        }
    }

    public Transform mGetParentFolder(int aType)
    {
        switch (aType)
        {
            case clGameData.cASSET_TYPE_PLAYER      : return pFolder.pPlayers;
            case clGameData.cASSET_TYPE_FRIENDLY    : return pFolder.pFriendlies;
            case clGameData.cASSET_TYPE_ITEM        : return pFolder.pItems;
            case clGameData.cASSET_TYPE_AMMO        : return pFolder.pAmmos;
            case clGameData.cASSET_TYPE_POWER_UP    : return pFolder.pPowerUps;
            case clGameData.cASSET_TYPE_HAZARD      : return pFolder.pHazards;
            case clGameData.cASSET_TYPE_ENEMY       : return pFolder.pEnemies;
            case clGameData.cASSET_TYPE_REWARD      : return pFolder.pRewards;
            case clGameData.cASSET_TYPE_PROP        : return pFolder.pProps;

            case clGameData.cASSET_TYPE_PROJECTILE  : return pFolder.pProjectiles;
            case clGameData.cASSET_TYPE_PARTICLE    : return pFolder.pParticles;
        }

        // An unknown type returns null, and an object parented to null sits at the scene root.
        return null;
    }
    public Transform mGetParentFolder(enParent aParent) { return mGetParentFolder((int)aParent); }
    

	/// <summary>
	/// Caches the transform that mEnabled uses, so mEnabled needs Awake to have run.
	/// </summary>
	void Awake ()
    {
        pTransform = transform;
	}
}
