/*
 * One serializable shop entry holding a name, ids, price, amount given, icon and button, edited in
 * the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class VirtualItem {

    public  string Name;
    public int ItemID;
    public string ItemKey;
    public int Price;
    public int AmountToGive;
    public Sprite Icon;
    public Button ItemButton;

}
