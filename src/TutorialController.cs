/*
 * Step-by-step gameplay tutorial driven by repeated calls to TaskTutorials, each handling the
 * current value of tutorialstep and moving it on. The steps run 0, 11, 1, 2, 3, 4, 5: each sets
 * the hand animation's tutorialStep, moves and rewrites the hint text, and toggles which buttons
 * and raycasts are live. Step 4 advances only once GameManager's done button is interactable.
 * After step 5 a coroutine shows a closing message and then deactivates the whole tutorial object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour
{
    public static TutorialController instance;

    /// <summary>
    /// Not a plain counter: 11 is an extra step between 0 and 1, and 6 means finished, at which
    /// point TaskTutorials matches no branch and does nothing.
    /// </summary>
    public int tutorialstep;
    public GameObject handImage;
    public List<GameObject> gamePalyButtons;
    public List<Button> buttons;
    public Animator handAnimator;
    public GameObject leftPanel;
    public GameObject taskpanel;
    public Text tutorialText;
    public Button rightButton;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
        tutorialstep = 0;
        // Stays locked for the whole tutorial; only EndTutorial makes it interactable.
        rightButton.interactable = false;
        TaskTutorials();
    }

    public void TaskTutorials()
    {
        if (tutorialstep == 0)
        {
            // Reparenting the first gameplay button under this object and making it first sibling
            // draws it before, and so behind, the tutorial's other children.
            gamePalyButtons[0].transform.SetParent(this.transform);
            gamePalyButtons[0].transform.SetAsFirstSibling();
            gamePalyButtons[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(-6.37866f, -27);
            handImage.SetActive(true);
            handAnimator.SetInteger("tutorialStep", 0);
            tutorialstep = 11;
            // Anchoring the text at the parent's left-middle makes the 841 x offset measure from
            // the left edge.
            tutorialText.GetComponent<RectTransform>().anchorMax = new Vector2(0 ,0.5f);
            tutorialText.GetComponent<RectTransform>().anchorMin = new Vector2(0 ,0.5f);
            tutorialText.GetComponent<RectTransform>().anchoredPosition = new Vector2(841f, 0);
            tutorialText.text = "Tap To Check Your Task";
        }
        else if (tutorialstep == 11)
        {
            handImage.SetActive(true);
            handAnimator.SetInteger("tutorialStep", 11);
            tutorialstep = 1;
            tutorialText.text = "Ok ! Got It";
        }
        else if (tutorialstep == 1)
        {
            // this is for change of button parent for controll  over rendering 
            gamePalyButtons[0].transform.SetParent(leftPanel.transform);
            // The button returns to the left panel at its panel position, and the text anchor is
            // re-centred so later offsets are measured from the middle.
            gamePalyButtons[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(-966, 27);
            tutorialstep++;
            //   this  is  for  tutorial  text  pos
            tutorialText.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            tutorialText.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            tutorialText.GetComponent<RectTransform>().anchoredPosition = new Vector2(3f, 185);
            tutorialText.text = "Swipe To Rotate The Face";
            
            // tutorial animation play  for most of panels 
            handAnimator.SetInteger("tutorialStep", 1);
            // Switching off this object's image raycast lets swipes pass through to rotate the
            // face, while every listed button is made non-interactable.
            GetComponent<Image>().raycastTarget =  false;
            // buttons are not clicekeble 

            foreach (Button b in buttons)
            {
                b.interactable = false;
            }
        }
        else if (tutorialstep == 2)
        {
            tutorialText.GetComponent<RectTransform>().anchoredPosition = new Vector2(3f, -268);
            tutorialText.text = "Take Your Tool";
            // The overlay image catches raycasts again while the tool button at index 1 is shown.
            GetComponent<Image>().raycastTarget = true;
            handAnimator.SetInteger("tutorialStep", 2);

            gamePalyButtons[1].SetActive(true);
            tutorialstep++;
        }
        else if (tutorialstep == 3)
        {
            tutorialText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-374, -180);
            tutorialText.text = "Drag The Razor To Shave";
            // this is turn of button  perticular 
            gamePalyButtons[1].SetActive(false);
            // The tool button is hidden and raycasts pass through again so the razor can be
            // dragged.
            GetComponent<Image>().raycastTarget = false;
            handAnimator.SetInteger("tutorialStep", 3);
            tutorialstep++;
        }
        else if (tutorialstep == 4)
        {
            tutorialText.GetComponent<RectTransform>().anchoredPosition = new Vector2(110, -356);
            tutorialText.text = "Double Tap On The Razor To Flip";
            // If the done button is not yet interactable the step stays at 4, so the next call
            // runs this branch again; the listed buttons are disabled either way.
            if(GameManager.instance.doneButton.interactable)
            {
                handAnimator.SetInteger("tutorialStep", 4);
                tutorialstep++;
            }
            foreach (Button b in buttons)
            {
                b.interactable = false;
            }
        }
        else if (tutorialstep == 5)
        {
            // Clearing the text, hiding the overlay image and enabling the buttons hands control
            // back to the player until EndTutorial runs.
            tutorialText.text = string.Empty;
            gameObject.GetComponent<Image>().enabled = false;
            //  this is for resume animation start 
            handAnimator.SetInteger("tutorialStep", 5);
            foreach (Button b in buttons)
            {
                b.interactable = true;
            }
            tutorialstep++;
            // Started by name, so the string must match the coroutine's method name.
            StartCoroutine("EndTutorial");
        }
    }

    IEnumerator EndTutorial()
    {
        // After 6 seconds of free play the buttons are locked again for the closing message; 7
        // seconds later they and the right button are released and the object switches itself off,
        // 13 seconds after step 5.
        yield return new WaitForSeconds(6f);
        foreach (Button b in buttons)
        {
            b.interactable = false;
        }
        handAnimator.SetInteger("tutorialStep", 6);

        handImage.SetActive(true);
        foreach (Button b in buttons)
        {
            b.interactable = false;
        }
        tutorialText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,1);
        tutorialText.text = "Finish Your Task Before Time's Up";
        gameObject.GetComponent<Image>().enabled = true;
        gameObject.GetComponent<Image>().raycastTarget = true;
        // this  is  all tutorial  are  done 
        yield return new WaitForSeconds(7f);
        foreach (Button b in buttons)
        {
            b.interactable = true;
        }
        rightButton.interactable = true;
        //  here Setactive false bec this  is a tutoris script which all control do by it  
        gameObject.SetActive(false);
    }
}
