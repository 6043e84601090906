/*
 * A belt is a dress part that adds no state or behaviour to DressParts.
 */
using UnityEngine;

public class Belt : DressParts
{
    public Belt(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
    {
    }

    public Belt() : base()
    {
    }
}
