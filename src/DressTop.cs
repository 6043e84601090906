/*
 * The top part of the dress, which also holds the sleeve choices for each side. Each side has two
 * lists, plain and WithNative, and a dictionary keyed by string. It adds no behaviour to
 * DressParts.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressTop : DressParts
{
    public List<Sleeve> listLeftSleeves = new List<Sleeve>();
    public List<Sleeve> listRightSleeves = new List<Sleeve>();
    public List<Sleeve> listLeftSleevesWithNative = new List<Sleeve>();
    public List<Sleeve> listRightSleevesWithNative = new List<Sleeve>();
    public Dictionary<string, Sleeve> dicLeftSleeves = new Dictionary<string, Sleeve>();
    public Dictionary<string, Sleeve> dicRightSleeves = new Dictionary<string, Sleeve>();

    public DressTop(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
    {
    }

    public DressTop() : base()
    {
    }
}
