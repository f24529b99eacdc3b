/*
 * A Slider that forwards drag events to its own UnityEvents while interactable, and reports a
 * value change only when a drag ends, after rounding the value to a whole number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace WelbeVel.UI {
    public partial class UISlider : Slider, IBeginDragHandler, IEndDragHandler {

    	public UnityEngine.Events.UnityEvent<PointerEventData> onBeginDrag;
    	public UnityEngine.Events.UnityEvent<PointerEventData> onDrag;
    	public UnityEngine.Events.UnityEvent<PointerEventData> onEndDrag;
    
    
    	public virtual void OnBeginDrag(PointerEventData eventData) {
    		if (onBeginDrag != null && interactable) onBeginDrag.Invoke(eventData);
    	}
    
    	public override void OnDrag(PointerEventData eventData) {
    		base.OnDrag(eventData);
    		if (onDrag != null && interactable) onDrag.Invoke(eventData);
    	}
    
    	public virtual void OnEndDrag(PointerEventData eventData) {
    		if (onEndDrag != null && interactable) onEndDrag.Invoke(eventData);
    		// Set never fires callbacks, so listeners hear the change here; for example, a drag
    		// released at 2.6 reports 3.
    		value = Mathf.RoundToInt(value);
    		if (onValueChanged != null) onValueChanged.Invoke(value);
    	}
    
    
    	protected override void Set(float input, bool sendCallback)
    	{
    		base.Set(input, false);
    
    	}
    }
}
