/*
 * Base class for panels. open and close only call the onOpen and onClose hooks that subclasses
 * override, and init is an empty virtual hook.
 */
using UnityEngine;

public class UIPanelBase : MonoBehaviour {

	public UIPanelBase(){
	}

	public virtual void init(){

	}

	public void open(){
		onOpen ();
	}
	public void close(){
		onClose ();
	}

	protected virtual void onOpen(){}
	protected virtual void onClose(){}
}
