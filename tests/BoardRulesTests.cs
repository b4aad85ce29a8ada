/*
 * Tests set the classic board with Plain and Set, then swap by taps and check line finding, the
 * power-ups made by four, five and L shapes, the blasts of special pairs, falling and refilling,
 * the hint and the win screen. Coordinates are x from 0 to 6 and y from 0 to 8. Plain gives type
 * (x + 2y) % 6, so a single Set can create or complete a line at a known place.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the board, on the classic board (no cell effects) unless said otherwise.
/// </summary>
public class BoardRulesTests : BoardTest
{
    [Fact]
    public void LinesAreFoundThroughACellAndASwapNeedsOne()
    {
        Classic();
        Plain();
        Set(1, 0, 0);
        Set(3, 0, 0);
        // Row 0 reads 0 0 2 0 after the Sets; the row check through (2, 0) for type 0 lists that
        // cell, then the run to its left nearest first, then the one to its right. In column 2,
        // (2, 2) is (2 + 4) % 6 = 0 but (2, 0) is 2, so only (2, 2) joins (2, 1).
        Assert.Equal(new[] { new Vector2(2, 0), new Vector2(1, 0), new Vector2(0, 0), new Vector2(3, 0) }, JewelController.RowChecker(0, 0, 2));
        Assert.Equal(new[] { new Vector2(2, 1), new Vector2(2, 2) }, JewelController.ColumnChecker(0, 2, 1));

        // Moving the 0 of (2, 1) right leaves the 0s of (1, 1) and (4, 1) apart: no line, both go back.
        Set(1, 1, 0);
        Set(2, 1, 0);
        Set(4, 1, 0);
        Jewel moved = J(2, 1);
        Swap(2, 1, 3, 1);
        Wait(0.5f);
        // The same jewel object is back in (2, 1) after the failed swap.
        Assert.Same(moved, J(2, 1));
        Assert.Contains("sound: unSwap", Log.ToString());
    }

    [Fact]
    public void FourInALineMakeABlastFiveARainbowAndAnLABomb()
    {
        Classic();
        Plain();
        Set(1, 0, 0);
        Set(3, 0, 0);
        Set(2, 1, 0);
        // The 0 moved down completes 0 0 0 0 across x 0 to 3 of row 0, and the swapped-in jewel at
        // (2, 0) becomes power 2.
        Swap(2, 1, 2, 0);
        Assert.Equal(2, J(2, 0).PowerUp);

        // The board settles before Plain is set again, so leftover falls don't mix into the next
        // case.
        Wait(1.5f);
        Plain();
        Set(1, 0, 0);
        Set(3, 0, 0);
        Set(4, 0, 0);
        Set(2, 1, 0);
        Swap(2, 1, 2, 0);
        // With (4, 0) also 0 the line is five long, and the jewel at (2, 0) becomes type and power
        // 9.
        Assert.Equal(9, J(2, 0).PowerUp);
        Assert.Equal(9, J(2, 0).type);

        Wait(1.5f);
        Plain();
        Set(1, 0, 0);
        Set(2, 1, 0);
        Set(3, 0, 0);
        Jewel corner = J(3, 0);
        // The 0 from (3, 0) lands on (2, 0), making 0 0 0 along row 0 and, since (2, 2) is (2 + 4)
        // % 6 = 0, also 0 0 0 up column 2; the corner jewel of that L becomes power 1 and stays
        // put.
        Swap(3, 0, 2, 0);
        Assert.Equal(1, corner.PowerUp);
        Assert.Same(corner, J(2, 0));
        Assert.True(J(2, 1).type != 0);
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 3)]
    [InlineData(1, 2)]
    [InlineData(9, 9)]
    [InlineData(9, 0)]
    [InlineData(9, 1)]
    [InlineData(9, 2)]
    public void SpecialSwapsFireTheirCombinedBlast(int power1, int power2)
    {
        Classic();
        Plain();
        // (3, 4) is (3 + 8) % 6 = 5 and (4, 4) is (4 + 8) % 6 = 0, so the plain case keeps the
        // types Plain gave and the swap fires only through the powers.
        Set(3, 4, power1 == 9 ? 9 : 5, power1);
        Set(4, 4, power2 == 9 ? 9 : 0, power2);
        Jewel[,] old = Snapshot();
        Swap(3, 4, 4, 4);
        Wait(0.4f);
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                // Powers 1 and 1 hit the 5 by 5 square around (4, 4), powers 2 and 3 its row and
                // column, 1 and 2 three rows and three columns, two rainbows the whole board; a
                // rainbow with a partner of type 0 hits every type-0 jewel plus itself at (3, 4).
                bool hit = (power1 * 10 + power2) switch
                {
                    11 => Mathf.Abs(x - 4) <= 2 && Mathf.Abs(y - 4) <= 2,
                    23 => x == 4 || y == 4,
                    12 => Mathf.Abs(x - 4) <= 1 || Mathf.Abs(y - 4) <= 1,
                    99 => true,
                    _ => old[x, y].type == 0 || (x == 3 && y == 4),
                };
                Assert.True(!hit || old[x, y].isDestroy, "not hit: " + x + "," + y);
                // A rainbow with a powered partner may destroy more than its pattern, so the
                // second check is dropped for it.
                Assert.True(hit || power1 == 9 && power2 > 0 || !old[x, y].isDestroy, "hit: " + x + "," + y);
            }
        }
    }

    [Fact]
    public void JewelsFallIntoEmptyCellsAndNewOnesFillTheTop()
    {
        Classic();
        Plain();
        Jewel[,] old = Snapshot();
        // Destroying (3, 2) lets each jewel above drop one cell, to z -1; the top cell (3, 8) gets
        // a new jewel.
        old[3, 2].Destroying();
        Wait(1.2f);
        for (int y = 2; y < 8; y++)
        {
            Assert.Same(old[3, y + 1], J(3, y));
            Assert.Equal(new Vector3(3, y, -1), J(3, y).transform.localPosition);
        }
        Assert.DoesNotContain(J(3, 8), System.Linq.Enumerable.Cast<Jewel>(old));
        Assert.Equal(new Vector2(3, 8), J(3, 8).PosMap);
    }

    [Fact]
    public void TheHintFindsALineMoveOrARainbowFirstAndNothingOnADeadBoard()
    {
        Classic();
        Plain();
        Supporter sp = new Supporter();
        sp.SetVirtualJewel();
        // Plain leaves no move, so both hint slots are null.
        Assert.Equal(new GameObject[2], sp.MoveSupportGameObject());

        // Column 0 now reads 0 2 0 0 upward, so swapping (0, 0) with (0, 1) makes 0 0 0 on y 1 to
        // 3.
        Set(0, 2, 0);
        sp.SetVirtualJewel();
        Assert.Equal(new[] { J(0, 0).gameObject, J(0, 1).gameObject }, sp.MoveSupportGameObject());

        // The line move is undone, and the rainbow at (5, 7) is hinted with its left neighbour.
        Set(0, 2, 4);
        Set(5, 7, 9, 9);
        sp.SetVirtualJewel();
        Assert.Equal(new[] { J(5, 7).gameObject, J(4, 7).gameObject }, sp.MoveSupportGameObject());
    }

    [Fact]
    public void StarsNeedMoreThanTheThresholdRateUsComesOnTheSixthWinAndNextPlaysLevelTwo()
    {
        Arcade();
        // Five wins already counted make this win the sixth, which shows the rate-us panel.
        GameState.countShowRate = 5;
        GameState.score = 80000;
        // Time under 1 makes the time bonus, (int)time * 500 as checked in BoardTests, come to 0,
        // so the shown score is exactly 80000.
        GameState.time = 0.9f;
        foreach (GameObject cell in CellScript.Cells)
        {
            // Clearing every cell effect is what wins the level during the Wait.
            cell.GetComponent<Cell>().RemoveCellEffect();
        }
        Wait(7f);
        Assert.Equal("80000", Game.lbl_WinInfo[0].text);
        Assert.Equal(new[] { "star_on", "star_on", "star_off" }, System.Array.ConvertAll(Game.spr_win_star, s => s.spriteName));
        Assert.Equal(2, GameState.DataPlayer[0].Stars);
        Assert.Equal(1f, Alpha(Game.UI_RateUs));
        Click("btn_CloseRateUs");
        Wait(0.3f);
        Assert.Equal(0f, Alpha(Game.UI_RateUs));
        Click("btn_Next");
        Wait(1f);
        Assert.Equal(2, GameState.currentPlayer.Level);
        Assert.Equal("2", Game.lbl_Level.text);
    }
}
