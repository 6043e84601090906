/*
 * Rhinestone accessory: the full constructor sets isRhinestone to true on the base Accessories.
 */
using UnityEngine;



public class Rhinestone : Accessories {
    
    public Rhinestone(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
    {
        this.isRhinestone = true;
    }

    public Rhinestone() : base()
    {}
}
