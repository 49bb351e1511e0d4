using UnityEngine;

/// <summary>
/// Base of an item in a swipeable list.
/// </summary>
public class clSwipeControlBlock : MonoBehaviour {
}
