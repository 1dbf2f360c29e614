/*
 * Switches scenes by name, either at once or after a delay counted by a coroutine on this
 * component, and quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public void loadLevel(string name) {
       
            SceneManager.LoadScene(name);

    }

    public void quitRequest() {

        Application.Quit();

    }

    public void loadLevel(float time, string name) {

        StartCoroutine(LoadAfterTime(time, name));

    }

    /// <summary>
    /// The wait runs on this component, so the load happens only if the component stays active for
    /// the whole delay.
    /// </summary>
    IEnumerator LoadAfterTime(float time, string name) {

        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(name);

    }

}
