/*
 * Loads the "CsParentsLock" scene additively through one loader component that is created on
 * demand. TryToLoadLock builds the loader's GameObject and starts a coroutine, which moves the
 * state to Loading and then to LoadingComplete. While an instance exists, further load requests
 * are refused. CleanUp destroys the instance, and OnDestroy clears the static reference so that a
 * later request can load again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuataRen;

public class CsParentsLockLoader : MonoBehaviour {

    private enum CsParentsLockLoaderState {
        
        LoadingNotStarted,
        Loading,
        LoadingComplete
    }
    
    /// <summary>
    /// Static handle to the live loader; null means no loader exists, which counts as not started.
    /// </summary>
    private static CsParentsLockLoader instance = null;
    private CsParentsLockLoaderState loaderState = CsParentsLockLoaderState.LoadingNotStarted;

    private void OnDestroy() {

        instance = null;
    }
    
    public static void CleanUp() {

        if (instance != null) {

            Object.Destroy(instance.gameObject);
        }
    }
    
    private void SetState(CsParentsLockLoaderState state) {
        
        loaderState = state;
    }
    
    private bool AssertState(CsParentsLockLoaderState state) {

        var stateOk = (loaderState == state);

        return stateOk;
    }
    
    public static bool IsLoadingNotStarted() {
      
        // With no instance, this reports true so that TryToLoadLock may create one.
        var notStarted = true;

        if (instance != null) {
     
            notStarted = instance.AssertState(CsParentsLockLoaderState.LoadingNotStarted);
        }

        return notStarted;
    }
    
    public static bool TryToLoadLock() {
        
        var started = false;
        
        if (IsLoadingNotStarted()) {
            
            started = true;

            var loaderGObj = new GameObject("ParentsLockLoader");

            instance = loaderGObj.AddComponent<CsParentsLockLoader>();
            instance.StartCoroutine(instance.StartLoading());
        }
        
        return started;
    }

    private IEnumerator StartLoading() {
        
        SetState(CsParentsLockLoaderState.Loading);

        var async = CsLoader.LoadLevelAdditiveAsync("CsParentsLock");

        // The coroutine resumes only after the scene has finished loading.
        yield return async;
        
        OnLoadingComplete();
    }

    private void OnLoadingComplete() {

        SetState(CsParentsLockLoaderState.LoadingComplete);
    }
}
