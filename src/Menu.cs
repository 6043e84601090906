/*
 * Wraps a UI panel whose open state lives in its Animator's "IsOpen" bool, and can hide or destroy
 * the panel.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	private Animator _animtor;
	private CanvasGroup _cancvasGroup;

	public bool IsOpen
	{
		get{return _animtor.GetBool("IsOpen");}
		set{ _animtor.SetBool("IsOpen", value); }
	}

	public void Awake()
	{
		_animtor = gameObject.GetComponent<Animator>();
		_cancvasGroup = gameObject.GetComponent<CanvasGroup>();
		RectTransform rectTrans = gameObject.GetComponent<RectTransform>();
		// Offset (0,0)
		Vector2 off = new Vector2 (0, 0);
		// Zero offsets make the panel stretch exactly to its anchors.
		rectTrans.offsetMax = rectTrans.offsetMin = off;

	}

	public void ResetObject()
	{
		gameObject.SetActive(false);
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

	void Update()
	{
	
	}
}
