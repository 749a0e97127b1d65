using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Survives the scene change so it can fade the screen out in the new scene, then destroys itself.
/// </summary>
public class SceneLoader : MonoBehaviour {
    AsyncOperation asyncOperation;
    public static bool isLoading = false;

    void Start() {
        DontDestroyOnLoad(gameObject);
    }

    // Coroutine to call loading process using scene index
    public IEnumerator LoadScene(int sceneIndex) {
        isLoading = true;
        asyncOperation = SceneManager.LoadSceneAsync(sceneIndex);
        yield return StartCoroutine(ActiveLoadingScreen());
    }

    // Coroutine to call loading process using scene name
    public IEnumerator LoadScene(string sceneName) {
        isLoading = true;
        asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        yield return StartCoroutine(ActiveLoadingScreen());
    }

    // Coroutine to call fade screen and to load new scene when fade is complete
    IEnumerator ActiveLoadingScreen() {
        // Do not allow scene to be called when is ready
        asyncOperation.allowSceneActivation = false;

        // Fading in
        foreach(var image in GetComponentsInChildren<Image>()) {
            image.DOFade( 1, 0.5f);
        }
        yield return new WaitForSeconds(2f);

        // Wait to load to 90%
        if (asyncOperation.progress < 0.9f) { yield return new WaitForEndOfFrame(); }
        // Load scene
        asyncOperation.allowSceneActivation = true;
        // Activation then finishes the load before fading out.
        yield return asyncOperation;
        isLoading = false;

        // Fading out
        foreach(var image in GetComponentsInChildren<Image>()) {
            image.DOFade(0, 0.5f).OnComplete(() => {});
        }
        // Slightly longer than the 0.5s fade so it ends before the object is destroyed.
        yield return new WaitForSeconds(0.6f);

        // Destroying this object
         Destroy(gameObject);

        // Clearing resources
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
    }
}
