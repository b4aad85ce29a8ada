using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the board, played from the start's scenes by clicks and taps.
/// </summary>
public class BoardTests : BoardTest
{
    [Fact]
    public void ArcadeSwapClearsALineAndRefillsOrSwapsBack()
    {
        Arcade();
        Plain();
        Jewel left = J(5, 8), right = J(6, 8);
        Swap(5, 8, 6, 8);
        Wait(0.5f);
        Assert.Same(left, J(5, 8));
        Assert.Equal(new Vector3(6, 8, -1), right.transform.localPosition);

        Set(1, 0, 0);
        Set(2, 1, 0);
        Jewel[,] old = Snapshot();
        Swap(2, 1, 2, 0);
        Assert.True(old[0, 0].isDestroy && old[1, 0].isDestroy && old[2, 1].isDestroy);
        Assert.False(old[2, 0].isDestroy);
        Assert.Equal(300, GameState.score);
        Wait(1.5f);
        Assert.Same(old[2, 0], J(2, 0));
        Assert.Same(old[0, 1], J(0, 0));
        Assert.All(JewelSpawn.JewelList.Cast<GameObject>(), go => Assert.False(go.GetComponent<Jewel>().isMove));
    }
}
