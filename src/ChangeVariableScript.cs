using UnityEngine;

/// <summary>
/// Overrides levelNum on the assigned controller once at Start.
/// </summary>
public class ChangeVariableScript : MonoBehaviour
{
    public int newLevelNum = 1; // The new value for the levelNum variable
    public ThirdPersonController thirdPersonController; // Reference to the ThirdPersonController script

    private void Start()
    {
        // Check if the ThirdPersonController reference is set
        if (thirdPersonController == null)
        {
            Debug.LogError("ThirdPersonController reference not set in ChangeVariableScript!");
            return;
        }

        // Change the variable in the ThirdPersonController
        thirdPersonController.levelNum = newLevelNum;
        Debug.Log("Variable levelNum in ThirdPersonController changed to " + newLevelNum + ".");
    }
}
