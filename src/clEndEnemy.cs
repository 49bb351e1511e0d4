/*
 * Base for end-scene enemies. mDie is an empty hook that subclasses override, and mFireParticle
 * spawns a named particle prefab under the playfield's particle folder.
 */
using UnityEngine;

public class clEndEnemy : MonoBehaviour
{
	// Public //////////////////////////////////////////////////////////////////////
	
	public virtual void mDie()
	{
		
	}
	
	// Protected ///////////////////////////////////////////////////////////////////
	
	protected void mFireParticle(string aParticle, Vector3 aPosition)
	{
		if(aParticle.Length > 0)
		{
			string lParticlePath = "Particles/PAR_" + aParticle;
			// Loads Resources path Particles/PAR_ plus the name. The as-cast yields null when the
			// result isn't a GameObject, and then nothing is named or placed.
			GameObject lParticleObject = Instantiate(Resources.Load(lParticlePath)) as GameObject;
			if(lParticleObject != null)
			{
				lParticleObject.name = aParticle;
				lParticleObject.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clPlayfield.enParent.Particles);
				lParticleObject.transform.position = aPosition;
			}
		}
	}
}
