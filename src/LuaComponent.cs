/*
 * Forwards the Unity lifecycle and mouse events of its GameObject to Lua functions set through the
 * SetCB methods. Most events call their function with the GameObject; Update passes Time.deltaTime
 * instead, and OnMouseOver passes the GameObject with the cursor's world position. Any function
 * left unset is skipped. Awake runs during AddComponent on an active object, before a setter can
 * be called, so the Awake hook fires only when it is set before the object becomes active.
 */
using UnityEngine;
using LuaInterface;


public class LuaComponent : MonoBehaviour {
	private LuaFunction m_cbAwake = null;
	private LuaFunction m_cbStart= null;
	private LuaFunction m_cbUpdate= null;
	private LuaFunction m_cbReset= null;
	private LuaFunction m_cbOnMouseEnter= null;
	private LuaFunction m_cbOnMouseDrag= null;
	private LuaFunction m_cbOnMouseExit= null;
	private LuaFunction m_cbOnMouseOver= null;
	private LuaFunction m_cbOnMouseDown= null;
	private LuaFunction m_cbOnMouseUp= null;
	
	public void SetCBAwake(LuaFunction fn)
	{
		m_cbAwake = fn;
	}
	
	public void SetCBStart(LuaFunction fn)
	{
		m_cbStart = fn;
	}
	
	public void SetCBUpdate(LuaFunction fn)
	{
		m_cbUpdate = fn;
	}
	
	public void SetCBReset(LuaFunction fn)
	{
		m_cbReset = fn;
	}
	
	public void SetCBOnMouseEnter(LuaFunction fn)
	{
		m_cbOnMouseEnter = fn;
	}
	
	public void SetCBOnMouseDrag(LuaFunction fn)
	{
		m_cbOnMouseDrag = fn;
	}
	
	public void SetCBOnMouseExit(LuaFunction fn)
	{
		m_cbOnMouseExit = fn;
	}
	
	public void SetCBOnMouseOver(LuaFunction fn)
	{
		m_cbOnMouseOver = fn;
	}
	
	public void SetCBOnMouseDown(LuaFunction fn)
	{
		m_cbOnMouseDown = fn;
	}
	
	public void SetCBOnMouseUp(LuaFunction fn)
	{
		m_cbOnMouseUp = fn;
	}
	
	
	private void Awake ()
	{
		ExecuteFunc(m_cbAwake);
	}
	
	private void Start ()
	{
		ExecuteFunc(m_cbStart);
	}
	
	private void Update ()
	{
		if (null != m_cbUpdate)
		{
			m_cbUpdate.Call(Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Unity calls Reset only in the editor.
	/// </summary>
	private void Reset ()
	{
		ExecuteFunc(m_cbReset);
	}
	
	private void OnMouseEnter ()
	{
		ExecuteFunc(m_cbOnMouseEnter);
	}
	
	private void OnMouseDrag ()
	{
		ExecuteFunc(m_cbOnMouseDrag);
	}
	
	private void OnMouseExit ()
	{
		ExecuteFunc(m_cbOnMouseExit);
	}
	
	private void OnMouseOver ()
	{
		if ( null == m_cbOnMouseOver)
		{
			return;
		}
		// The screen point uses depth 0, a point on the camera's own plane rather than at the
		// object's depth; Camera.main must exist while this runs.
		Vector3 m_MousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
		m_cbOnMouseOver.Call(gameObject, m_MousePosition);
	}
	
	private void OnMouseDown ()
	{
		ExecuteFunc(m_cbOnMouseDown);
	}
	
	private void OnMouseUp ()
	{
		ExecuteFunc(m_cbOnMouseUp);
	}
	
	private void ExecuteFunc(LuaFunction fn)
	{
		if (null == fn)
		{
			return;
		}
		fn.Call(gameObject);
	}

	
}
