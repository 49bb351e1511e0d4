using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hooks for tutorial events; the climbing handlers have no body, so calling them has no effect.
/// </summary>
public class clTutorialMessageReceiver : MonoBehaviour
{
    public void StartClimbing()
    {

    }

    public void StopClimbing()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
