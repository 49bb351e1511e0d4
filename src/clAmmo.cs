using UnityEngine;

/// <summary>
/// Base of the ammo pickups; clPlayer reads its pID (0 rifle, 1 shotgun, 2 RPG).
/// </summary>
public class clAmmo : clMonoBase {
}
