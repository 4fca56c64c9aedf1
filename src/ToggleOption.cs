/*
 * Serializable pair of objects, toggled so exactly one shows.
 */
using UnityEngine;

[System.Serializable]
public class ToggleOption {

    public int Number;
    public GameObject First;
    public GameObject Second;

}
