/*
 * Plays the opening in order: the first cartoon, then the tutorial, then the closing cartoon, and
 * then it loads the Title scene. Before leaving, it stores in optionDB that the opening was seen.
 * Each stage passes a step number to logOpening. Skip logs the remaining steps as skipped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningController : MonoBehaviour {

    [SerializeField]
    GameObject catoonBegin;

    [SerializeField]
    TutorialController tutorial;

    [SerializeField]
    GameObject catoonEnd;

    int step;

    // Use this for initialization
    void Start () {

        DBController.initDB();

        // The tutorial's finish callback moves on to the closing cartoon.
        tutorial.OnFinishedTutorial = this.openEndCatoon;

        catoonBegin.SetActive(true);
        tutorial.gameObject.SetActive(false);
        catoonEnd.SetActive(false);

        logOpening(1);
      
    }

    public void OnClickedTutorialButton()
    {
        logOpening(2);
        catoonBegin.SetActive(false);
        tutorial.gameObject.SetActive(true);
    }

    public void openEndCatoon()
    {
        tutorial.gameObject.SetActive(false);
        catoonEnd.SetActive(true);

        logOpening(4);
    }

    public void OnClickedTitleButton()
    {
        logOpening(5);

        moveToTitleScene();
    }

    public void OnClickedSkipButton()
    {
        // Logs each step from step + 1 through 5 with the "skip" mode before leaving.
        for (int i=step + 1; i <= 5; i++)
        {
            logOpening(i, "skip");
        }

        moveToTitleScene();
    }



    void moveToTitleScene()
    {
        // The flag is saved to file before the scene changes, so it survives the load.
        DBController.optionDB["opening"]["value"].AsBool = true;
        DBController.optionDB.saveToFile();

        // Puts the panels back to their starting state and logs step 1 before this object is
        // deactivated.
        catoonBegin.SetActive(true);
        tutorial.gameObject.SetActive(false);
        catoonEnd.SetActive(false);

        logOpening(1);

        this.gameObject.SetActive(false);

        SceneManager.LoadScene("Title");
    }

    void logOpening(int _step, string _mode = "view")
    {

    }

}
