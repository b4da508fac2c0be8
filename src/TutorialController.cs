/*
 * A singleton that spawns tutorial prefabs from Resources by name into a canvas it creates on
 * first use. It tracks them in activeTutorials and adds each finished ID to the user data's
 * CompletedTutorialIDs, saving every time. Numbered steps use IDs "IntroTutorial" plus an index.
 * Step N is finished only when N is not yet recorded and N-1 is, so steps cannot complete out of
 * order. Finishing step 24 marks the whole tutorial complete. After that, Finish,
 * FinishAndEnterNext and EnterTutorialIfNotAlreadyTaken return early, and HasTutorialBeenTaken
 * reports true. Awake must run before anything uses Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialController: MonoBehaviour
{
    /// <summary>
    /// When false, the step and entry methods do nothing, and HasTutorialBeenTaken always answers
    /// true.
    /// </summary>
    [SerializeField] bool isOn;
    bool isCompleted;    
    [SerializeField] GameObject tutorialCanvasPrefab;
    Canvas tutorialCanvas;
    RectTransform tutorialRectTransform;

    static TutorialController instance;
    public static TutorialController Instance{ get{ return instance; } }

    List<Tutorial> activeTutorials = new List<Tutorial>();
    string tutorialIdentifier = "IntroTutorial"; //, with the tutorial index appended after, example: IntroTutorial1

    void Awake()
    {
        instance = this;
    }

    /**
     * When the user is about to start the game
     * */
    public void Initialize()
    {
        // A saved "IntroTutorial24" means the tutorial is done. Otherwise, with the tutorial on,
        // game progression is reset so the tutorial plays from a fresh state.
        if(UserDataController.Instance.Data.CompletedTutorialIDs.Contains("IntroTutorial24"))
        {
            SetCompleted();
        }else
        {
            if(isOn)
            {
                Debug.Log("RESETING USERDATA! (Tutorial not completed)");
                UserDataController.Instance.ResetGameProgression();
            }
        }
    }

    /**
     * This is used to edit names in sequencer: 
     * Copy paste comment! 
     * TutorialController.Instance.FinishAndEnterNext(X);
     * */
    public void FinishAndEnterNext(int indexToFinish)
    {
        if(isCompleted || !isOn)
        {
            return;
        }

        // Example: FinishAndEnterNext(5) finishes "IntroTutorial5" and enters "IntroTutorial6"
        // only if 5 is not recorded yet and "IntroTutorial4" is.
        if(!Instance.HasTutorialBeenTaken(tutorialIdentifier+indexToFinish.ToString()))
        {
            if(Instance.HasTutorialBeenTaken(tutorialIdentifier+(indexToFinish - 1).ToString()))
            {
                // This logs an error and does nothing if no active pop-up carries that name, so
                // the step must have been entered first.
                Instance.FinishTutorial(tutorialIdentifier+indexToFinish.ToString());
                Instance.EnterTutorialIfNotAlreadyTaken(tutorialIdentifier+(indexToFinish+1).ToString());
            }
        }
    }

    /**
     * This is used to edit names in sequencer: 
     * Copy paste comment! 
     * TutorialController.Instance.Finish(X);
     * */
    public void Finish(int indexToFinish)
    {
        if(isCompleted || !isOn)
        {
            return;
        }
            
        if(!Instance.HasTutorialBeenTaken(tutorialIdentifier+indexToFinish.ToString()))
        {
            if(Instance.HasTutorialBeenTaken(tutorialIdentifier+(indexToFinish - 1).ToString()))
            {
                Instance.FinishTutorial(tutorialIdentifier+indexToFinish.ToString());
            }
        }

        // This one (number 24) completes the entire tutorial
        if(indexToFinish == 24)
        {
            SetCompleted();
        }
    }

    /**
     * Creates a new tutorial pop-up
     * */
    public void EnterTutorialIfNotAlreadyTaken(string name)
    {
        if(isCompleted || !isOn)
        {
            return;
        }

        // Tutorial in completed list
        bool tutorialHasBeenTaken = UserDataController.Instance.Data.CompletedTutorialIDs.Exists(t=>t == name);
        if(tutorialHasBeenTaken)
        {
            return;
        }

        // Tutorial is already active
        bool activeTutorial = activeTutorials.Exists(t=>t.name == name);
        if(activeTutorial)
        {
            return;
        }

        // The prefab must sit in a Resources folder under a file name equal to the tutorial ID.
        GameObject tutorialPrefab = (GameObject)Resources.Load(name, typeof(GameObject));
        if(tutorialPrefab == null)
        {
            Debug.LogError("No tutorial with name: "+name);
            return;
        }

        // The canvas is created once, on the first tutorial shown, and every later pop-up is
        // parented to it.
        if(tutorialRectTransform == null)
        {
            GameObject canvasInstance = Instantiate(tutorialCanvasPrefab, Vector3.zero, Quaternion.identity);
            tutorialCanvas = canvasInstance.GetComponent<Canvas>();
            tutorialRectTransform = tutorialCanvas.GetComponent<RectTransform>();
        }

        GameObject goInstance = Instantiate(tutorialPrefab, Vector3.zero, Quaternion.identity);
        Tutorial tutorial = goInstance.GetComponent<Tutorial>();
        tutorial.Initialize(name, tutorialRectTransform);
        activeTutorials.Add(tutorial);
    }

    public void FinishTutorial(string name)
    {
        Tutorial tutorial = activeTutorials.Find(t=>t.name == name);
        if(tutorial == null)
        {
            Debug.LogError("Couldn't find tutorial with name: "+name+" amongst active tutorails");
            return;
        }
        FinishTutorial(tutorial);
    }
    public void FinishTutorial(Tutorial tutorial)
    {
        // Stops a second save and a second completion event for the same tutorial ID.
        bool tutorialHasBeenFinished = UserDataController.Instance.Data.CompletedTutorialIDs.Exists(t=>t == tutorial.name);
        if(tutorialHasBeenFinished)
        {
            Debug.LogError("Tutorial with name: "+tutorial.name+" has already been finished");
            return;
        }

        UserDataController.Instance.Data.CompletedTutorialIDs.Add(tutorial.name);
        // Adding to the list does not save by itself; the last step's ID must reach the save.
        UserDataController.Instance.Save();
        // OnTerminate listeners run before Destroy, which Unity defers to the end of the frame.
        tutorial.Terminate();
        Destroy(tutorial.gameObject);
        activeTutorials.Remove(tutorial);
    }

    public bool HasTutorialBeenTaken(string name)
    {
        // Returning true here lets the "previous step taken" checks pass when the tutorial is off
        // or already finished.
        if(isCompleted || !isOn)
        {
            return true;
        }
        return UserDataController.Instance.Data.CompletedTutorialIDs.Exists(t=>t == name);
    }

    void SetCompleted()
    {
        isCompleted = true;

        // Destroying the canvas also removes every tutorial pop-up parented to it.
        if(tutorialCanvas != null)
        {
            Destroy(tutorialCanvas.gameObject);
        }
    }

    public bool IsOn{
        get{return isOn;}
    }

    public bool IsCompleted{
        get{return isCompleted;}
    }
}
