/*
 * Base for friendly characters. It holds a shared timer, screen limits and an animator, and spawns
 * particle prefabs loaded by name from Resources.
 */
using UnityEngine;

public class clFriendly : clMonoBase
{
    protected float pTime;
    protected Vector2 pScreenLimit;
    public Animator pAnimator;

    /// <summary>
    /// Loads "Particles/PAR_" plus the name, so "Survivor" loads "Particles/PAR_Survivor"; an empty
    /// name does nothing.
    /// </summary>
    protected void mFireParticle(string aParticle, Vector3 aPosition, Quaternion aRotation, bool aLocal)
    {
        if (aParticle.Length > 0)
        {
            string lAddress = "Particles/PAR_" + aParticle;
            GameObject lEmitter = GameObject.Instantiate(Resources.Load(lAddress)) as GameObject;
            if (lEmitter != null)
            {
                lEmitter.name = aParticle;

                // World placement goes under the playfield's particle folder. Local placement goes
                // under pParticles, and when that is null the emitter keeps its default transform
                // at the scene root.
                if (!aLocal)
                {
                    lEmitter.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clPlayfield.enParent.Particles);
                    lEmitter.transform.position = aPosition;
                    lEmitter.transform.rotation = aRotation;
                }
                else if (aLocal)
                {
                    if (pParticles != null)
                    {
                        lEmitter.transform.parent = pParticles;
                        lEmitter.transform.localPosition = aPosition;
                        lEmitter.transform.localRotation = aRotation;
                    }
                }
            }
        }
    }
}
