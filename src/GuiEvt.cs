/*
 * Forwards Unity EventSystem pointer, drag, scroll and selection callbacks to plain C# events,
 * each raised with this component's GameObject and the event data. Subscribers attach with +=, and
 * a callback with no subscribers does nothing. None of the overrides call the base EventTrigger
 * method, so entries in its inspector triggers list do not run for these events.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// 界面上的事件分发器
/// 这一块只能做计划模内的事情
/// 
/// 目前只是一个魔改的Trigger,然暂未发现使用缺陷，故留作备用，核心事件监测机制替换为unityevent
/// </summary>
public class GuiEvt : EventTrigger
{
    public event Action<GameObject, PointerEventData> dragStart;
    public event Action<GameObject, PointerEventData> drag;
    public event Action<GameObject, PointerEventData> drop;
    public event Action<GameObject, PointerEventData> dragEnd;
    public event Action<GameObject, PointerEventData> click;
    public event Action<GameObject, PointerEventData> clickDown;
    public event Action<GameObject, PointerEventData> enter;
    public event Action<GameObject, PointerEventData> exit;
    public event Action<GameObject, PointerEventData> clickUp;
    public event Action<GameObject, PointerEventData> scroll;
    public event Action<GameObject, BaseEventData> select;
    public event Action<GameObject, BaseEventData> updateSelected;
    /// <summary>
    /// 清空点击侦听的事件(防止重复创建侦听器)
    /// </summary>
    public void Clear()
    {
        // Only click is reset; every other event keeps its subscribers, so repeated setup that
        // adds drag or enter handlers still stacks them.
        click = null;
    }
    public bool IsEmpty()
    {
        // Reports only whether click has subscribers and ignores all other events.
        return click == null;
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (dragStart != null)
        {
            // Drag events arrive only after the pointer went down on this object or a child and
            // moved past the EventSystem drag threshold.
            dragStart(gameObject, eventData);
        }
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (drag != null)
        {
            drag(gameObject, eventData);
        }
    }
    public override void OnDrop(PointerEventData eventData)
    {
        if (drop != null)
        {
            drop(gameObject, eventData);
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (dragEnd != null)
        {
            dragEnd(gameObject, eventData);
        }
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (click != null)
        {
            // Unity sends click after down and up on the same object, so a tap fires clickDown,
            // then clickUp, then click.
            click(gameObject, eventData);
        }
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (clickDown != null)
        {
            clickDown(gameObject, eventData);
        }
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (enter != null)
        {
            enter(gameObject, eventData);
        }
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (exit != null)
        {
            exit(gameObject, eventData);
        }
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        if (clickUp != null)
        {
            clickUp(gameObject, eventData);
        }
    }
    public override void OnScroll(PointerEventData eventData)
    {
        if (scroll != null)
        {
            scroll(gameObject, eventData);
        }
    }
    public override void OnSelect(BaseEventData eventData)
    {
        if (select != null)
        {
            select(gameObject, eventData);
        }
    }
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (updateSelected != null)
        {
            // The EventSystem sends this every frame while this object is the selected one.
            updateSelected(gameObject, eventData);
        }
    }
}
