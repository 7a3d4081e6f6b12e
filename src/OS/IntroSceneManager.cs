/*
 * Drives the title screen in this order: pick a language, choose Continue or a new game (normal or
 * easy), then step through an eight-step tutorial before loading the "Sea" scene. The saved flag
 * "OffshoreSafetyGameExist" decides whether Continue is usable and is cleared when a new game
 * starts. Tutorial progress lives in currentStep, which ShowTutorialNextStep advances and FadeTo
 * reads once its animation finishes to choose between the Next and Play buttons.
 */
using ZENROZA;
using UnityEngine;

using TMPro;
using UnityEngine.UI;

using DG.DeAudio;
using DG.Tweening;

namespace OS {
public class IntroSceneManager : MonoBehaviour {
  public CanvasGroup LanguagePick;
  public Transform IntroAnimations;

  public RectTransform StartPanel;

  public CanvasGroup Tutorial;
  public TextMeshProUGUI Build;
  public TextMeshProUGUI TutorialText;
  public CanvasGroup TutorialImageGroup;
  public Image TutorialImage;

  public Sprite TutorialStep1;
  public Sprite TutorialStep2;
  public Sprite TutorialStep3;
  public Sprite TutorialStep4;
  public Sprite TutorialStep5;
  public Sprite TutorialStep6;
  public Sprite TutorialStep7;
  public Sprite TutorialStep8;

  public Button TutorialButton;
  public TextMeshProUGUI TutorialButtonText;
  public Button GoToSiteButton;

  public Button TutorialEnd;
  public TextMeshProUGUI TutorialEndText;

  public Button Skip;

  public Button NewGameButton;
  public Button NewGameEasyButton;

  public Button Continue;

  public CanvasGroup Cover;
  /// <summary>
  /// Tutorial step counter, starting at 0; the first ShowTutorialNextStep call makes it 1.
  /// </summary>
  private int currentStep;

  public static IntroSceneManager I;

  [Header("I18n")]
  public TextMeshProUGUI Subtitle;
  public TextMeshProUGUI NewGameText;
  public TextMeshProUGUI NewGameEasyText;
  public TextMeshProUGUI ContinueText;
  public TextMeshProUGUI AboutText;

  /// <summary>
  /// Hides the intro animations, tutorial and cover until a language is picked or a game is
  /// started.
  /// </summary>
  void Awake() {
    I = this;
    IntroAnimations.gameObject.SetActive(false);
    Tutorial.alpha = 0;
    Cover.alpha = 0;

    Tutorial.gameObject.SetActive(false);
    TutorialEnd.gameObject.SetActive(false);
    currentStep = 0;
  }

  void Start() {
    DeAudioManager.Play(OffshoreSafetyManager.I.Audios.Sea);
    // Continue is clickable only when the saved flag exists and is true.
    Continue.interactable = ES2.Exists("OffshoreSafetyGameExist") && ES2.Load<bool>("OffshoreSafetyGameExist");
    Build.text = ZENROZA.GameManager.Build;
  }

  public void OpenSite(string key) {
    Debug.Log(key);
    Application.OpenURL(I18n.T(key));
  }

  public void SetLanguage(string language) {
    TT.MakeButtonSafeForOneSec();

    I18n.CurrentLanguage = language;

    I18n.T(Subtitle, NewGameText, ContinueText, AboutText, NewGameEasyText);

    IntroAnimations.gameObject.SetActive(true);
    DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ClickClip);
    LanguagePick.DOFade(0, 0.3f).OnComplete(() => LanguagePick.gameObject.SetActive(false));
  }

  public void PrepareNewGame(bool easy) {
    OffshoreSafetyManager.EasyMode = easy;

    NewGameButton.gameObject.SetActive(false);
    NewGameEasyButton.gameObject.SetActive(false);

    Continue.gameObject.SetActive(false);
    // Clears the saved flag that Start checks for the Continue button.
    ES2.Save(false, "OffshoreSafetyGameExist");
    // After 0.2 s the game is reset and tutorial step 1 is shown while the tutorial fades in; the
    // start panel is hidden once the fade ends.
    DOVirtual.DelayedCall(0.2f, () => {
      GameManager.ResetGame();

      Tutorial.alpha = 0;
      Tutorial.gameObject.SetActive(true);

      ShowTutorialNextStep();

      Tutorial.DOFade(1, 0.4f).OnComplete(() => StartPanel.gameObject.SetActive(false));
    });
  }

  public void NewGame() {
    TutorialEnd.gameObject.SetActive(false);
    Skip.gameObject.SetActive(false);
    Cover.DOFade(1, 0.3f);
    Tutorial.DOFade(0, 0.3f).OnComplete(() => SceneChanger.ChangeScene("Sea"));
  }

  public void ContinueGame() {
    Continue.gameObject.SetActive(false);
    GameManager.ResetGame();
    SceneChanger.ChangeScene("Sea");
  }

  /// <summary>
  /// Hides every tutorial button first; step 1 re-enables Next right away, while steps 2 to 8 wait
  /// for FadeTo's animation to choose a button.
  /// </summary>
  public void ShowTutorialNextStep() {
    TutorialButtonText.text = I18n.T("_NEXT");
    TutorialEndText.text = I18n.T("_PLAY");

    currentStep += 1;
    TutorialEnd.gameObject.SetActive(false);
    TutorialButton.gameObject.SetActive(false);
    GoToSiteButton.gameObject.SetActive(false);

    GoToSiteButton.gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = I18n.T("GO_TO_SITE");

    // Step 1 shows only text; steps 2 to 8 fade in their sprite. Past 8 nothing matches, so all
    // buttons stay hidden.
    switch (currentStep) {
      default:
      break;
      case 1:
        TutorialText.text = I18n.T("TUTORIAL_STEP_" + currentStep);
        TutorialButton.gameObject.SetActive(true);
      break;
      case 2:
        FadeTo(TutorialStep2);
      break;
      case 3:
        FadeTo(TutorialStep3);
      break;
      case 4:
        FadeTo(TutorialStep4);
      break;
      case 5:
        FadeTo(TutorialStep5);
      break;
      case 6:
        FadeTo(TutorialStep6);
      break;
      case 7:
        FadeTo(TutorialStep7);
      break;
      case 8:
        GoToSiteButton.gameObject.SetActive(true);
        FadeTo(TutorialStep8);
      break;
    }
  }

  /// <summary>
  /// Fades the image group out while sliding it to world X -0.5, then swaps in the sprite and the
  /// current step's text, and fades it back in.
  /// </summary>
  private void FadeTo(Sprite sprite) {
    DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ClickClip);
    TutorialText.gameObject.SetActive(false);

    // Saved so the group can return to its place after the slide.
    var TutorialImagePos = TutorialImageGroup.transform.localPosition;

    TutorialImageGroup.DOFade(0, 0.3f);
    TutorialImageGroup.transform.DOMoveX(-0.5f, 0.5f).SetEase(Ease.OutExpo).OnComplete(() => {
      TutorialImage.sprite = sprite;
      TutorialText.text = I18n.T("TUTORIAL_STEP_" + currentStep);

      TutorialImageGroup.transform.localPosition = TutorialImagePos;
      TutorialImageGroup.DOFade(1, 0.3f).OnComplete(() => {
        TutorialText.gameObject.SetActive(true);

        // Steps below 8 show Next; step 8 shows Play, which the scene wires to NewGame.
        if (currentStep < 8) {
          TutorialButton.gameObject.SetActive(true);
          TutorialEnd.gameObject.SetActive(false);
        } else {
          TutorialButton.gameObject.SetActive(false);
          TutorialEnd.gameObject.SetActive(true);
        }
      });
    });
  }
}

}
