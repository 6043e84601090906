/*
 * Turns a UI Button non-interactable when a press turns into scrolling of the 3D scroll list, and
 * turns it back on after release. Pointer down starts a coroutine by name that waits 0.2 seconds
 * and then reads the ScrollMenager flags. Pointer up stops that coroutine by name, so a quick tap
 * never disables the button, and it sets the button interactable again at the end of the frame.
 */
using UnityEngine;
using ExtensionMethods;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DisableInteracion : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    private Button btn;

    void Awake()
    {
        btn = GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("OnPointerDown");
        // Started by its string name so that StopCoroutine with the same name in
        // EnableInteractionOnBtn can cancel it.
        StartCoroutine("DisableInteractionOnBtn");
    }

    private IEnumerator DisableInteractionOnBtn()
    {
        // If the pointer is released within this delay, the coroutine is stopped here and the
        // button is never disabled.
        yield return new WaitForSeconds(0.2f);

        bool isScrollingMode = GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().isScrollMode;
        bool scrolling = GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().scrolling;

        Debug.Log("scrolling " + scrolling);
        Debug.Log("isScrollingMode " + isScrollingMode);
        if (isScrollingMode || scrolling)
        {
            btn.interactable = false;
        }

        Debug.Log("DisableInteractionOnBtn");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        StartCoroutine(EnableInteractionOnBtn());
    }

    private IEnumerator EnableInteractionOnBtn()
    {
        StopCoroutine("DisableInteractionOnBtn");
        // Re-enables only after the current frame ends, so the button stays non-interactable for
        // the rest of the frame in which the pointer was released.
        yield return new WaitForEndOfFrame();
        btn.interactable = true;

        Debug.Log("EnableInteractionOnBtn");
    }
}
