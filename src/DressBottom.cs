/*
 * A bottom part of the dress that adds nothing to its DressParts base.
 */
using UnityEngine;

public class DressBottom : DressParts
{
    public DressBottom(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
    {
    }

    public DressBottom() : base()
    {
    }
}
