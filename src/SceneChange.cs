using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.SceneManagement; 
using UnityEngine.UI; 

//this script is used to change level and utilizes a coroutine to ease the transition as to visually follow what level is being loaded. 
//Also contains some important saving code to make sure all data is stored for the next scene load, but this could be abstracted to more logical script.

public class SceneChange : MonoBehaviour {

    public GameObject LoadingScreen;
    GameObject canvas;
    Slider LoadingBar;

    // Use this for initialization 
    public void Start () {
        canvas = GameObject.Find("Canvas");
        LoadingBar = LoadingScreen.transform.GetChild(0).GetComponent<Slider>();
    }
    
    public void SceneChane(int sceneNum)
    {
        // Save before the scene unloads, since a new scene reloads its fields from the file.
        gameObject.GetComponent<SaveToList>().SaveData();
        LoadingScreen = Instantiate<GameObject>(LoadingScreen, canvas.transform);
        LoadingBar = LoadingScreen.transform.GetChild(0).GetComponent<Slider>();
        StartCoroutine(LoadAsynchronously(sceneNum));
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
        // This turns on the copy created in SceneChane, not the prefab.
        LoadingScreen.SetActive(true);

        while (!operation.isDone)
        {
            // Loading progress stops at 0.9 until activation, so dividing by 0.9 lets the bar
            // reach full.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            LoadingBar.value = progress;
            yield return null;
        }
    }
}
