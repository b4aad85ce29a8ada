using UnityEngine;

public class Supporter
{
    public void SetVirtualJewel() { }
    public GameObject[] MoveSupportGameObject() { return new GameObject[2]; }
}
