// Stand-in for Unity's Blur image effect on the 3D camera: a renderer effect, nothing to draw here; the game only switches it on and off.
using UnityEngine;

public class Blur : MonoBehaviour
{
}
