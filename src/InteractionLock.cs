/*
 * A string-keyed lock: whoever holds the key may take it again, and only the same key unlocks it.
 */
using UnityEngine;

public class InteractionLock : MonoBehaviour
{
    private bool isLocked;
    public bool IsLocked {
        get {
            return isLocked;
        }
    }
    
    private string key = string.Empty;
    
    public bool IsLockedBy(string aKey)
    {
        return isLocked && key == aKey;
    }
    
    /// <summary>
    /// Taking it again with the current key succeeds and changes nothing. Any key succeeds when the
    /// lock is free.
    /// </summary>
    public bool TryTakeLock(string keyToLock)
    {
        if(isLocked && keyToLock != key) {
            return false;
        }
        
        isLocked = true;
        key = keyToLock;
        return true;
    }
    
    /// <summary>
    /// A wrong key is ignored without any signal.
    /// </summary>
    public void Unlock(string keyToLock)
    {
        if(isLocked && key == keyToLock) {
            isLocked = false;
            key = string.Empty;
        }
    }
}
