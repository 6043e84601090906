/*
 * Declares a button template, a list for pooling buttons, a static instance slot, an id and a cap
 * of three buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using ExtensionMethods;
using System.Collections.Generic;

public class FacebookNativeManager : MonoBehaviour {

    private string placement_Id = string.Empty;
    public GameObject refToBtn;

    List<GameObject> poolOfBtns;

    static FacebookNativeManager manager;

    int id;

    int maxBtns = 3;
}
