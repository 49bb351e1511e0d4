/*
 * Base for rewards; mCollected is an empty hook that subclasses may override.
 */
using UnityEngine;

public class clReward : clMonoBase
{
    //Member Functions
    public virtual void mCollected()
    {

    }
}
