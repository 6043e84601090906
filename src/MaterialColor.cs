/*
 * A colour choice with an id and lock state; a Pattern refers to up to three of these.
 */
using UnityEngine;

public class MaterialColor
{
    public string name;
    public int id;
    public Color color;
    public bool unlocked;

    public MaterialColor()
    {
    }

    public MaterialColor(int id, Color color)
    {
        this.id = id;
        this.color = color;
    }
}
