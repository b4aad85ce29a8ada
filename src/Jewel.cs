using UnityEngine;

public class Jewel : MonoBehaviour
{
    public int type;
    public int PowerUp;
    public bool isMove;
    public bool isDestroy;
    public int X;
    public int Y;
    public Vector2 PosMap;

    public void Destroying() { }
    public void DoPowerUp(int power) { }
    public void JewelProcessing() { }
    public void PlayMoveAnimation(Vector2 pos) { }
}
