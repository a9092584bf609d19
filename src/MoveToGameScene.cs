/*
 * Loads the scene at build index 1 in the background while holding back its activation, mirroring
 * load progress on the slider. Activation is allowed only after the ScreenFader found in the scene
 * reports FadingInDone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MoveToGameScene : MonoBehaviour
{
	
	private AsyncOperation sceneAO;
	[SerializeField]
	private Slider loadingProgbar;
	[SerializeField]
	private Text loadingText;
	/// <summary>
	/// With activation disallowed, Unity's load progress stops at 0.9 when loading has finished.
	/// </summary>
	private const float LOAD_READY_PERCENTAGE = 0.9f;


	void Start ()
	{
		StartCoroutine (LoadGameScene ());
	}

	IEnumerator LoadGameScene ()
	{		
		loadingText.text = "LOADING...";
		sceneAO = SceneManager.LoadSceneAsync (1);
		sceneAO.allowSceneActivation = false;
		
		while(!sceneAO.isDone) {
			loadingProgbar.value = sceneAO.progress;
			if (sceneAO.progress >= LOAD_READY_PERCENTAGE) {
				loadingProgbar.value = 1.0f;
				loadingText.text = "READY!!";

                ScreenFader Sf = FindObjectOfType<ScreenFader>();
                Sf.StartFadeIn();
                while (Sf.FadingInDone == false){
                    yield return null;
                }
                sceneAO.allowSceneActivation = true;
			}
			Debug.Log(sceneAO.progress);
			
			yield return null;
		}
	}
}
