/*
 * Plain data holders for skin weights: a vertex index, local position and weight, grouped per
 * transform in an untyped list.
 */
using UnityEngine;
using System.Collections;

class CVertexWeight
{
	public int index;
	public Vector3 localPosition;
	public float weight;

	public CVertexWeight(int i, Vector3 p, float w)
	{
		index = i;
		localPosition = p;
		weight = w;
	}
}

class CWeightList
{
	public Transform transform;
	public ArrayList weights;

	public CWeightList()
	{
		weights = new ArrayList();
	}
}
