using UnityEngine;

public class Condition : MonoBehaviour, SanityCheck {

    public GameObject[] needsToBeActive;
    public GameObject[] needsToBeInactive;
    public GameObject[] oneNeedsToBeInactive;

    /// <summary>
    /// True when every needsToBeActive object is active, every needsToBeInactive object is
    /// inactive, and, if oneNeedsToBeInactive has entries, at least one of them is inactive.
    /// </summary>
    public bool Evaluate() {
        //All objects that need to be active are active, all objects that need to be inactive are inactive:
        if(CheckIfAllMatchesState(true, needsToBeActive) && CheckIfAllMatchesState(false, needsToBeInactive)) {
            //If oneOf setup is null or empty: We are done evaluating, return true.
            //Else: Check if one needs to be inactive, then return result of evaluation, else return true.
            if(oneNeedsToBeInactive != null && oneNeedsToBeInactive.Length > 0) {
                // Not all active means at least one is inactive.
                return !CheckIfAllMatchesState(true, oneNeedsToBeInactive);
            } else {
                return true;
            }
        }

        //Failed evaluation. return false.
        return false;
    }

    /*
         * Returns true if all active states of objects match the find-param, otherwise returns false
         */
    private bool CheckIfAllMatchesState(bool active, GameObject[] gameObjectsToTest) {
        // Uses activeInHierarchy, so an object under an inactive parent counts as inactive. A null
        // array or slot throws here.
        for(int i = 0; i < gameObjectsToTest.Length; i++) {
            if(gameObjectsToTest[i].activeInHierarchy != active) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Only logs; empty slots are left in place and make Evaluate throw.
    /// </summary>
    public void PerformSanityCheck() {
        if(DoesArrayCointainNull(needsToBeActive)) {
            this.Log("Condition on gameobject " + this.gameObject.name + " has empty slots in its needsToBeActive list! Clean up!");
        }
        if(DoesArrayCointainNull(needsToBeInactive)) {
            this.Log("Condition on gameobject " + this.gameObject.name + " has empty slots in its needsToBeInactive list! Clean up!");
        }
        if(DoesArrayCointainNull(oneNeedsToBeInactive)) {
            this.Log("Condition on gameobject " + this.gameObject.name + " has empty slots in its oneNeedsToBeInactive list! Clean up!");
        }
    }

    private bool DoesArrayCointainNull(GameObject[] array) {
        if(array != null) {
            for(int i = 0; i < array.Length; i++) {
                if(array[i] == null) {
                    return true;
                }
            }

            return false;
        }

        return false;
    }
}
