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
    /// Loads "Particles/PAR_" plus the name; an empty name spawns nothing, and a local spawn with
    /// no particle folder leaves the instance unparented at its prefab pose.
    /// </summary>
    protected void mFireParticle(string aParticle, Vector3 aPosition, Quaternion aRotation, bool aLocal)
    {
        bool WORLD = false, LOCAL = true;

        if (aParticle.Length > 0)
        {
            string PARTICLE = "Particles/PAR_" + aParticle;

            GameObject TEMP = Instantiate(Resources.Load(PARTICLE)) as GameObject;

            if (TEMP != null)
            {
                TEMP.name = aParticle;

                // World spawns go under playfield folder 101 so they outlive this object; local
                // ones follow it.
                if (aLocal == WORLD)
                {
                    TEMP.transform.parent = clGameRefs.pPlayfield.mGetParentFolder(clGameData.cASSET_TYPE_PARTICLE);
                    TEMP.transform.position = aPosition;
                    TEMP.transform.rotation = aRotation;
                }
                else if (aLocal == LOCAL)
                {
                    if (pParticles != null)
                    {
                        TEMP.transform.parent = pParticles;
                        TEMP.transform.localPosition = aPosition;
                        TEMP.transform.localRotation = aRotation;
                    }
                }
            }
        }
    }
}
