/*
 * Subclass of clSwipeControlBlock that adds no members.
 */
using UnityEngine;

public class clSWBStoreProduct : clSwipeControlBlock
{
}
