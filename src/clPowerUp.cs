/*
 * Base for power-ups, holding the screen limit that subclasses fill in, a direction query that
 * returns Null unless overridden, and a particle spawner.
 */
using UnityEngine;

public class clPowerUp : clMonoBase
{
    protected Vector2 pScreenLimit;

    //Member Functions
    public virtual enDirection mGetDirection()
    {
        return enDirection.Null;
    }

    /// <summary>
    /// Loads Particles/PAR_ plus the name. If aLocal is false, the particle is parented to the
    /// playfield particle folder at a world pose; if true, to pParticles at a local pose. When
    /// pParticles is null the instance stays where it was created, and an empty name does nothing.
    /// </summary>
    protected void mFireParticle(string aParticle, Vector3 aPosition, Quaternion aRotation, bool aLocal)
    {
        bool WORLD = false, LOCAL = true;

        if (aParticle.Length > 0)
        {
            string PARTICLE = "Particles/PAR_" + aParticle;

            GameObject PARTICLE_OBJECT = Instantiate(Resources.Load(PARTICLE)) as GameObject;

            if (PARTICLE_OBJECT != null)
            {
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
}
