/*
 * A clSubMenu subclass that adds no members or overrides.
 */
using UnityEngine;

public class clSubMissions : clSubMenu
{
}
