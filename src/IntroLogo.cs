/*
 * Plays the title logo sequence, driven by Intro. FlyOut shows the letter and, after a 0.5-second
 * delay, moves, scales and spins it from the hide pose to logoShowPosition over logoFlyTime. When
 * that ends, OnFlyOutFinish starts WriteLogo 0.5 seconds later, and writing advances the logo
 * material's _Progress each frame. Once progress passes 1, the stamp appears 0.5 seconds later and
 * OnLogoAnimationFinish is raised. Start hides all three renderers and parks the letter at zero
 * scale in the hide pose.
 */
using UnityEngine;

public class IntroLogo : MonoBehaviour {
    public delegate void LogoHandler();

    public event LogoHandler OnLogoAnimationFinish;

    [SerializeField]
    tk2dSprite letter;

    [SerializeField]
    tk2dSprite stamp;

    [SerializeField]
    Renderer logo;

    [SerializeField]
    float writingTime;

    [SerializeField]
    Transform logoHidePosition;

    [SerializeField]
    Transform logoShowPosition;

    [SerializeField]
    float logoFlyTime;

    bool writing;
    float progress;

    void Start() {
        letter.GetComponent<Renderer>().enabled = false;
        logo.GetComponent<Renderer>().enabled = false;
        stamp.GetComponent<Renderer>().enabled = false;

        letter.transform.localScale = Vector3.zero;
        letter.transform.position = logoHidePosition.transform.position;
        letter.transform.rotation = logoHidePosition.transform.rotation;
    }

    void Update() {
        if (writing) {
            Write();
        }
    }

    void Write() {
        if (progress <= 1) {
            // progress grows by 1 every writingTime seconds, so with writingTime 2 half the logo
            // shows after one second. The last step can push the value slightly past 1 before
            // writing stops.
            progress += Time.deltaTime / writingTime;
            logo.material.SetFloat("_Progress", progress);

        } else {
            writing = false;
            Invoke("ShowStamp", 0.5f);
        }
    }

    public void FlyOut() {
        letter.GetComponent<Renderer>().enabled = true;

        var delay = 0.5f;

        var moveParams = new LeanTweenParams();
        moveParams.delay = delay;
        // LeanTween calls OnFlyOutFinish by name on this GameObject when the move ends; only the
        // move tween carries this callback.
        moveParams.onComplete = "OnFlyOutFinish";
        moveParams.onCompleteTarget = this.gameObject;
        moveParams.easeType = LeanTweenType.easeOutQuad;
        LeanTween.move(letter.gameObject, logoShowPosition.position, logoFlyTime, moveParams.ToHash());

        var scaleParams = new LeanTweenParams();
        scaleParams.delay = delay;
        scaleParams.easeType = LeanTweenType.easeOutQuad;
        LeanTween.scale(letter.gameObject, Vector3.one, logoFlyTime, scaleParams.ToHash());

        var rotateParams = new LeanTweenParams();
        rotateParams.delay = delay;
        rotateParams.easeType = LeanTweenType.easeOutQuad;
        // 1432 degrees is about four full turns.
        LeanTween.rotateZ(letter.gameObject, 1432, logoFlyTime, rotateParams.ToHash());

        Invoke("PlayLetterFlyOutSound", delay);
    }

    void PlayLetterFlyOutSound() {
        SoundManager.Play("LetterFlyOut");
    }

    void OnFlyOutFinish() {
        Invoke("WriteLogo", 0.5f);
    }

    void WriteLogo() {
        logo.GetComponent<Renderer>().enabled = true;
        writing = true;
        SoundManager.Play("LogoWriting");
        Write();
    }

    void ShowStamp() {
        stamp.GetComponent<Renderer>().enabled = true;

        // The stamp scales to 1.2 and back, with repeat set to 2 and pingPong looping.
        var parameter = new System.Object[] { "repeat", 2, "loopType", LeanTweenType.pingPong };

        SoundManager.Play("LogoStamp");
        LeanTween.scale(stamp.gameObject, Vector3.one * 1.2f, 0.1f, parameter);

        // Raised as the stamp appears, not after its pulse ends.
        if (OnLogoAnimationFinish != null) {
            OnLogoAnimationFinish();
        }
    }
}
