/*
 * Passes trigger entries on this object to the parent item.
 */
using UnityEngine;

    public class clItemTriggerHit : MonoBehaviour
    {
        public clItem pParent;

        private void OnTriggerEnter(Collider aOther)
        {
            pParent.mTriggerEnter(aOther);
        }
    }
