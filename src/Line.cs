/*
 * A component that only stores two public points, p0 and p1.
 */
using UnityEngine;
using System;

#region Action
public class Line : MonoBehaviour {
	
	public Vector3 p0;
	public Vector3 p1;

    

    

}
#endregion
