using UnityEngine;

/// <summary>
/// One cell of the board at localPosition (x, y); an effect on it is a child named "Cell-...".
/// </summary>
public class Cell : MonoBehaviour
{
    /// <summary>
    /// Takes the cell's effect away. When the last one goes, the arcade level is won.
    /// </summary>
    public void RemoveCellEffect()
    {
        int x = (int)transform.localPosition.x;
        int y = (int)transform.localPosition.y;
        if (CellScript.map[x, y] <= 10)
        {
            return;
        }
        CellScript.map[x, y] = 0;
        foreach (Transform child in transform)
        {
            if (child.name.StartsWith("Cell-"))
            {
                Destroy(child.gameObject);
            }
        }
        foreach (int cell in CellScript.map)
        {
            if (cell > 10)
            {
                return;
            }
        }
        GameManager.Instance.Win();
    }
}
