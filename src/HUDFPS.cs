/*
 * Shows the frame rate, averaged over updateInterval seconds, in the Text of an object named
 * "FPS", colored by threshold. It does nothing when that object is absent at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private float accum = 0f;
    private int frames = 0;
    private float timeleft;
    private Text fpsText;

    void Start()
    {
        if (GameObject.Find("FPS") != null)
        {
            fpsText = GameObject.Find("FPS").GetComponent<Text>();
        }

        // The first reading appears one interval after start.
        timeleft = updateInterval;
    }

    void Update()
    {
        if (fpsText != null)
        {
            timeleft -= Time.deltaTime;
            // Each frame adds its instantaneous rate scaled by timeScale, and fps is the mean; 30
            // frames of 1/60 second at timeScale 1 give 1800 / 30 = 60.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            if (timeleft <= 0.0)
            {
                float fps = accum / frames;
                string format = System.String.Format("{0:F2} ", fps);
                fpsText.text = format;

                // Below 15 is red, 15 up to under 25 is yellow, and 25 or more is green.
                if (fps < 15)
                {
                    fpsText.color = Color.red;
                }
                else if (fps < 25)
                {
                    fpsText.color = Color.yellow;
                }
                else
                {
                    fpsText.color = Color.green;
                }

                // Starts a fresh averaging window.
                timeleft = updateInterval;
                accum = 0.0f;
                frames = 0;
            }
        }
    }

}
