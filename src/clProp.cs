/*
 * Base for props: shared jump state, screen limit and timer, plus spawning named particles and
 * later handing them to the playfield.
 */
using UnityEngine;

public class clProp : clMonoBase
{
    /// <summary>
    /// Working values for a prop's arc: pForce is the per-frame vertical step and pRotZ the
    /// accumulated spin in degrees.
    /// </summary>
    protected struct stJump
    {
        public float pForce,
                     pTime,
                     pPosY,
                     pRotZ;
    }

    protected float pTime;

    protected stJump pJump;

    protected Vector2 pScreenLimit;

    //Member Functions
    protected void mFireParticle(string aParticle, Vector3 aPosition, Quaternion aRotation, bool aLocal)
    {
        bool WORLD = false, LOCAL = true;

        if (aParticle.Length > 0)
        {
            string PARTICLE = "Particles/PAR_" + aParticle;

            GameObject PARTICLE_OBJECT = Instantiate(Resources.Load(PARTICLE)) as GameObject;

            if (PARTICLE_OBJECT != null)
            {
                // The instance takes the bare aParticle name so mChangeParticleParent can match
                // it; false parents it in world space under the playfield folder, true in local
                // space under pParticles.
                PARTICLE_OBJECT.name = aParticle;

                if (aLocal == WORLD)
                {
                    PARTICLE_OBJECT.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameData.cASSET_TYPE_PARTICLE);
                    PARTICLE_OBJECT.transform.position = aPosition;
                    PARTICLE_OBJECT.transform.rotation = aRotation;
                }
                else if (aLocal == LOCAL)
                {
                    if (pParticles != null)
                    {
                        PARTICLE_OBJECT.transform.parent = pParticles;
                        PARTICLE_OBJECT.transform.localPosition = aPosition;
                        PARTICLE_OBJECT.transform.localRotation = aRotation;
                    }
                }
            }
        }
    }

    protected void mChangeParticleParent(string aParticle)
    {
        // Backwards by index, so moving a child out does not skip the next one.
        for (int lIdx = pParticles.childCount - 1; lIdx >= 0; lIdx--)
        {
            Transform CHILD = pParticles.GetChild(lIdx);
            // The match is ordinal and case-sensitive, and every child with that name is moved,
            // not just the first.
            if (string.CompareOrdinal(CHILD.name, aParticle) == 0)
            {
                CHILD.gameObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameData.cASSET_TYPE_PARTICLE);
            }
        }
    }
}
