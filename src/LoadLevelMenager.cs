/*
 * Loads build index 1 asynchronously on the loading screen. Start begins the load one frame later,
 * and LateUpdate moves the progress bar's fill toward the operation's progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadLevelMenager : MonoBehaviour
{
    #region Fields
    private bool complitedLoading = false;
    AsyncOperation async = null;
    public Image progressBar;
    #endregion

    #region UnityCallbacks

    void Start()
    {
	
        StartCoroutine(LoadALevel(1));
    }

    void LateUpdate()
    {

        if (async != null && progressBar != null)
        {
            // The fill climbs by at most 0.01 per frame, so progress 0.5 with fill 0.2 gives 0.21.
            // A gap of 0.01 or less, or a fill above progress, snaps it to progress.
            if (async.progress - progressBar.fillAmount != 0f)
            {
                if (async.progress - progressBar.fillAmount > .01f)
                {
                    progressBar.fillAmount += .01f;
                }
                else
                {
                    progressBar.fillAmount = async.progress;
                }
            }
        }
    }
    #endregion

    IEnumerator LoadALevel(string levelName)
    {
        // Waits one frame before starting the load.
        yield return null;

        async = Application.LoadLevelAsync(levelName);
    }

    IEnumerator LoadALevel(int index)
    {
        yield return null;

        async = Application.LoadLevelAsync(index);
    }
}
