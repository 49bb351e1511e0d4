/*
 * Base for projectiles, with two empty virtual hooks that subclasses may override.
 */
using UnityEngine;

public class clProjectile : clMonoBase
{
    protected int pNodeIdx,
                pElementType;

    //Member Functions
    public virtual void mMissionSystemAnalise()
    {

    }

    public virtual void mTargetHit()
    {

    }
}
