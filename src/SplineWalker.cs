/*
 * Draws the BezierCurve on this object into its LineRenderer one vertex per frame, and erases it
 * one vertex per frame. Show, Hide and ShowHide only set the show or hide flag and restart the
 * counter; Update then advances the animation. The finished flag records which way the last
 * animation completed, so Show acts only after a hide and Hide only after a show.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour {
    private BezierCurve curve;
    private float progress;
    private int idOfCurrent;
    private LineRenderer lineRenderer;
    /// <summary>
    /// Number of line vertices, and also the number of frames each animation takes.
    /// </summary>
    private int maxDots = 15;

    public bool finished;
    public bool show;
    public bool hide;

    Material materialForArrows;
    float offset;

    public void Awake()
    {
        lineRenderer = transform.GetComponent<LineRenderer>();
        materialForArrows = lineRenderer.sharedMaterial;
        lineRenderer.SetVertexCount(maxDots);
        curve = transform.GetComponent<BezierCurve>();
        ResetPoints();
    }

    public void ResetPoints()
    {
        idOfCurrent = 0;
        for (int i = 0; i < maxDots; i++)
        {
            lineRenderer.SetPosition(i, Vector3.zero);
        }
    }

    void Update()
    {
        if (show)
        {
            ShowCurve();
        }
        if (hide)
        {
            HideCurve();
        }
    }

    public void ShowHide()
    {
        if (finished == false)
        {
            lineRenderer.SetVertexCount(maxDots);
            show = true;
        }
        else
        {
            hide = true;
        }
        idOfCurrent = 0;
    }

    public void Show()
    {
        if (finished == false)
        {
            lineRenderer.SetVertexCount(maxDots);
            show = true;
            idOfCurrent = 0;
        }
    }

    public void Hide()
    {
        if (finished == true)
        {
            hide = true;
            idOfCurrent = 0;
        }
    }

    private void ShowCurve()
    {
        if (idOfCurrent < maxDots)
        {
            // Samples evenly from 0 to 1: with 15 dots, vertex 7 takes the curve point at 7/14 =
            // 0.5.
            progress = (float)idOfCurrent / (maxDots - 1);
            Vector3 position = curve.GetPoint(progress);
            lineRenderer.SetPosition(idOfCurrent, position);
            // Vertices not yet reached are placed on the newest point, so the line grows along the
            // curve instead of reaching back to the origin.
            for (int i = idOfCurrent; i < maxDots; i++)
            {
                lineRenderer.SetPosition(i, position);
            }
            idOfCurrent++;
        }
        else
        {
            finished = true;
            show = false;
        }
    }

    private void HideCurve()
    {
        if (idOfCurrent < maxDots)
        {
            // Shrinks the vertex count from 15 down to 1. The count stays at 1 until Show or
            // ShowHide sets it back to maxDots.
            int num = maxDots - idOfCurrent;
            lineRenderer.SetVertexCount(num);
            idOfCurrent++;
        }
        else
        {
            finished = false;
            hide = false;
        }
    }
}
