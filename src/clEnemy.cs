/*
 * Base class for enemies, built on clMonoBase, holding shared timers, energy, jump values, screen
 * limits and hit pivots. Its helpers spawn named particle prefabs from Resources, either into the
 * playfield's particle folder or under the enemy's own pParticles, and move named ones back out.
 * The power-up helpers choose a particle offset from the power-up's direction compared with the
 * enemy's facing, and play a pitched sound only while the enemy is inside the camera's horizontal
 * view.
 */
using UnityEngine;

public class clEnemy : clMonoBase
{
    protected float pTime;					// seconds
    protected float pReactionDelay;			// seconds
    
    protected int pEnergy;

    /// <summary>
    /// Death-flight values: subclasses add pForce to height each frame and spin by pRotZ.
    /// </summary>
    protected struct stJump
    {
        public float pForce;
        public float pTime;
        public float pPosY;
        public float pRotZ;
    }

    protected stJump pJump;

    /// <summary>
    /// Half the camera view size with per-subclass margins, filled in Start by subclasses.
    /// </summary>
    protected Vector2 pScreenLimit;

    [System.Serializable]
    public struct stParHitPivot
    {
        public Transform pCharacter;
        public Transform pWeapon;
    }

    public stParHitPivot pParHitPivot;

    /// <summary>
    /// The particle sits at the character pivot at z −5. Left with the enemy facing right gets no x
    /// offset; Left otherwise, and Right with the enemy facing right, shift 0.25 left; Right with
    /// the enemy facing left shifts 0.25 right.
    /// </summary>
    protected void mFireParticlePowerUp(enDirection aToiletDirection)
    {
        const float cOFFSET_X = 0.25f;		// 25 cm

        switch (aToiletDirection)
        {
            case enDirection.Left:
                if (pDirection == enDirection.Right)
                {
                    mFireParticle("ToiletImpact", new Vector3(pParHitPivot.pCharacter.position.x,
                                                              pParHitPivot.pCharacter.position.y,
                                                              -5.0f),
                                                  Quaternion.identity,
                                                  false);
                }
                else
                {
                    mFireParticle("ToiletImpact", new Vector3(pParHitPivot.pCharacter.position.x + -cOFFSET_X,
                                                              pParHitPivot.pCharacter.position.y,
                                                              -5.0f),
                                                  Quaternion.identity,
                                                  false);

                }
                break;

            case enDirection.Right:
                if (pDirection == enDirection.Left)
                {
                    mFireParticle("ToiletImpact", new Vector3(pParHitPivot.pCharacter.position.x + cOFFSET_X,
                                                              pParHitPivot.pCharacter.position.y,
                                                              -5.0f),
                                                  Quaternion.identity,
                                                  false);

                }
                else
                {
                    mFireParticle("ToiletImpact", new Vector3(pParHitPivot.pCharacter.position.x + -cOFFSET_X,
                                                              pParHitPivot.pCharacter.position.y,
                                                              -5.0f),
                                                  Quaternion.identity,
                                                  false);

                }
                break;
        }
    }

    protected void mPlaySoundPowerUp()
    {
        bool playsound = false;
        // Half the camera view width, measured from x = 0.
        float screenLimitX = (clGameRefs.pMainCamera.pScript.pViewSize.pWidth / 2.0f);

        // The sound plays only while the enemy is right of the left edge when facing right, or
        // left of the right edge when facing left.
        switch (pDirection)
        {
            case enDirection.Right:
                if (pTransform.position.x > -screenLimitX)
                {
                    playsound = true;
                }
                break;

            case enDirection.Left:
                if (pTransform.position.x < screenLimitX)
                {
                    playsound = true;
                }
                break;
        }

        if (playsound)
        {
            // Pitch varies between 0.9 and 1.1 so repeated hits do not sound identical.
            float pitch = Random.Range(0.9f, 1.1f);
            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_WATER_DROP, false, pitch);            
        }
    }

    /// <summary>
    /// Loads the prefab "Particles/PAR_" + aParticle and names the instance aParticle, which is the
    /// name mChangeParticleParent matches on. An empty name spawns nothing.
    /// </summary>
    protected void mFireParticle(string aParticle, Vector3 aPosition, Quaternion aRotation, bool aLocal)
    {
        if (aParticle.Length > 0)
        {
            string path = "Particles/PAR_" + aParticle;
            GameObject obj = Instantiate(Resources.Load(path)) as GameObject;
            if (obj != null)
            {
                obj.name = aParticle;
                if (!aLocal)
                {
                    // World placement under the playfield's shared particle folder, so the effect
                    // does not follow the enemy.
                    obj.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clPlayfield.enParent.Particles);
                    obj.transform.position = aPosition;
                    obj.transform.rotation = aRotation;
                }
                else if (aLocal)
                {
                    // If pParticles is unset, the instance is left unparented at its prefab's
                    // position.
                    if (pParticles != null)
                    {
                        obj.transform.parent = pParticles;
                        obj.transform.localPosition = aPosition;
                        obj.transform.localRotation = aRotation; 
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves every child of pParticles whose name matches exactly into the playfield's particle
    /// folder, keeping it alive apart from the enemy.
    /// </summary>
    protected void mChangeParticleParent(string aParticle)
    {
        // Backwards by index, so moving a child out does not skip the next one.
        for (int lIdx = pParticles.childCount - 1; lIdx >= 0; lIdx--)
        {
            Transform child = pParticles.GetChild(lIdx);
            if (string.CompareOrdinal(child.name, aParticle) == 0)
            {
                child.gameObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clPlayfield.enParent.Particles);
            }
        }
    }
}
