/*
 * Holds references to a native ad's title, call-to-action text, icon image and call-to-action
 * button, with an impression flag; RectTransform and CanvasRenderer are required.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Airpush;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdTest : MonoBehaviour
{
	private bool loggedImpression = false;
	private string placement_Id;

	[Header("Text:")]
	public Text title;
	public Text callToAction;

	[Header("Images:")]
	public Image iconImage;

	[Header("Buttons:")]
	public Button callToActionButton;

	private Camera camera;
}
