/*
 * Runs a step-by-step first-play tutorial. The player swipes to look around, presses shoot,
 * presses shoot again for the hand weapon, moves, then sees the navigation arrow pointing to a
 * weapon, and finally the game resumes and the finished flag is saved. processSwipe, shootPressed
 * and processMove are called with input and advance the steps through one-shot done flags. Each
 * finished step starts the next coroutine by string name after a delay counted in real time, so
 * the waits run regardless of Time.timeScale. startTutorial must run first, because it stores the
 * GameflowController that pickUpWeaponTutorial and finishTutorial use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialSingleton : MonoBehaviour {
    private GameflowController gfc;
    /// <summary>
    /// Static, so it outlives this component. It is set from prefs in Awake and by finishTutorial,
    /// and once it is true Instance returns null.
    /// </summary>
    public static bool tutorialFinished;
    /// <summary>
    /// Filled only by the Instance getter once the tutorial is finished. It holds the first child
    /// transform of the object named "TutorialSingleton".
    /// </summary>
    private static Transform checkPointPosition;
    private static bool levelWithTutorial;
    public Transform weaponToPickUp;
    public GameObject tutorialLaser;
    
    private static TutorialSingleton instance = null;
    /// <summary>
    /// When finished, this always returns null but still captures the checkpoint; GetChild(0)
    /// throws if that object has no child. When no object named "TutorialSingleton" exists, it
    /// clears levelWithTutorial and returns null. If the object exists without this component, it
    /// returns null and leaves levelWithTutorial unchanged.
    /// </summary>
    public static TutorialSingleton Instance {
        get {
            if (tutorialFinished) {
                GameObject instanceGO = GameObject.Find("TutorialSingleton");
                if (instanceGO != null) {
                    TutorialSingleton tuto = instanceGO.GetComponent<TutorialSingleton>();
                    if (tuto != null) {
                        checkPointPosition = tuto.transform.GetChild(0).transform;
                    }
                }
                
                return null;
            }
            
            if (instance == null) {
                GameObject instanceGO = GameObject.Find("TutorialSingleton");
                if (instanceGO != null) {
                    TutorialSingleton tuto = instanceGO.GetComponent<TutorialSingleton>();
                    if (tuto != null) {
                        instance = tuto;
                    }
                }
                else {
                    levelWithTutorial = false;
                    return null;
                }
            }
            
            return instance;
        }
    }
    /// <summary>
    /// Returns non-null only after Awake has set levelWithTutorial and Instance was read while
    /// tutorialFinished was true. Before that, checkPointPosition is still unset.
    /// </summary>
    public static Transform CheckPointPosition {
        get {
            if(levelWithTutorial) {
                return checkPointPosition;   
            } else {
                return null;   
            }
        }        
    }
    
    /// <summary>
    /// levelWithTutorial is set to true on every Awake, even when the tutorial is already finished.
    /// </summary>
    void Awake() {
        if (PrefsKeysMain.getTutorialFinished()) {
            tutorialFinished = true;
        }

        levelWithTutorial = true;
        SWIPE_DISTANCE_TO_PASS = Screen.width / 2.5f;
    }
    
    /// <summary>
    /// Turns off time adjustment and forces normal speed so the steps play at full rate.
    /// finishTutorial turns adjustTime back on.
    /// </summary>
    public void startTutorial(GameflowController gfc) {
        this.gfc = gfc;
        swipeTutorial();
        TimeController.Instance.adjustTime = false;
        Time.timeScale = 1;
        
        GuiController.Instance.showShootButtonTutorialArrow();
    }
    
    public void swipeTutorial() {
        GuiController.Instance.showLabel("[FC42ff]" + Localization.Get(StringKeys.WELCOME_TO_HOT_TRIGGER_TUTORIAL) + "[-]", 10, Color.white, LabelController.SHORT_DISPLAY_TIME, false, LabelController.LabelAnchors.Center);
        // The argument becomes showAfter. Coroutines started by name are matched at runtime, so
        // renaming a target method breaks the chain without a compile error.
        StartCoroutine("swipeTutorialCoroutine", 2f);
    }

    IEnumerator swipeTutorialCoroutine(float showAfter) {
        float startTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startTime < showAfter) {
            yield return null;                  
        }
        
        GuiController.Instance.showLabel(Localization.Get(StringKeys.SWIPE_TO_LOOK_AROUND), 10, Color.white, 10, false, LabelController.LabelAnchors.Center);
        // processSwipe ignores input until this flag is set, so swipes made during the welcome
        // label and the 2-second wait do not count.
        swipeTutorialStarted = true;
    }
    
    IEnumerator shootTutorial (float showAfter) {    
        float startTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startTime < showAfter) {
            yield return null;                  
        }
        
        // tutorialLaser must be assigned in the inspector, or this line throws and the step stops.
        tutorialLaser.SetActive(true);
        GuiController.Instance.showShootButton();
        GuiController.Instance.showCrosshair();
        GuiController.Instance.showLabel(Localization.Get(StringKeys.PRESS_SHOOT_BUTTON_TO_USE_WEAPON), 10, Color.white, 10, false, LabelController.LabelAnchors.Center);
    }
    IEnumerator handWeaponTutorial (float showAfter) {    
        float startTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startTime < showAfter) {
            yield return null;                  
        }
        GuiController.Instance.showShootButton();
        GuiController.Instance.showCrosshair();
        GuiController.Instance.showLabel(Localization.Get(StringKeys.PRESS_SHOOT_BUTTON_TO_USE_HAND_WEAPON), 10, Color.white, 10, false, LabelController.LabelAnchors.Center);
    }
    
    IEnumerator moveTutorial(float showAfter) {
        float startTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startTime < showAfter) {
            yield return null;                  
        }
        GuiController.Instance.hideCrosshair();
        GuiController.Instance.hideShootButton();
        GuiController.Instance.showJoystick();
        GuiController.Instance.showLabel(Localization.Get(StringKeys.USE_JOYSTICK_TO_MOVE_AROUND), 10, Color.white, 10, false, LabelController.LabelAnchors.Center);
    }
    
    /// <summary>
    /// For 5 seconds, endMove(Vector2.zero) is called every frame while the joystick is hidden,
    /// which holds the player still during the arrow intro. It is called once more after the loop,
    /// before controls return.
    /// </summary>
    public IEnumerator pickUpWeaponTutorial(float showAfter) {
        float startTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startTime < showAfter) {
            yield return null;                  
        }

        gfc.moveController.endMove(Vector2.zero);

        GuiController.Instance.hideCrosshair();
        GuiController.Instance.hideShootButton();
        GuiController.Instance.hideJoystick();
        GuiController.Instance.showLabel("[FC42ff]" + Localization.Get(StringKeys.NAVIGATION_ARROW) + "[-] " + Localization.Get(StringKeys.GUIDES_YOU_TO_THE_GOAL_OF_CURRENT_OBJECTIVE), 10, Color.white, 5f, false, LabelController.LabelAnchors.BottomCenter);
        NavigationArrowController.Instance.showArrowIntro();
        
        float seconds = 5f;
        startTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startTime < seconds) {
            gfc.moveController.endMove(Vector2.zero);
            yield return null;
        }

        gfc.moveController.endMove(Vector2.zero);
        NavigationArrowController.Instance.ShowArrow(weaponToPickUp);

        GuiController.Instance.showShootButton();
        GuiController.Instance.showCrosshair();
        GuiController.Instance.showJoystick();
        GuiController.Instance.showLabel(Localization.Get(StringKeys.GO_FIND_YOURSELF_A_WEAPON), 10, Color.white, LabelController.SHORT_DISPLAY_TIME, false, LabelController.LabelAnchors.Center);
        // The delay matches the label above.
        StartCoroutine("finishTutorial", LabelController.SHORT_DISPLAY_TIME);
    }

    /// <summary>
    /// Both counters add |x| + |y| for each call. For example, a move of (3, -4) adds 7.
    /// </summary>
    const float MOVE_DISTANCE_TO_PASS = 75;
    float swipeDistance;
    float moveDistance;
    /// <summary>
    /// Set in Awake. Example: a 1280-pixel-wide screen needs more than 512 pixels of swipe.
    /// </summary>
    float SWIPE_DISTANCE_TO_PASS;
    /// <summary>
    /// Each done flag is set once and never cleared, so each step fires at most once for this
    /// component.
    /// </summary>
    bool swipeTutorialStarted, swipeTutorialDone, shootTutorialDone, handTutorialDone, moveTutorialDone, pickUpWeaponTutorialDone;
    
    /// <summary>
    /// Counts only after the swipe step has started and while no IntroController exists. On a
    /// 1280-pixel screen, swipes of (200, 100) and (150, -120) add up to 570, which is above 512
    /// and passes.
    /// </summary>
    public void processSwipe (Vector2 move) {
        if (IntroController.Instance == null && !swipeTutorialDone && swipeTutorialStarted) {
            swipeDistance += Mathf.Abs(move.x) + Mathf.Abs(move.y);
            if (swipeDistance > SWIPE_DISTANCE_TO_PASS) {
                swipeTutorialDone = true;
                GuiController.Instance.showLabel(Localization.Get(StringKeys.WELL_DONE), 10, Color.white, 1, true, LabelController.LabelAnchors.Center);
                StartCoroutine("shootTutorial", 2f);
            }
        }
    }
    
    /// <summary>
    /// The first press completes the shoot step and the second completes the hand-weapon step;
    /// later presses do nothing. A second press during handWeaponTutorial's 2-second wait still
    /// counts.
    /// </summary>
    public void shootPressed() {
        if (IntroController.Instance == null) {
            if (!shootTutorialDone) {
                shootTutorialDone = true;
                GuiController.Instance.showLabel(Localization.Get(StringKeys.GREAT), 10, Color.white, 1, true, LabelController.LabelAnchors.Center);
                StartCoroutine("handWeaponTutorial", 2f);
                GuiController.Instance.hideShootButton();
            } else if (!handTutorialDone) {
                handTutorialDone = true;
                GuiController.Instance.showLabel(Localization.Get(StringKeys.NICE), 10, Color.white, 1, true, LabelController.LabelAnchors.Center);            
                GuiController.Instance.hideShootButtonTutorialArrow();
                StartCoroutine("moveTutorial", 2f);
            }
        }        
    }
    /// <summary>
    /// Logs every call before the checks. Unlike processSwipe, no started flag gates this, so
    /// movement during earlier steps already counts toward the 75.
    /// </summary>
    public void processMove (Vector2 move) {
        StaticHelpers.Log("Move : " + move);
        StaticHelpers.Log("MoveDistance : " + moveDistance);
        
        if (IntroController.Instance == null && !moveTutorialDone) {
            moveDistance += Mathf.Abs(move.x) + Mathf.Abs(move.y);
            if (moveDistance > MOVE_DISTANCE_TO_PASS) {
                moveTutorialDone = true;
                GuiController.Instance.showLabel(Localization.Get(StringKeys.PERFECT), 10, Color.white, 1, true, LabelController.LabelAnchors.Center);            
                StartCoroutine("pickUpWeaponTutorial", 2f);
            }
        }
    }
    
    /// <summary>
    /// Shows the HUD, marks the tutorial finished both in the static flag and in prefs, restores
    /// time adjustment, then resumes the game through the stored GameflowController.
    /// </summary>
    public IEnumerator finishTutorial(float showAfter) {
        float startTime = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup - startTime < showAfter) {
            yield return null;                  
        }

        GuiController.Instance.showHUD(true, true, true, true, false, true);
        
        tutorialFinished = true;
        TimeController.Instance.adjustTime = true;
        PrefsKeysMain.setTutorialFinished(true);
        
        gfc.resumeGame();
    }
}
