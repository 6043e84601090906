/*
 * Ribbon accessory with a hasThreeColors flag; the full constructor sets isRhinestone to false on
 * the base Accessories.
 */
using UnityEngine;

public class Ribbon  : Accessories {

    public bool hasThreeColors;
    public Ribbon(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
    {
        isRhinestone = false;
    }

    public Ribbon():base()
    {}
}
