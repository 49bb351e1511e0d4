/*
 * Pools game objects loaded from Resources, keeping one list per asset type and reusing an
 * inactive instance before instantiating a new one. mPerformCache fills the lists one type per
 * call. After that, callers use mCreateAsset to select or build an instance, then
 * mSetAssetProperties, mSetAssetDefaults or mGetAssetGameObject act on that selection. The
 * selection lives in pCurrent, which every public method shares, so those follow-up calls must
 * come right after mCreateAsset for the same type and ID. An instance counts as free only while it
 * is inactive, and it is matched to its definition by object name; mReset, mResetAsset and the
 * per-type sweep deactivate instances, which returns them to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class clAssetManager : MonoBehaviour
{
    // cache all reusable assets up to the maximum amount used per level/act/stage, not the maximum the capacitor would allow
    private const bool  cCACHE_ASSETS = true;

    // [IMPORTANT] ::: select this the type count of assets you want to cache
    private const int cCACHE_ASSETS_TYPE_COUNT = 9;

    // these are the types of assets currently in use/featured in the game, ordered from lowermost enum value to the topmost,
    // this list will be traverse when recycling the assets and when caching assets at the start of the level
    private const int cASSETLIST_TYPE_COUNT = 9;

    /// <summary>
    /// Positions 0 to 8 that pListIndex steps through in the sweep version of mDisableAssetList;
    /// they are list positions, not the clGameData type codes that every other method takes.
    /// </summary>
    private const int cASSETLIST_ENEMIES        = 0;
    private const int cASSETLIST_FRIENDLIES     = 1;
    private const int cASSETLIST_HAZARDS        = 2;
    private const int cASSETLIST_ITEMS          = 3;
    private const int cASSETLIST_AMMOS          = 4;
    private const int cASSETLIST_POWERUPS       = 5;

    /// <summary>
    /// Friendlies (1) and rewards (6) have no case in the sweep, so a call landing on either of
    /// them only advances pListIndex.
    /// </summary>
    private const int cASSETLIST_REWARD         = 6;
    private const int cASSETLIST_PROPS          = 7;
    private const int cASSETLIST_PROJECTILES    = 8;


    // the type codes mGetListByType accepts, not the cASSETLIST_ indices
    public enum enType { Friendly = 1, Items = 2, Ammo = 3, PowerUp = 4, Hazard = 5, Enemy = 6, Reward = 7, Prop = 8, Projectile = 100 }

    /// <summary>
    /// One pooled instance, with its transform and clMonoBase component fetched once at creation so
    /// that later lookups read them from the struct.
    /// </summary>
    public struct stAsset
    {
        public  GameObject      pGameObject;
        public  Transform       pTransform;
        /// <summary>
        /// Null when the prefab has no clMonoBase; every access in this class checks for that
        /// first.
        /// </summary>
        public  clMonoBase      pScript;
    }

    /// <summary>
    /// The selection shared by all public calls: the list, definitions and resource path of one
    /// type, plus the chosen instance.
    /// </summary>
    public struct stCurrent
    {
        /// <summary>
        /// -1 means no instance is selected, and the follow-up setters then do nothing.
        /// </summary>
        public  int                             pIndex;
        public  int                             pType;
        public  string                          pAssetPath;
        public  List < stAsset >                pList;
        /// <summary>
        /// Indexed by asset ID in mGetAssetIndex and mCreateAsset, so an ID must be a valid index
        /// into this array.
        /// </summary>
        public  clGameDefs.stAssetDef[]         pTypesDef;
    }

    private stCurrent                               pCurrent;
    /// <summary>
    /// Which list the next sweep call checks; it wraps from 8 back to 0.
    /// </summary>
    private int                                     pListIndex;
    /// <summary>
    /// Next step of mPerformCache; it is zeroed in Start and never reset afterwards.
    /// </summary>
    private int                                     pCacheIndex;

    /// <summary>
    /// The List indexer returns a copy of each stAsset, so entries can only be changed through
    /// their reference members (transform, game object, script), not by assigning the struct's
    /// fields.
    /// </summary>
    private List<stAsset>                           pEnemies = new List<stAsset>();
    private List<stAsset>                           pFriendlies = new List<stAsset>();
    private List<stAsset>                           pHazards = new List<stAsset>();
    private List<stAsset>                           pItems = new List<stAsset>();
    private List<stAsset>                           pAmmos = new List<stAsset>();
    private List<stAsset>                           pPowerUps = new List<stAsset>();

    private List<stAsset>                           pRewards = new List<stAsset>();
    private List<stAsset>                           pProps = new List<stAsset>();
    private List<stAsset>                           pProjectiles = new List<stAsset>();


    // [ IMPORTANT ] :: after added a new type don't forget to set the expected count in "cCACHE_ASSETS_TYPE_COUNT" & "cASSETLIST_TYPE_COUNT"
    public const int                                cLOAD_ASSET_STEP_COUNT = 9;


    /// <summary>
    /// Clears the selection. Because pType becomes -1, the next mGetListByType call with any real
    /// type code always reselects.
    /// </summary>
    private void        mResetCurrent()
    {
        pCurrent.pList          = null;
        pCurrent.pType          = -1;
        pCurrent.pTypesDef      = null;
        pCurrent.pAssetPath     = null;
        pCurrent.pIndex         = -1;
    }


    /// <summary>
    /// Points pCurrent at the list, definitions and path for a clGameData type code. It leaves
    /// pIndex alone, so callers must set pIndex afterwards through mGetAssetIndex or mAddAsset.
    /// </summary>
    private void        mGetListByType( int aType )
    {
        // When the type is already selected, nothing is reassigned, which keeps pIndex valid for
        // follow-up calls on that same type.
        if( pCurrent.pType != aType )
        {
            switch( aType )
            {
                case clGameData.cASSET_TYPE_ENEMY:
                    pCurrent.pList          = pEnemies;
                    pCurrent.pType          = clGameData.cASSET_TYPE_ENEMY;
                    pCurrent.pTypesDef      = clEnemyDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clEnemyDefs.cASSET_PATH;
                    break;

                case clGameData.cASSET_TYPE_FRIENDLY:
                    pCurrent.pList          = pFriendlies;
                    pCurrent.pType          = clGameData.cASSET_TYPE_FRIENDLY;
                    pCurrent.pTypesDef      = clFriendlyDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clFriendlyDefs.cASSET_PATH;
                    break;

                case clGameData.cASSET_TYPE_HAZARD:
                    pCurrent.pList          = pHazards;
                    pCurrent.pType          = clGameData.cASSET_TYPE_HAZARD;
                    pCurrent.pTypesDef      = clHazardDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clHazardDefs.cASSET_PATH;
                    break;

                case clGameData.cASSET_TYPE_ITEM:
                    pCurrent.pList          = pItems;
                    pCurrent.pType          = clGameData.cASSET_TYPE_ITEM;
                    pCurrent.pTypesDef      = clItemDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clItemDefs.cASSET_PATH;
                    break;

                case clGameData.cASSET_TYPE_AMMO:
                    pCurrent.pList          = pAmmos;
                    pCurrent.pType          = clGameData.cASSET_TYPE_AMMO;
                    pCurrent.pTypesDef      = clAmmoDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clAmmoDefs.cASSET_PATH;
                    break;

                case clGameData.cASSET_TYPE_POWER_UP:
                    pCurrent.pList          = pPowerUps;
                    pCurrent.pType          = clGameData.cASSET_TYPE_POWER_UP;
                    pCurrent.pTypesDef      = clPowerUpDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clPowerUpDefs.cASSET_PATH;
                    break;


                case clGameData.cASSET_TYPE_REWARD:
                    pCurrent.pList          = pRewards;
                    pCurrent.pType          = clGameData.cASSET_TYPE_REWARD;
                    pCurrent.pTypesDef      = clRewardDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clRewardDefs.cASSET_PATH;
                    break;

                case clGameData.cASSET_TYPE_PROP:
                    pCurrent.pList          = pProps;
                    pCurrent.pType          = clGameData.cASSET_TYPE_PROP;
                    pCurrent.pTypesDef      = clPropDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clPropDefs.cASSET_PATH;
                    break;

                case clGameData.cASSET_TYPE_PROJECTILE:
                    pCurrent.pList          = pProjectiles;
                    pCurrent.pType          = clGameData.cASSET_TYPE_PROJECTILE;
                    pCurrent.pTypesDef      = clProjectileDefs.cTYPES_DEF;
                    pCurrent.pAssetPath     = clProjectileDefs.cASSET_PATH;
                    break;

                // An unknown code clears the selection, so pList is null and every caller skips
                // its work.
                default:
                    {
                        mResetCurrent();
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Appends a new instance to the selected list and selects it, so the setters that follow act
    /// on it.
    /// </summary>
    private void        mAddAsset( int aType, int aID, ref GameObject aGameObject )
    {
        mGetListByType( aType );

        if( pCurrent.pList != null )
        {
            stAsset     lAsset;

            lAsset                  = new stAsset();
            lAsset.pGameObject      = aGameObject;
            lAsset.pTransform       = aGameObject.transform;
            lAsset.pScript          = aGameObject.GetComponent<clMonoBase>();

            if( lAsset.pScript != null )
            {
                // Stamps the type code and ID onto the script so the instance knows what it was
                // created as.
                lAsset.pScript.pType    = aType;
                lAsset.pScript.pID      = aID;
            }

            pCurrent.pList.Add( lAsset );
            // The new entry is last, so its index is Count - 1; for example, the third instance
            // added gets index 2.
            pCurrent.pIndex         = pCurrent.pList.Count - 1;
        }
    }


    /// <summary>
    /// Instantiates aElementCount copies of each definition from aStartIdx up to, but not
    /// including, aAssetCount, and adds each copy to its type's list through mAddAsset.
    /// </summary>
    private void        mCreateAssetCache( int aType, int aStartIdx, int aAssetCount, string aAssetPath, clGameDefs.stAssetDef[] aAssetDef,
                                           int aElementCount, bool aWarmUp )
    {
        // Copies form the outer loop, so with 5 copies and 3 definitions the list holds
        // A,B,C,A,B,C,... for 15 entries in all.
        for( int lIdx1 = 0; lIdx1 < aElementCount; lIdx1++ )
        {
            for( int lIdx2 = aStartIdx; lIdx2 < aAssetCount; lIdx2++ )
            {
                // The full resource path is the type's folder path followed by the definition's
                // own path.
                string      lPath           = aAssetPath + aAssetDef [ lIdx2 ].pAssetPath;
                GameObject  lGameObject     = Instantiate( Resources.Load( lPath ) ) as GameObject;

                if( lGameObject != null )
                {
                    // The name must equal the definition's pName, because mGetAssetIndex finds
                    // reusable instances by comparing names.
                    lGameObject.name                    = aAssetDef [ lIdx2 ].pName;
                    lGameObject.transform.parent        = clGameRefs.pPlayfield.mGetParentFolder( aType );
                    lGameObject.transform.position      = new Vector3( 0.0f, 0.0f, 0.0f );
                    // Warm-up instances start active, and mGetAssetIndex skips active instances,
                    // so they cannot be reused until something deactivates them.
                    lGameObject.SetActive( aWarmUp );

                    mAddAsset( aType, aAssetDef [ lIdx2 ].pID, ref lGameObject );
                }
                else
                    Debug.Log( "AssetManager.mCreateAssetCache :: Null gameObject" );
            }
        }
    }


    /// <summary>
    /// Caches one asset type per call and returns false until all nine are done. For example, the
    /// call made with pCacheIndex at 8 raises it to 9 and returns true. Later calls match no case
    /// and keep returning true.
    /// </summary>
    public bool         mPerformCache()
    {
        bool        lRetVal = true;

        switch( pCacheIndex )
        {
            case 0:
                mCreateAssetCache( clGameData.cASSET_TYPE_ENEMY, 0, clEnemyDefs.cTYPE_COUNT, clEnemyDefs.cASSET_PATH, clEnemyDefs.cTYPES_DEF, 1, true );
                break;

            case 1:
                mCreateAssetCache( clGameData.cASSET_TYPE_FRIENDLY, 0, clFriendlyDefs.cTYPE_COUNT, clFriendlyDefs.cASSET_PATH, clFriendlyDefs.cTYPES_DEF, 1, true );
                break;

            case 2:
                mCreateAssetCache( clGameData.cASSET_TYPE_HAZARD, 0, clHazardDefs.cTYPE_COUNT, clHazardDefs.cASSET_PATH, clHazardDefs.cTYPES_DEF, 1, true );
                break;

            case 3:
                mCreateAssetCache( clGameData.cASSET_TYPE_ITEM, 0, clItemDefs.cTYPE_COUNT, clItemDefs.cASSET_PATH, clItemDefs.cTYPES_DEF, 1, true );
                break;

            case 4:
                mCreateAssetCache( clGameData.cASSET_TYPE_AMMO, 0, clAmmoDefs.cTYPE_COUNT, clAmmoDefs.cASSET_PATH, clAmmoDefs.cTYPES_DEF, 1, true );
                break;

            case 5:
                mCreateAssetCache( clGameData.cASSET_TYPE_POWER_UP, 0, clPowerUpDefs.cTYPE_COUNT, clPowerUpDefs.cASSET_PATH, clPowerUpDefs.cTYPES_DEF, 1, true );
                break;

            case 6:
                mCreateAssetCache( clGameData.cASSET_TYPE_REWARD, 0, clRewardDefs.cTYPE_COUNT, clRewardDefs.cASSET_PATH, clRewardDefs.cTYPES_DEF, 1, true );
                break;

            case 7:
                // Props are cached inactive, so they are free for reuse straight away.
                mCreateAssetCache( clGameData.cASSET_TYPE_PROP, 0, clPropDefs.cTYPE_COUNT, clPropDefs.cASSET_PATH, clPropDefs.cTYPES_DEF, 1, false );
                break;

            case 8:
                // Projectiles get five copies of each definition; every other type gets one.
                mCreateAssetCache( clGameData.cASSET_TYPE_PROJECTILE, 0, clProjectileDefs.cTYPE_COUNT, clProjectileDefs.cASSET_PATH, clProjectileDefs.cTYPES_DEF, 5, true );
                break;
        }

        // Compares against cCACHE_ASSETS_TYPE_COUNT, so that constant has to match the number of
        // cases above.
        if( ++pCacheIndex >= cCACHE_ASSETS_TYPE_COUNT )
            lRetVal         = true;
        else
            lRetVal         = false;

        return  ( lRetVal );
    }


    /// <summary>
    /// Checks one type's list per call and deactivates active instances that have fallen below the
    /// view, which hands them back to the pool.
    /// </summary>
    private void        mDisableAssetList()
    {
        List < stAsset >    lAssetList = null;

        switch( pListIndex )
        {
            case cASSETLIST_ENEMIES:
                lAssetList          = pEnemies;
                break;

            case cASSETLIST_HAZARDS:
                lAssetList          = pHazards;
                break;

            case cASSETLIST_ITEMS:
                lAssetList          = pItems;
                break;

            case cASSETLIST_AMMOS:
                lAssetList          = pAmmos;
                break;

            case cASSETLIST_POWERUPS:
                lAssetList          = pPowerUps;
                break;

            case cASSETLIST_PROPS:
                lAssetList          = pProps;
                break;

            case cASSETLIST_PROJECTILES:
                lAssetList          = pProjectiles;
                break;
        }

        if( lAssetList != null )
        {
            // Half the view height plus one unit, negated; with a height of 10 this gives -(5 + 1)
            // = -6, so only objects whose y is under -6 are disabled.
            float       lBottomPos          = -( ( clGameRefs.pMainCamera.pScript.pViewSize.pHeight / 2.0f ) + 1.0f );

            // The count is read once, which is safe here because the loop never adds to or removes
            // from the list.
            for( int lIdx = 0, lCount = lAssetList.Count; lIdx < lCount; lIdx++ )
            {
                if( lAssetList [ lIdx ].pGameObject != null )
                {
                    if( lAssetList [ lIdx ].pGameObject.activeSelf == true )
                    {
                        if( lAssetList [ lIdx ].pTransform.position.y < lBottomPos )
                            lAssetList [ lIdx ].pGameObject.SetActive( false );
                    }
                }
            }
        }

        // recycle check for each asset type every frame
        if( ++pListIndex >= cASSETLIST_TYPE_COUNT )
            pListIndex      = 0;
    }


    /// <summary>
    /// Sets pCurrent.pIndex to the first inactive instance in the selected list whose name matches
    /// definition aID, or to -1 when there is none or no list is selected.
    /// </summary>
    private void        mGetAssetIndex( int aType, int aID )
    {
        if( pCurrent.pList != null )
        {
            for( int lIdx = 0, lCount = pCurrent.pList.Count; lIdx < lCount; lIdx++ )
            {
                if( pCurrent.pList [ lIdx ].pGameObject == null )
                {
                    // A destroyed entry is logged and then passed over by the check below.
                    Debug.Log( "Null: type: " + aType + " id: " + aID + " name: " + pCurrent.pTypesDef [ aID ].pName );
                }

                if( pCurrent.pList [ lIdx ].pGameObject != null )
                {
                    // unavailable assets are not indexed nor retrieved
                    if( pCurrent.pList [ lIdx ].pGameObject.activeSelf == false )
                    {
                        // An ordinal match on name is the only link between a pooled instance and
                        // its definition.
                        if( string.CompareOrdinal( pCurrent.pList [ lIdx ].pTransform.name, pCurrent.pTypesDef [ aID ].pName ) == 0 )
                        {
                            pCurrent.pIndex     = lIdx;
                            return;
                        }
                    }
                }
            }
        }

        // Reached when no free match was found; this tells mCreateAsset to instantiate a new
        // instance.
        pCurrent.pIndex     = -1;
    }


    /// <summary>
    /// Moves every object back under its type's folder and deactivates it. Debug.Break only pauses
    /// the editor; an object destroyed elsewhere is then skipped.
    /// </summary>
    private void        mDisableAssetList( ref List < stAsset > aList, int aType )
    {
        for( int lIdx = 0; lIdx < aList.Count; lIdx++ )
        {
            if( aList [ lIdx ].pGameObject == null )
            {
                Debug.Break();
                continue;
            }

            // Reparents before deactivating, so instances that mCreateAsset placed under a
            // caller's parent go back to their type's folder.
            aList [ lIdx ].pTransform.parent    = clGameRefs.pPlayfield.mGetParentFolder( aType );
            aList [ lIdx ].pGameObject.SetActive( false );
        }
    }


    /// <summary>
    /// Returns every pooled instance of all nine types to its folder, inactive, which makes all of
    /// them free for reuse.
    /// </summary>
    public void         mReset()
    {
        // Clears the selection first, so no setter can act on a stale index afterwards.
        mResetCurrent();

        mDisableAssetList( ref pEnemies, clGameData.cASSET_TYPE_ENEMY );
        mDisableAssetList( ref pFriendlies, clGameData.cASSET_TYPE_FRIENDLY );
        mDisableAssetList( ref pHazards, clGameData.cASSET_TYPE_HAZARD );
        mDisableAssetList( ref pItems, clGameData.cASSET_TYPE_ITEM );
        mDisableAssetList( ref pAmmos, clGameData.cASSET_TYPE_AMMO );
        mDisableAssetList( ref pPowerUps, clGameData.cASSET_TYPE_POWER_UP );

        mDisableAssetList( ref pRewards, clGameData.cASSET_TYPE_REWARD );
        mDisableAssetList( ref pProps, clGameData.cASSET_TYPE_PROP );
        mDisableAssetList( ref pProjectiles, clGameData.cASSET_TYPE_PROJECTILE );
    }


    /// <summary>
    /// Selects a free instance of the given type and ID, or instantiates one when none is free, and
    /// leaves it selected and inactive for the setter calls that follow.
    /// </summary>
    public void         mCreateAsset( int aType, int aID, Transform aParent )
    {
        mGetListByType( aType );
        mGetAssetIndex( aType, aID );

        if( pCurrent.pList != null )
        {
            // Reuse path: the free instance is moved to the origin and put under aParent, or under
            // the type's folder when aParent is null.
            if( pCurrent.pIndex > -1 )
            {
                int     lIdx                                = pCurrent.pIndex;

                pCurrent.pList [ lIdx ].pTransform.position = new Vector3( 0.0f, 0.0f, 0.0f );
                pCurrent.pList [ lIdx ].pTransform.parent   = ( aParent != null ) ? aParent : clGameRefs.pPlayfield.mGetParentFolder( aType );
                // Stays inactive; the setters activate it once its position or defaults are
                // applied.
                pCurrent.pList [ lIdx ].pGameObject.SetActive( false );
            }
            else
            {
                // No free instance was found, so the pool grows by one. If the load fails, pIndex
                // stays -1 from mGetAssetIndex and the later setters do nothing.
                string      lPath           = pCurrent.pAssetPath + pCurrent.pTypesDef [ aID ].pAssetPath;
                GameObject  lGameObject     = Instantiate( Resources.Load( lPath ) ) as GameObject;

                if( lGameObject != null )
                {
                    lGameObject.name                    = pCurrent.pTypesDef [ aID ].pName;
                    lGameObject.transform.parent        = ( aParent != null ) ? aParent : clGameRefs.pPlayfield.mGetParentFolder( aType );
                    lGameObject.transform.position      = new Vector3( 0.0f, 0.0f, 0.0f );
                    lGameObject.SetActive( false );

                    // Selects the new instance by setting pIndex to the list's last entry.
                    mAddAsset( aType, aID, ref lGameObject );
                }
                else
                    Debug.Log( "AssetManager.mCreateAsset: Null gameObject" );
            }
        }
        else
            Debug.Log( "Null List" );
    }


    /// <summary>
    /// Acts on the instance that mCreateAsset selected, not on a lookup by aType and aID; those two
    /// values are only written onto the script. It resets rotation and then activates the instance.
    /// </summary>
    public void         mSetAssetProperties( int aType, int aID, Vector3 aPosition )
    {
        if( pCurrent.pList != null )
        {
            if( pCurrent.pIndex > -1 )
            {
                int     lIdx                            = pCurrent.pIndex;
                
                if( pCurrent.pList [ lIdx ].pScript != null )
                {
                    pCurrent.pList [ lIdx ].pScript.pType   = aType;
                    pCurrent.pList [ lIdx ].pScript.pID     = aID;
                }

                pCurrent.pList [ lIdx ].pTransform.position     = aPosition;
                pCurrent.pList [ lIdx ].pTransform.rotation     = Quaternion.identity;
                pCurrent.pList [ lIdx ].pGameObject.SetActive( true );
            }
        }
    }


    /// <summary>
    /// Same as the overload above, but applies the given rotation instead of resetting it.
    /// </summary>
    public void         mSetAssetProperties( int aType, int aID, Vector3 aPosition, Quaternion aRotation )
    {
        if( pCurrent.pList != null )
        {
            if( pCurrent.pIndex > -1 )
            {
                int     lIdx                            = pCurrent.pIndex;

                if( pCurrent.pList [ lIdx ].pScript != null )
                {
                    pCurrent.pList [ lIdx ].pScript.pType   = aType;
                    pCurrent.pList [ lIdx ].pScript.pID     = aID;
                }

                pCurrent.pList [ lIdx ].pTransform.position     = aPosition;
                pCurrent.pList [ lIdx ].pTransform.rotation     = aRotation;
                pCurrent.pList [ lIdx ].pGameObject.SetActive( true );
            }
        }
    }


    /// <summary>
    /// Returns the selected instance, or null when nothing is selected, for example after a failed
    /// load in mCreateAsset.
    /// </summary>
    public GameObject   mGetAssetGameObject()
    {
        if( pCurrent.pList != null )
        {
            if( pCurrent.pIndex > -1 )
            {
                int     lIdx                    = pCurrent.pIndex;

                return ( pCurrent.pList [ lIdx ].pGameObject );
            }
        }

        return ( null );
    }


    /// <summary>
    /// Hands initialisation to the script's mDefaults and then activates the selected instance.
    /// </summary>
    public void         mSetAssetDefaults( int aType, int aID )
    {
        if( pCurrent.pList != null )
        {
            if( pCurrent.pIndex > -1 )
            {
                int     lIdx    = pCurrent.pIndex;

                // Without a script, the instance is logged and left inactive, so it stays in the
                // pool.
                if( pCurrent.pList [ lIdx ].pScript != null )
                {
                    pCurrent.pList [ lIdx ].pScript.mDefaults( aType, aID );
                    pCurrent.pList [ lIdx ].pGameObject.SetActive( true );
                }
                else
                    Debug.Log( "Null with Type: " + pCurrent.pType + " Idx: " + lIdx );
            }
        }
    }


    // properties without rotation (with direction instead)
    public void         mSetAssetDefaults( int aType, int aID, float aPosX, clMonoBase.enSide aSide,
                                           clMonoBase.enDirection aDirection, int aBehavior )
    {
        // Passes a horizontal position, side, direction and behavior to the script instead of a
        // rotation.
        if( pCurrent.pList != null )
        {
            if( pCurrent.pIndex > -1 )
            {
                int     lIdx    = pCurrent.pIndex;

                if( pCurrent.pList [ lIdx ].pScript != null )
                {
                    pCurrent.pList [ lIdx ].pScript.mDefaults( aType, aID, aPosX, aSide, aDirection, aBehavior );
                    pCurrent.pList [ lIdx ].pGameObject.SetActive( true );
                }
                else
                    Debug.Log( "Null with Type: " + pCurrent.pType + " Idx: " + lIdx );
            }
        }
    }


    /// <summary>
    /// Like the overload above, but takes a full position instead of only an x value.
    /// </summary>
    public void         mSetAssetDefaults( int aType, int aID, Vector3 aPosition,
                                           clMonoBase.enSide aSide, clMonoBase.enDirection aDirection, int aBehavior )
    {
        if( pCurrent.pList != null )
        {
            if( pCurrent.pIndex > -1 )
            {
                int     lIdx    = pCurrent.pIndex;

                if( pCurrent.pList [ lIdx ].pScript != null )
                {
                    pCurrent.pList [ lIdx ].pScript.mDefaults( aType, aID, aPosition, aSide, aDirection, aBehavior );
                    pCurrent.pList [ lIdx ].pGameObject.SetActive( true );
                }
                else
                    Debug.Log( "Null with Type: " + pCurrent.pType + " Idx: " + lIdx );
            }
        }
    }


    /// <summary>
    /// Deactivates every instance of one type, moves each to the origin and puts it back under its
    /// folder. It leaves that type selected but does not change pIndex.
    /// </summary>
    public void         mResetAsset( int aType )
    {
        mGetListByType( aType );

        if( pCurrent.pList != null )
        {
            for( int lIdx = 0; lIdx < pCurrent.pList.Count; lIdx++ )
            {
                pCurrent.pList [ lIdx ].pTransform.position         = new Vector3( 0.0f, 0.0f, 0.0f );
                // Undoes any caller parent given in mCreateAsset.
                pCurrent.pList [ lIdx ].pTransform.parent           = clGameRefs.pPlayfield.mGetParentFolder( aType );
                pCurrent.pList [ lIdx ].pGameObject.SetActive( false );
            }
        }
    }


    // ---------- Unity callbacks ---------- //
    void Start()
    {
        // Starts caching from the first type and begins with no selection.
        pCacheIndex                                 = 0;
        mResetCurrent();
    }


    void Update()
    {
    }
}
