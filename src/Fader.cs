/*
 * Runs a scene change as a state machine that is stepped once per frame. Alpha rises to 1, then an
 * async load starts with activation held back, progress is reported, and activation is allowed.
 * Once the new scene is done, alpha falls back to 0. Nothing happens until start is set, and
 * SetCallback has to run before the load reaches 0.9 for its callbacks to fire.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Made by Var.ChangeScene: fades in, loads fadeScene, fades out and destroys itself. The colour is
/// state only; nothing is drawn.
/// </summary>
public class Fader : MonoBehaviour
{
    [HideInInspector]
    public bool start = false;
    [HideInInspector]
    public float fadeDamp = 0.0f;
    [HideInInspector]
    public string fadeScene;
    [HideInInspector]
    public Color fadeColor;

    private float alpha = 0.0f;
    private AsyncOperation ao;
    private Action<float> progressCallback;
    private Action completeCallback;

    void Awake()
    {
        // Survives the scene it loads, so it can fade back out and destroy itself afterwards.
        DontDestroyOnLoad(gameObject);
    }

    public void SetCallback(Action<float> _progressCallback, Action _completeCallback)
    {
        progressCallback = _progressCallback;
        completeCallback = _completeCallback;
    }

    void Update()
    {
        if (!start)
        {
            return;
        }
        if (ao == null)
        {
            // With fadeDamp 2, alpha reaches 1 after about half a second. With a fadeDamp of 0 it
            // never does, and the load never starts.
            alpha = Mathf.Min(1, alpha + fadeDamp * Time.deltaTime);
            fadeColor.a = alpha;
            if (alpha >= 1)
            {
                ao = SceneManager.LoadSceneAsync(fadeScene);
                ao.allowSceneActivation = false;
            }
            return;
        }
        if (!ao.allowSceneActivation)
        {
            if (progressCallback != null)
            {
                progressCallback(ao.progress);
            }
            // Loading stops at 0.9 until activation is allowed: the old scene is still there.
            if (ao.progress >= 0.9f)
            {
                if (completeCallback != null)
                {
                    completeCallback();
                }
                // The complete callback runs while the old scene is still active, one frame before
                // activation.
                ao.allowSceneActivation = true;
            }
            return;
        }
        if (ao.isDone)
        {
            // Alpha falls at the same rate it rose, starting only once the new scene has finished
            // loading.
            alpha = Mathf.Max(0, alpha - fadeDamp * Time.deltaTime);
            fadeColor.a = alpha;
            if (alpha <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
