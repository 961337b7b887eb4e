/*
 * Switches scenes after a fade. The switch methods only record a pending scene and start a
 * fade-out. Update loads it once a frame delay has passed and the camera's fade component is no
 * longer enabled. The static previous and current scene names survive scene loads and back the
 * Back button.
 */
using UnityEngine;
using SolitaireEngine;
using UnityEngine.SceneManagement;
public class ScenesComponent : MonoBehaviour {
	string scene = string.Empty;
	bool isSwitching = false;
	int switchDelayCount = 0;

	static string previousScene; // used for back-button
	static string currentScene;

	public GameObject targetObject = null;

	public void Start()
	{
		UIData._Instance.ShowAd();
		FadeInComponent fadeIn = Camera.main.GetComponent<FadeInComponent>();
		if(fadeIn != null){
			fadeIn.SetCanvas(GetComponentInParent<Canvas>());
			if(fadeIn.enabled){
				return;
			}
		}
	}

	public void SwitchToScene (string s) {
		// A pending scene or a running switch turns further requests into no-ops, so repeated taps
		// start only one transition.
		if(!scene.Equals(string.Empty)) return;
		if(isSwitching) return;

		FadeInComponent fadeIn = Camera.main.GetComponent<FadeInComponent>();
		if(fadeIn != null){
			fadeIn.FadeOut();
		}

		isSwitching = true;
		scene = s;
	}

	public void SwitchToGame(string path = "")
	{
		UIData._Instance.ShowAd();

		if(!scene.Equals(string.Empty)) return;

		FadeInComponent fadeIn = Camera.main.GetComponent<FadeInComponent>();
		if(fadeIn != null){
			fadeIn.FadeOut();
		}

		if(path.Length > 0){
			Utility.Log(path);
			PlayerPrefs.SetString("defaultGame",path);
		}

		isSwitching = true;
		scene = "Scenes/GameScene";
	}

	public void SwitchToMenu(){
		UIData._Instance.ShowAd();

		print("back to main menu");
		SwitchToScene("Scenes/MenuScene");
	}

	public void Quit () {
		UIData._Instance.ShowAd();
		Application.Quit();
	}

	public void Back () {
		UIData._Instance.ShowAd();
		if(previousScene == null){
			SwitchToMenu();
		}else{
			SwitchToScene(previousScene);
		}
	}

	void Update()
	{
		if(!isSwitching){
			switchDelayCount = 8;
		}else{
			// Post-decrement from 8 returns on eight frames, so loading waits at least until the
			// ninth Update after switching starts.
			if(switchDelayCount-- > 0){
				return;
			}
			FadeInComponent fadeIn = Camera.main.GetComponent<FadeInComponent>();
			if(fadeIn != null){
				fadeIn.SetCanvas(GetComponentInParent<Canvas>());
				if(fadeIn.enabled){
					return;
				}
			}
			if(scene.Length > 0){
				previousScene = currentScene;
				currentScene = scene;
				SceneManager.LoadScene(scene);
				scene = string.Empty;
			} 
		}
	}

	public void ShowOptions()
	{
		UIData._Instance.ShowAd();
		SwitchToScene("Scenes/OptionsScene");
		print("show option scene") ;
	}

	public void ShowWinScene()
	{
		SwitchToScene("Scenes/WinScene");
		print("show Win scene") ;
		PlayerPrefs.SetInt ("pauseAdsShow", PlayerPrefs.GetInt ("pauseAdsShow") + 1);
		// The counter counts wins. Every second win resets it to 0 and takes the video branch:
		// from 0 a win gives 1 and admob, the next gives 2, then video and a reset to 0.
		if (PlayerPrefs.GetInt ("pauseAdsShow") == 2) {
			PlayerPrefs.SetInt ("pauseAdsShow", 0);
			print("show video ads") ;
		}
		else{
			print("show admob ads") ;
		}
	}

	public void SetCurrentScene(string scene){
		currentScene = scene;
	}
}
