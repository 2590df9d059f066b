/*
 * Lets a hero icon be dragged onto grid slots of the pre-battle screen and keeps PreBattlePane's
 * placement in step. currentDot remembers the cell the icon now sits in. A drop on an object
 * tagged "dot" clears that cell for this hero and fills the new one. A drop anywhere else clears
 * the cell and sends the icon back to its parent's origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PreBattle_Icon : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public HeroData data;
    Vector3 originPos;
    public DotData currentDot;
    public void Init(HeroData d)
    {
        data = d;
        originPos = gameObject.transform.position;
    }
    //开始拖拽
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Raycasts ignore the icon while it is dragged, so the drop test finds the slot under the
        // pointer rather than the icon. The setting is restored when the drag ends.
        gameObject.GetComponent<RawImage>().raycastTarget = false;
        transform.position = Input.mousePosition;
    }
    //拖拽中
    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
    }
    //拖拽结束
    public void OnEndDrag(PointerEventData eventData)
    {

        if (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.tag == "dot")
        {
            //移出原位置
            if (currentDot != null)
            {
                // The previous slot is cleared before the new one is filled, so a drop on the same
                // slot keeps the hero.
                PreBattlePane.Instance.SetOut(currentDot.X, currentDot.Y, data);
                currentDot = null;
            }
            // Any object tagged dot must carry PreBattle_dot, which forwards its own x and y.
            // currentDot keeps only the cell; SetOut matches the hero by reference.
            eventData.pointerCurrentRaycast.gameObject.GetComponent<PreBattle_dot>().SetIn(data);
            //移到目标位置
            currentDot = new DotData()
            {
                X = eventData.pointerCurrentRaycast.gameObject.GetComponent<PreBattle_dot>().x,
                Y = eventData.pointerCurrentRaycast.gameObject.GetComponent<PreBattle_dot>().y
            };
            transform.position = eventData.pointerCurrentRaycast.gameObject.transform.position;
        }
        else
        {
            if (currentDot != null)
            {
                PreBattlePane.Instance.SetOut(currentDot.X, currentDot.Y, data);
                currentDot = null;
            }
            transform.localPosition = new Vector3(0, 0);
        }

        gameObject.GetComponent<RawImage>().raycastTarget = true;
    }
}
