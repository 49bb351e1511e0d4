/*
 * Base for collectible items, with an empty, overridable collection hook.
 */
using UnityEngine;

public class clItem : clMonoBase
{
    public virtual void mItemCollected()
    {
    }
}
