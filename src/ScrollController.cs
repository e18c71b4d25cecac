/*
 * Pages a row of UI items sideways by gapBetweenChilds per arrow press. The parent panel slides in
 * Update, and arrow interactability is updated only when the slide ends. counter tracks the page;
 * it starts at 0, with the left arrow disabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScrollController : MonoBehaviour
{
    public RectTransform parent;
    public int noOfItems;
    public float scrollSpeed;
    public float gapBetweenChilds=60;
    public Button LeftArrow, rightArrow;
    bool isMoving;
    int counter;
    Vector2 targetPos;
    void Start()
    {
        counter = 0;
        EnableDisableButton();
    }

    void Update()
    {
        if(isMoving)
        {
            parent.anchoredPosition = Vector2.MoveTowards(parent.anchoredPosition, targetPos, Time.deltaTime* scrollSpeed);
            // MoveTowards lands exactly on the target, so this check ends the slide.
            if (Vector2.Distance(parent.anchoredPosition, targetPos) < 0.005f)
            {
                EnableDisableButton();
                isMoving = false;
            }
        }
    }

    private void EnableDisableButton()
    {
        if (counter == 0)
        {
            LeftArrow.interactable = false;
            rightArrow.interactable = true;
        }
        else if (counter == (noOfItems - 1))
        {
            LeftArrow.interactable = true;
            rightArrow.interactable = false;
        }
        else
        {
            LeftArrow.interactable = true;
            rightArrow.interactable = true;
        }
    }

    public void ArrowButtonClicked(string arrowType)
    {
        SoundController.instance.ButtonClickAudio();
        // Presses mid-slide are ignored; any value other than "Left" scrolls right by moving the
        // panel left.
        if (!isMoving)
        {
            if (arrowType == "Left")
            {
                counter--;
                // The target is taken from the current position, so steps add up exactly only
                // because presses wait for each slide to finish.
                targetPos = new Vector2(parent.anchoredPosition.x + gapBetweenChilds, parent.anchoredPosition.y);
            }
            else
            {
                counter++;
                targetPos = new Vector2(parent.anchoredPosition.x - gapBetweenChilds, parent.anchoredPosition.y);
            }
            isMoving = true;
        }
    }
}
