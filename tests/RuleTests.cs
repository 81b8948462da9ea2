/*
 * Each test restarts the shared game, empties the board and places balls straight from the pool,
 * then checks one rule by calling the game's statics or by playing a move and reading the board
 * and on-screen digits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: the path search, lines, the target and the pool of balls.
/// </summary>
public class RuleTests
{
    [Fact]
    public void PathSearch_ReachesFreeCellsOnly()
    {
        Play.Restart();
        Play.Clear();
        Play.Put("red", 0, 0);
        Play.Put("blue", 7, 8);
        // The two blue balls wall off the corner (8, 8), while (4, 4) stays reachable.
        Play.Put("blue", 8, 7);
        Assert.True((bool)Play.Call("SearchTarget", 0, 0, 4, 4));
        Assert.False((bool)Play.Call("SearchTarget", 0, 0, 8, 8));
        Assert.False((bool)Play.Call("SearchTarget", 0, 0, 7, 8));
    }

    [Theory]
    [InlineData(0, 1, 5)]
    [InlineData(1, 1, 5)]
    [InlineData(1, -1, 5)]
    [InlineData(1, 0, 6)]
    public void Lines_InEachDirectionAndLongerThanFiveScoreEveryBall(int columnStep, int rowStep, int length)
    {
        Play.Restart();
        Play.Clear();
        // Rising lines start at row 7, so five steps of -1 end at row 3, still on the board.
        int row = rowStep < 0 ? 7 : 1;
        for (int i = 0; i < length; i++)
        {
            if (i != 2)
            {
                Play.Put("yellow", 1 + i * columnStep, row + i * rowStep);
            }
        }
        // Filling the gap at i = 2 by a move lets play form and score the line; for (1, 0, 6) six
        // balls give 006.
        Play.Move(Play.Put("yellow", 8, 8), 1 + 2 * columnStep, row + 2 * rowStep);
        Assert.Empty(Play.Board());
        Assert.Equal(length.ToString("000"), Play.Digits(2.5f));
    }

    [Fact]
    public void Target_RisesOnlyOnAWin()
    {
        Play.Restart();
        int target = Play.Get<int>("max_count");
        Play.Clear();
        for (int column = 0; column < 4; column++)
        {
            Play.Put("azure", column, 2);
        }
        Play.Move(Play.Put("azure", 4, 6), 4, 2);
        Assert.Equal("005", Play.Digits(2.5f));
        Play.Restart();
        // A score of five leaves the target read before the game unchanged.
        Assert.Equal(target, Play.Get<int>("max_count"));
        Assert.Equal(target.ToString("000"), Play.Digits(3.0f));
    }

    [Fact]
    public void Pool_TakesAParkedBallOfTheColourBackBeforeMakingOne()
    {
        Play.Restart();
        Play.Clear();
        List<ACL> pool = Play.Get<ACL>("CHeapBall").LstC;
        for (int i = 0; i < 30; i++)
        {
            // Parked pool balls carry n = -2; a taken ball gets -1 and the given position.
            List<ACL> parked = pool.Where(ball => (int)ball.n == -2).ToList();
            ACL taken = (ACL)Play.Call("FromHeapBall", new Vector3(0, 0, -1));
            Assert.Equal(parked.Any(ball => ball.t == taken.t), parked.Contains(taken));
            Assert.Equal(-1, (int)taken.n);
            Assert.Equal(new Vector3(0, 0, -1), Play.At(taken));
        }
        Play.Restart();
    }
}
