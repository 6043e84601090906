/*
 * Holds references to a native ad's title, call-to-action text, cover image, button and an
 * Animator, with an impression flag; RectTransform and CanvasRenderer are required.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Airpush;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdTestCanvas : MonoBehaviour
{
	string placement_Id;
	private bool loggedImpression = false;
	public Animator animator;

	[Header("Text:")]
	public Text title;
	public Text callToAction;

	[Header("Images:")]
	public Image coverImage;

	[Header("Buttons:")]
	public Button callToActionButton;

	private Camera camera;
}
