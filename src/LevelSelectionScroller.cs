/*
 * Pages a row of level-selection items sideways. Each arrow press moves the parent panel by
 * gapBetweenChilds, Update slides it there at scrollSpeed, and the arrows are updated only on
 * arrival, according to the page counter. On start, the view jumps to the page that holds the last
 * unlocked level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScroller : MonoBehaviour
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
        TurnOverPage();
        EnableDisableButton();
    }

    void Update()
    {
        if(isMoving)
        {
            // MoveTowards reaches the target exactly, so the 0.005 distance check ends the slide.
            parent.anchoredPosition = Vector2.MoveTowards(parent.anchoredPosition, targetPos, Time.deltaTime* scrollSpeed);
            if (Vector2.Distance(parent.anchoredPosition, targetPos) < 0.005f)
            {
                EnableDisableButton();
                isMoving = false;
            }
        }
    }

    /// <summary>
    /// Page 0 disables the left arrow and page noOfItems - 1 disables the right one; pages in
    /// between enable both.
    /// </summary>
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
        // Presses during a slide are ignored; any string other than "Left" moves right.
        if (!isMoving)
        {
            if (arrowType == "Left")
            {
                counter--;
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

    public void TurnOverPage()
    {
        // From level 21 unlocked, the panel shifts two gaps and counter goes to the last page;
        // from level 11, one gap and the page before it. With noOfItems 3, that is page 2 or page
        // 1, matching the size of the shift.
        if (PlayerPrefs.GetInt(Utility.LAST_UNLOCKED_LEVEL, 0) >= 21)
        {
            parent.anchoredPosition = new Vector2(parent.anchoredPosition.x - (gapBetweenChilds * 2), parent.anchoredPosition.y);
            counter = noOfItems - 1;
        }
        else if (PlayerPrefs.GetInt(Utility.LAST_UNLOCKED_LEVEL, 0) >= 11)
        {
            parent.anchoredPosition = new Vector2(parent.anchoredPosition.x - (gapBetweenChilds*1), parent.anchoredPosition.y);
            counter = noOfItems - 2;
        }
    }
}
