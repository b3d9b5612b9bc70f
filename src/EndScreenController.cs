/*
 * Handles the end screen's two buttons. Menu shows the fade overlay, stores Progress as 1 and
 * loads the Menu scene after 1 s. Quit exits the application after 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndScreenController : MonoBehaviour
{
    [SerializeField]
    private GameObject FadeOut;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Menu()
    {
        LoadSceneWithFadeOut("Menu");
        // Saved immediately, before the delayed load runs.
        PlayerPrefs.SetInt("Progress", 1);
    }

    public void Quit()
    {
        StartCoroutine(Quiting());
    }

    IEnumerator Quiting()
    {
        yield return new WaitForSeconds(0.3f);
        Application.Quit();
    }

    private void LoadSceneWithFadeOut(string scene_name)
    {
        FadeOut.SetActive(true);
        // The local coroutine captures scene_name and runs on this object, so deactivating the
        // object before the second passes cancels the load.
        IEnumerator LoadSceneWithDelay()
        {
            yield return new WaitForSeconds(1f);
            SceneManager.LoadScene(scene_name);
        }
        StartCoroutine(LoadSceneWithDelay());
    }

}
