/*
 * Lets a UI element be dragged to the pointer and ignores its click while a drag is under way. An
 * optional follow object tracks the same position.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TouchMove : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public UnityEvent onClick;
    public bool isDrag = false;
    public GameObject follow;
    public void OnClick()
    {
        // isDrag is set on every drag step and cleared only when the drag ends, so clicks during
        // that span are dropped.
        if(!isDrag)
        {
            onClick?.Invoke();
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        print("ing");
        isDrag = true;
        gameObject.transform.position = Input.mousePosition;
        if(follow!=null)
        {
            follow.transform.position = gameObject.transform.position;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(follow!=null)
        {
            follow.transform.position = Input.mousePosition;
        }
        isDrag=false;
    }
}
