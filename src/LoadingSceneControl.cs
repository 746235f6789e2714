/*
 * Starts loading GameplayScene asynchronously in Start, feeds its progress to the loading panel
 * each frame, and hides the panel once loading finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneControl : MonoBehaviour
{
    public UILoadingPanel loadingPanel;
    private bool startLoad = false;
    private AsyncOperation ao;
    void Start()
    {
        ao = SceneManager.LoadSceneAsync("GameplayScene", LoadSceneMode.Single);
        startLoad = true;
        loadingPanel.Show();  
    }

    private void Update()
    {
        if(startLoad == false)
        {
            return;
        }

        if(ao == null)
        {
            return;
        }
        if(ao.isDone)
        {
            loadingPanel.Hide();
            startLoad = false;
            return;
        }
        
        // progress runs from 0 to 1 and is copied to the slider unchanged.
        loadingPanel.SetProgress(ao.progress);
    }
}
