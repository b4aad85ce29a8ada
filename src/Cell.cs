using UnityEngine;

public class Cell : MonoBehaviour
{
    public void RemoveCellEffect() { }
}
