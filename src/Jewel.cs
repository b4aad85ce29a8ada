using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One jewel of the board. It moves to (X, Y), clears the lines it makes through its cell PosMap,
/// and fires its power when destroyed.
/// </summary>
public class Jewel : MonoBehaviour
{
    public int type;
    public int PowerUp;
    public bool isMove;
    public bool isDestroy;
    public int X;
    public int Y;
    public Vector2 PosMap;

    const float speed = 10f;
    const int point = 100;
    const int stateDestroy = 2;

    private BoxCollider2D box;

    void Awake()
    {
        box = GetComponent<BoxCollider2D>();
    }

    void Update()
    {
        Vector3 pos = transform.localPosition;
        Vector3 to = new Vector3(X, Y, pos.z);
        float dist = Vector3.Distance(pos, to);
        float step = speed * Time.deltaTime;
        transform.localPosition = dist <= step ? to : pos + (to - pos) * (step / dist);
        isMove = transform.localPosition != to;
        // A moving or dying jewel cannot be tapped.
        box.enabled = !isMove && !isDestroy;
    }

    /// <summary>
    /// Clears the lines of three or more of this jewel's type through its cell. Four in a line
    /// leave a row or column blast on this jewel, five a rainbow, a row and a column (L or T) a
    /// bomb.
    /// </summary>
    public void JewelProcessing()
    {
        if (isDestroy || PowerUp == 9)
        {
            return;
        }
        int x = (int)PosMap.x;
        int y = (int)PosMap.y;
        List<Vector2> row = JewelController.Line(type, x, y, 1, 0, 6);
        List<Vector2> column = JewelController.Line(type, x, y, 0, 1, 8);
        bool inRow = row.Count >= 3;
        bool inColumn = column.Count >= 3;
        if (!inRow && !inColumn)
        {
            return;
        }
        int power = 0;
        if (row.Count >= 5 || column.Count >= 5)
        {
            power = 9;
        }
        else if (inRow && inColumn)
        {
            power = 1;
        }
        else if (row.Count == 4)
        {
            power = 2;
        }
        else if (column.Count == 4)
        {
            power = 3;
        }

        List<Vector2> line = new List<Vector2>();
        if (inRow)
        {
            line.AddRange(row);
        }
        if (inColumn)
        {
            line.AddRange(column);
        }
        foreach (Vector2 p in line)
        {
            GameObject other = JewelSpawn.JewelList[(int)p.x, (int)p.y];
            if (other != null && other != gameObject)
            {
                other.GetComponent<Jewel>().Destroying();
            }
        }
        // A power fired by the line may have taken this jewel already.
        if (isDestroy)
        {
            return;
        }
        if (power > 0 && PowerUp == 0 && CellScript.map[x, y] <= 10)
        {
            DoPowerUp(power);
        }
        else
        {
            Destroying();
        }
    }

    /// <summary>
    /// Frees the jewel's cell, scores and fires its bomb or blast. On a cell with an effect the
    /// jewel stays and the cell loses its effect instead. A rainbow fires nothing here: whoever
    /// destroys it clears the type (WaitToBack, the win, UtilityEditor.Hit).
    /// </summary>
    public void Destroying()
    {
        if (isDestroy)
        {
            return;
        }
        int x = (int)PosMap.x;
        int y = (int)PosMap.y;
        if (CellScript.map[x, y] > 10)
        {
            CellScript.Cells[x, y].GetComponent<Cell>().RemoveCellEffect();
            return;
        }
        isDestroy = true;
        if (JewelSpawn.JewelList[x, y] == gameObject)
        {
            JewelSpawn.JewelList[x, y] = null;
        }

        GameState.score += point;
        GameManager.Instance.UpdateScore();
        GameManager.Combo++;
        GameManager.isResetCombo = false;
        GameManager.Instance.ShowCombo();
        if (GameState.Mode == (int)PlayMode.CLASSIC)
        {
            GameManager.Instance.scoreinc(point);
        }
        else if (PowerUp > 0)
        {
            GameManager.Instance.timeinc(1);
        }

        if (PowerUp > 0)
        {
            Sound.Instance.boom();
        }
        if (PowerUp == 1)
        {
            Effect.Instance.SpawnEffect(transform.position, EFFECT_TYPE.NO_1, type);
            UtilityEditor.Blast(x - 1, y - 1, x + 1, y + 1);
        }
        else if (PowerUp == 2)
        {
            Effect.Instance.SpawnEffect(transform.position, EFFECT_TYPE.NO_NGANG, type);
            UtilityEditor.Blast(0, y, 6, y);
        }
        else if (PowerUp == 3)
        {
            Effect.Instance.SpawnEffect(transform.position, EFFECT_TYPE.NO_DOC, type);
            UtilityEditor.Blast(x, 0, x, 8);
        }
        StartCoroutine(Dying());
    }

    IEnumerator Dying()
    {
        // One frame on, so that Render has started even for a jewel made this frame.
        yield return null;
        transform.Find("Render").GetComponent<Render>().defautanimationstate(stateDestroy);
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Gives the jewel a power: 1 bomb, 2 row blast, 3 column blast, 9 rainbow (its type too).
    /// </summary>
    public void DoPowerUp(int power)
    {
        PowerUp = power;
        if (power == 9)
        {
            type = 9;
        }
    }

    /// <summary>
    /// Moves to the given cell and back to its own: a swap that makes no line.
    /// </summary>
    public void PlayMoveAnimation(Vector2 pos)
    {
        StartCoroutine(MoveAndBack(pos));
    }

    IEnumerator MoveAndBack(Vector2 pos)
    {
        X = (int)pos.x;
        Y = (int)pos.y;
        yield return new WaitForSeconds(0.15f);
        X = (int)PosMap.x;
        Y = (int)PosMap.y;
    }
}
