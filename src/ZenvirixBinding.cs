/*
 * Declares a MonoBehaviour that holds no fields or methods.
 */
using UnityEngine;

public class ZenvirixBinding : MonoBehaviour {
}
