/*
 * Deactivates any object tagged "Projectile" whose collider enters this object's 3D trigger; other
 * tags are ignored.
 */
using UnityEngine;

public class clDoor : MonoBehaviour
{
    //  ### UNITY ### //
    #region
    void Start()
    {

    }
    void Update()
    {

    }
    void OnTriggerEnter(Collider aOther)
    {
        switch (aOther.tag)
        {
            case "Projectile":
                aOther.gameObject.SetActive(false);
                break;
        }
    }
    #endregion
}
