/*
 * Abstract component whose subclasses implement three unlocking callbacks; it holds no state.
 */
using UnityEngine;

namespace QuataRen {
    public abstract class ICsParentsLockUnlockable : MonoBehaviour {
        public abstract void OnUnlocking();
        public abstract void OnUnlockingFailed();
        public abstract void OnUnlockingSucceeded();
    }
}
