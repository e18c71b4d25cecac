/*
 * Base behaviour for a draggable tool. When selected, the tool records where it was grabbed;
 * Shaving then moves it with the held mouse and turns it toward the pointer, and OnDeselect
 * reparents it so Update glides it back to defaultPos. CheckRaycastMouse turns the pointer into a
 * world point and tracks how far it moved since the last call, which decides canDetectCollision.
 * CollideObject passes contacts on to the virtual OnCollisionDetection for subclasses, but only
 * while the tool is held and not returning.
 */
using UnityEngine;



public class Tools : MonoBehaviour
{
    public Vector3 defaultPos;
    public bool canLerp;
    private bool isSelected;
    /// <summary>
    /// yOffset raises the sampled screen point by that many pixels; zOffset places it that far
    /// beyond the near clip plane.
    /// </summary>
    public float yOffset = 20f;
    public float zOffset =.32f;
    public float lerpSpeed = 5;
    public Vector3 previousTouchPos;
    public Vector3 currentTouchPos;
    public Vector3 differ;
    public bool canEraseFromUpSide = true;
    public bool canDetectCollision = false;
    private Vector3 offset;


    /// <summary>
    /// Setting true samples the pointer once and stores the grab offset, so dragging keeps the grab
    /// point: with the pointer 0.1 right of the pivot, Shaving places the tool at pointer minus
    /// 0.1.
    /// </summary>
    public bool IsSelected
    {
        get {return isSelected;}
        set
        {
            isSelected = value;
            if (value)
            {
                TouchDetect touch = CheckRaycastMouse();
                offset = touch.pos - transform.position;
            }
        }
    }

    /// <summary>
    /// Clearing the previous touch means the first movement is measured from the origin rather than
    /// from an old drag.
    /// </summary>
    protected virtual void OnEnable()
    {
        transform.localPosition = defaultPos;
        previousTouchPos = Vector3.zero;
    }

    void Start()
    {
       
    }


    void Update()
    {
        if (canLerp)
        {
            // Moves at lerpSpeed units per second; within 0.05 it snaps to defaultPos, resets
            // rotation and stops gliding.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, defaultPos, lerpSpeed*Time.deltaTime);
            if (Vector3.Distance(transform.localPosition, defaultPos) <0.05f)
            {
                canLerp = false;
                transform.localPosition = defaultPos;
                transform.localEulerAngles = Vector3.zero;
            }
        }   
    }

    public TouchDetect CheckRaycastMouse()
    {
        // Each call moves the current point into the previous one, so differ is the movement since
        // the last call, not since the last frame.
        previousTouchPos = currentTouchPos;
        TouchDetect touch=new TouchDetect();

        touch.pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y +yOffset,Camera.main.nearClipPlane+zOffset));
        currentTouchPos = touch.pos;
        differ = currentTouchPos - previousTouchPos;
        // With canEraseFromUpSide set, contacts count only while the pointer moves down: going
        // from y 1.0 to 0.9 gives -0.1 and enables them.
        if (canEraseFromUpSide)
        {
            if (differ.y < 0)
            {
                canDetectCollision = true;
            }
            else
            {
                canDetectCollision = false;
            }
        }
        else
        {
            canDetectCollision = true;
        }
        return touch;
        
    }

  
    public void Shaving()
    {
        // Stops any return glide as soon as the tool is dragged.
        canLerp = false;
        if (Input.GetMouseButton(0))
        {
            TouchDetect touch = CheckRaycastMouse();

            transform.position = touch.pos - offset;

            // Aims the tool's forward axis at a point 20 pixels above the pointer on the near clip
            // plane.
            transform.LookAt(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y + 20f, Camera.main.nearClipPlane)));
        }

    }


    public void OnDeselect()
    {
        // defaultPos is a local position, so reparenting under the camera point sets where the
        // glide ends.
        transform.SetParent(GameManager.instance.cameraPosition.transform);

        canLerp = true;
        IsSelected = false;
        if (TutorialController.instance!=null)
        {
            // The tutorial advances at step 4 only once the done button is already enabled.
            if (TutorialController.instance.tutorialstep == 4 && GameManager.instance.doneButton.interactable)
            {
                TutorialController.instance.TaskTutorials();
            }
        }
        
    }

    public void CollideObject(Collider other)
    {
        // Skips contacts while the tool is not held or is gliding home.
        if (!IsSelected || canLerp)
        {
            return;
        }
        // Any contact that is not a divider enables the done button.
        if (other.gameObject.tag != Tags.devider)
        {
            GameManager.instance.CanClickDoneButton();
        }
        OnCollisionDetection(other);
    }

    public virtual void OnCollisionDetection(Collider other)
    {
        
    }
}
