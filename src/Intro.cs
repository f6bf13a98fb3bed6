/*
 * Runs the title scene as a chain of events. The panda rides in, and its paper throw makes the
 * logo fly out. The finished logo enables the start button, and a touch on it sends the panda away
 * and loads the post office level one second later. Start also sets up the cross-promotion overlay
 * with a CustomCsConnector and applies saved sound and music volumes. The back button quits the
 * app unless the promo page is open.
 */
using UnityEngine;
using DPDeploy;

public class Intro : MonoBehaviour {
    [SerializeField]
    IntroStartButton startButton;

    [SerializeField]
    IntroPanda panda;

    [SerializeField]
    IntroLogo logo;

    CustomCsConnector connector;

    /// <summary>
    /// Static, so it survives scene reloads: only the first intro of a run animates the overlay in,
    /// and later ones show it at once.
    /// </summary>
    static bool firstTime = true;

    void Start() {
        InitializeIntro();
		InitializeCrossPromotion();
        this.GetComponent<BackButtonListener>().OnBackButtonTouched += HandleOnBackButtonTouched;
    }

    void HandleOnBackButtonTouched() {
        if (!CsMainScreenOverlay.IsOnScreenPromoPageOpen()) {
            Application.Quit();
        }
    }

    void InitializeCrossPromotion() {
		if (connector == null)
		{
			connector = new CustomCsConnector();
            connector.OnEnableTestMode += OnEnableTestMode;
		}	
		
		CsMainScreenOverlay.Initialize(connector);
        InitializeSoundSettings();

        InitializeIntroEvent();
	}

    void OnEnableTestMode() {
        var go = new GameObject();
        go.AddComponent<ObbetorDebugConsole>();
    }

    void ShowCrossPromotion() {
        if (firstTime) {
            firstTime = false;
            CsMainScreenOverlay.AnimateInOverlay();

        } else {
            CsMainScreenOverlay.ImmediatelyShowOverlay();
        }
    }

   
    void InitializeIntro() {
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;

        // The button stays untouchable until IntroLogo reports that its animation has finished.
        startButton.DisableButton();
    }
	
	void InitializeSoundSettings()
	{
		AudioVolumeControl.SetSoundVolume(connector.GetSoundEnabled()? 1f: 0);
		AudioVolumeControl.SetMusicVolume(connector.GetMusicEnabled()? 1f: 0);
	}

    void InitializeIntroEvent() {
        startButton.OnStartButtonTouch += OnStartButton;
        logo.OnLogoAnimationFinish += EnableStartButton;
        panda.OnPandaThrowPaper += OnPandaThrowPepper;

        StartIntro();
    }

    void StartIntro() {
        ShowCrossPromotion();
        panda.ComeIn();
    }

    void OnPandaThrowPepper() {
        logo.FlyOut();
    }

    void EnableStartButton() {
        startButton.EnableButton();
    }

    void OnStartButton() {
        panda.OnStartButton();

        Invoke("LoadPostOfficeLevel", 1);
    }

    void LoadPostOfficeLevel() {
        PostmanLoader.LoadLevel(PostmanLoader.LevelType.PostOfficeLevel);
        SoundManager.Stop("BikeRide");
    }
}
