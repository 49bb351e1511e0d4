/*
 * Base for hazards: energy, jump and spin state, and the screen limits used by derived hazard
 * movement.
 */
using UnityEngine;

public class clHazard : clMonoBase
{

    protected int pEnergy;

    protected struct stJump
    {
        public float pForce;
        public float pTime;
        public float pPosY;
        public float pRotZ;
    };

    protected stJump pJump;

    protected Vector2 pScreenLimit;


}
