/*
 * Places one marker per whole slider step along a UI slider, and passes slider changes on to the
 * selected scroll item. Start clones the first child of "Handlers" once per step, anchors each
 * clone at its fraction of the track and sizes it from the handle. ChangedSliderValue reads the
 * current selection from the scene's "3DScroll" object and sends it the slider value.
 */
using UnityEngine.UI;
using UnityEngine;

public class SliderMenager : MonoBehaviour {

	private Slider slider;

	[Range(0.1f,5f)]
	public float sizeOfHolder = 0.1f;

	void Start () {

		RectTransform thisTransform = (RectTransform)transform;
		float sizeX = thisTransform.sizeDelta.x;
		float sizeY = thisTransform.sizeDelta.y;

		slider = GetComponent<Slider> ();
		// This counts gaps, not markers. A maxValue of 5 gives 4 gaps, and the loop below runs y
		// from 0 to 4, giving 5 markers at anchors 0, 0.25, 0.5, 0.75 and 1.
		int numOfCircles = (int)slider.maxValue - 1;

		Transform pomocniTransform = transform.Find ("Handlers");
		Transform child = pomocniTransform.GetChild (0);

		float spaceSize = 1/(float)numOfCircles;

		for (int y = 0; y <= numOfCircles; y++) {
            GameObject go = Instantiate(child.gameObject);
			go.SetActive (true);
			RectTransform goT = (RectTransform)go.transform;
			go.name = "Holder_" + y;
			go.transform.SetParent (pomocniTransform);
			// SetParent keeps world scale by default, so the scale is reset to 1 under the new
			// parent.
			go.transform.localScale = new Vector3 (1, 1, 1);

			
			float distance;
			RectTransform handle = (RectTransform)transform.Find ("Handle Slide Area").Find ("Handle");
			if (slider.direction == Slider.Direction.BottomToTop || slider.direction == Slider.Direction.TopToBottom) {
				goT.anchorMin = new Vector2 (0,(y * spaceSize));
				goT.anchorMax = new Vector2 (1,(y * spaceSize));
				distance = handle.sizeDelta.y * sizeOfHolder;
			} else {
				goT.anchorMin = new Vector2 ((y * spaceSize), 0);
				goT.anchorMax = new Vector2 ((y * spaceSize), 1);
				distance = handle.sizeDelta.x * sizeOfHolder;
			}
            goT.anchoredPosition = new Vector2(0, 0);
            goT.sizeDelta = new Vector2 (distance, distance);
		}
	}

	public void ChangedSliderValue(){

		GameObject scrollItemSelected;
		scrollItemSelected = GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().currentSelectedScrollItem;

		foreach (Transform scrollItem in GameObject.Find ("3DScroll").transform.Find ("ScrollHolder")) {
			if(scrollItem.Find("Background").gameObject == scrollItemSelected){
				// The slider value is truncated to an int before it is passed on.
				scrollItem.GetComponent<ScrollItem>().ChangedTile((int)slider.value);
			}
		}
	}

	void Update () {
	
	}
}
