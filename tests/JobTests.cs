/*
 * Plays the game through its host side: each test begins with Play.Restart, then gives clicks,
 * taps, keys and waits, and checks what is shown and what the game's named fields hold.
 * GameObject.All, the screen size, Application.quitRequested and the saved target are static and
 * outlive a test. Tests that change them put them back, inside finally blocks where a failed
 * assertion could otherwise skip the repair.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job the game does, each from a restart.
/// </summary>
public class JobTests
{
    [Fact]
    public void Start_BuildsTheSceneInTheLayoutThatFits()
    {
        Play.Restart();
        Camera camera = Camera.main;
        Assert.True(camera.orthographic);
        Assert.Equal(CameraClearFlags.SolidColor, camera.clearFlags);
        Assert.Equal((Color)GO.Color_bg, camera.backgroundColor);
        foreach (string button in new[] { "backspace", "question", "refr" })
        {
            Assert.EndsWith(" " + button, Play.Shown(button));
        }
        // The fourth word of a Show line is the Res field of the sprite's picture, so this reads
        // the picture at each of the three places.
        Assert.Equal("c2 point c2", string.Join(" ", new[] { "ver2", "ver1", "ver0" }.Select(name => Play.Shown(name).Split(' ')[3])));
        Assert.Equal("000", Play.Digits(2.5f));
        // Play.Digits(3.0f) is checked against max_count in the win test, so this reads a starting
        // target of 100.
        Assert.Equal("100", Play.Digits(3.0f));
        Assert.Equal(new[] { -2f, -1f, 0f }, Play.Get<ACL>("CLstTitleBall").LstC.Select(ball => Play.At(ball).x));
        Assert.All(Play.Get<ACL>("CLstTitleBall").LstC, ball => Assert.Equal(2.53f, Play.At(ball).y));
        // The last pair is 600 by 900, the size Main uses when no size is given, so every later
        // test runs in that layout.
        foreach ((int width, int height, float scale) in new[] { (540, 960, 2.4f), (1280, 720, 3.6f), (600, 900, 3.0f) })
        {
            Screen.width = width;
            Screen.height = height;
            Play.Restart();
            Assert.Equal(scale, GameObject.Find("panel").transform.localScale.x);
        }
    }

    [Fact]
    public void NewBalls_DropInOrderOntoFreeCellsAndThreeNewOnesShow()
    {
        Play.Restart();
        Play.Clear();
        ACL ball = Play.Put("red", 0, 0);
        List<string> shown = Play.Preview();
        Play.Move(ball, 8, 8);
        // The moved ball comes first on the board, followed by the three balls that were
        // previewed, in preview order.
        Assert.Equal(shown, Play.Board().Skip(1));
        // With n and l in 0 to 8, n * 9 + l numbers the 81 cells uniquely. Four distinct cells are
        // the moved ball plus three new ones, which leaves 81 - 4 = 77 free.
        Assert.Equal(4, Play.Get<ACL>("CLstBusyCoord").LstC.Select(cell => (int)cell.n * 9 + (int)cell.l).Distinct().Count());
        Assert.Equal(77, Play.Get<ACL>("CLstFreeCoord").LstC.Count);
        Assert.Empty(shown.Intersect(Play.Preview()));
        Assert.Equal(3, Play.Preview().Count);
        Assert.All(Play.Preview(), name => Assert.EndsWith("_png", Play.Shown(name)));
    }

    [Fact]
    public void Select_BouncesTheClickedBoardBallOnly()
    {
        Play.Restart();
        Play.Clear();
        ACL a = Play.Put("red", 2, 2);
        ACL b = Play.Put("blue", 5, 5);
        float rest = Play.At(a).y;
        Play.Click(Play.At(a));
        List<float> heights = new List<float>();
        for (int frame = 0; frame < 50; frame++)
        {
            // Heights are rounded to 0.01, and a value is recorded only when it differs from the
            // last one. Over 50 frames (one second) this compares the shape of the bounce in 0.05
            // steps, not its frame timing.
            float height = (float)System.Math.Round(Play.At(a).y - rest, 2);
            if (heights.Count == 0 || heights[heights.Count - 1] != height)
            {
                heights.Add(height);
            }
            Play.Run("wait 0.02");
        }
        Assert.Equal(new[] { 0f, -0.05f, -0.1f, -0.05f, 0f, 0.05f, 0.1f, 0.05f, 0f }, heights);
        Play.Click(Play.At(b));
        Play.Run("wait 0.2");
        Assert.Equal(rest, Play.At(a).y);
        // After 0.2 seconds the newly selected ball is 0.1 below its cell, and the test checks
        // this to 4 decimal places.
        Assert.Equal(Play.Cell(5, 5).y - 0.1f, Play.At(b).y, 4);
        ACL preview = Play.Get<ACL>("CLstTitleBall").LstC[0];
        Play.Click(Play.At(preview));
        Play.Run("wait 0.1");
        // A preview ball is not on the board, so clicking it leaves the selection on b and leaves
        // the preview at its rest height of 2.53.
        Assert.Equal(b.text, Play.Get<ACL>("CJump").text);
        Assert.Equal(2.53f, Play.At(preview).y);
    }

    [Fact]
    public void Move_GoesOnlyWhereAPathOfFreeCellsReaches()
    {
        Play.Restart();
        Play.Clear();
        ACL ball = Play.Put("red", 8, 8);
        // The blue balls at (7,8) and (8,7) close off the corner (8,8), so no free path leads to
        // (0,0) and the ball stays where it is, still selected.
        Play.Put("blue", 7, 8);
        Play.Put("blue", 8, 7);
        Play.Move(ball, 0, 0);
        Assert.Equal(Play.Cell(8, 8).x, Play.At(ball).x);
        Assert.Equal(ball.text, Play.Get<ACL>("CJump").text);
        ACL free = Play.Put("green", 4, 4);
        Play.Run("wait 0.2");
        Play.Click(Play.At(free));
        Play.Run("wait 0.25");
        // The bounce has lowered the ball, so a click at the top of its own cell reaches the panel.
        Vector3 top = Play.Cell(4, 4);
        top.y += 0.3f;
        Play.Click(top);
        Play.Run("wait 0.1");
        // A count of 4 shows that the click above the lowered ball moved nothing and dropped no
        // new balls.
        Assert.Equal(4, Play.Board().Count);
        Play.Move(free, 0, 0);
        Assert.Equal(Play.Cell(0, 0), Play.At(free));
        // Four balls plus the three that drop after a successful move make 7.
        Assert.Equal(7, Play.Board().Count);
    }

    [Fact]
    public void Lines_RemoveFiveOfAColourScoreThemAndBringNoNewBalls()
    {
        Play.Restart();
        Play.Clear();
        List<ACL> line = new List<ACL>();
        for (int column = 0; column < 4; column++)
        {
            line.Add(Play.Put("red", column, 4));
        }
        // The four reds fill columns 0 to 3 of row 4. Moving the fifth from (4,8) to (4,4)
        // completes five in a row, which empties the board and scores 5.
        line.Add(Play.Put("red", 4, 8));
        List<string> preview = Play.Preview();
        Play.Move(line[4], 4, 4);
        Assert.Empty(Play.Board());
        Assert.All(line, ball => Assert.Null(Play.Shown(ball.text)));
        Assert.Equal("005", Play.Digits(2.5f));
        Assert.Equal(preview, Play.Preview());
    }

    [Fact]
    public void Win_ShowsThePictureAndRaisesTheTargetForTheNextGame()
    {
        Play.Restart();
        int target = Play.Get<int>("max_count");
        try
        {
            Play.Clear();
            // Starting the score five short of the target lets this single five-ball line reach it
            // exactly.
            Play.Set("count", target - 5);
            for (int row = 0; row < 4; row++)
            {
                Play.Put("blue", 0, row);
            }
            Play.Move(Play.Put("blue", 8, 4), 0, 4);
            Assert.EndsWith(" win", Play.Shown("win"));
            Assert.Equal(target + 10, Play.Get<int>("max_count"));
            Assert.Equal(target.ToString("000"), Play.Digits(3.0f));
            Play.Restart();
            Assert.Null(Play.Shown("win"));
            Assert.Equal((target + 10).ToString("000"), Play.Digits(3.0f));
        }
        finally
        {
            // The raised target carries over a restart, as the assertion before this block shows,
            // so it is set back for the other tests.
            Play.Set("max_count", target);
            Play.Restart();
        }
    }

    [Fact]
    public void GameOver_ShowsTheStopBarWhenTheBoardFills()
    {
        Play.Restart();
        Play.Clear();
        string[] colors = { "azure", "blue", "green", "brown", "yellow", "pink", "red" };
        ACL last = null;
        for (int cell = 1; cell < 80; cell++)
        {
            // The colour index is (column + 3 * row) % 7. Neighbours along a row differ by 1,
            // along a column by 3, and along the diagonals by 4 or 2, so no two touching cells
            // share a colour and no line can form. For example, cell 10 is column 1, row 1, giving
            // (1 + 3) % 7 = 4, which is yellow.
            last = Play.Put(colors[(cell % 9 + 3 * (cell / 9)) % 7], cell % 9, cell / 9);
        }
        Assert.Null(Play.Shown("repStop"));
        // Cells 1 to 79 are filled and cells 0 and 80 are empty. The last ball goes from (7,8) to
        // (8,8), which leaves two free cells for the three balls that then drop, so the board
        // fills.
        Play.Move(last, 8, 8);
        Assert.Empty(Play.Get<ACL>("CLstFreeCoord").LstC);
        Assert.EndsWith(" 148,0,211", Play.Shown("repStop"));
    }

    [Fact]
    public void Restart_EmptiesTheBoardAndTheScoreThenDropsThreeBalls()
    {
        Play.Restart();
        Play.Clear();
        for (int column = 0; column < 4; column++)
        {
            Play.Put("green", column, 0);
        }
        Play.Move(Play.Put("green", 4, 5), 4, 0);
        Play.Put("red", 3, 3);
        Play.Run("wait 0.3");
        Play.Click(GameObject.Find("refr").transform.position);
        Assert.Empty(Play.Board());
        Assert.Equal("000", Play.Digits(2.5f));
        List<string> preview = Play.Preview();
        Assert.Equal(3, preview.Count);
        // Only the three preview balls are in view at first. Two frames later they have dropped
        // onto the board and three new previews are added, making 6.
        Assert.Equal(3, Program.Show().Count(line => line.StartsWith("ball")));
        Play.Run("wait 0.04");
        Assert.Equal(preview, Play.Board());
        Assert.Equal(6, Program.Show().Count(line => line.StartsWith("ball")));
    }

    [Fact]
    public void PortalAndAbout_OpenFromTheButtonsAndTheKeys()
    {
        Play.Restart();
        string portal = Play.Printed("key Backspace");
        string about = Play.Printed("key Question");
        // The stub's OpenURL prints "open " followed by the address, so the printed text
        // identifies the page that was opened.
        Assert.StartsWith("open https://", portal);
        Assert.StartsWith("open https://", about);
        Assert.NotEqual(portal, about);
        Assert.Equal(portal, Play.Press("backspace"));
        // A button press locks the buttons for a short time (the feedback test shows a press 0.2
        // seconds later doing nothing), so this wait lets the second press through.
        Play.Run("wait 0.3");
        Assert.Equal(about, Play.Press("question"));
    }

    [Fact]
    public void Quit_OnEscapeOrQ()
    {
        Play.Restart();
        foreach (string key in new[] { "Escape", "Q" })
        {
            // The flag is static and nothing in the game clears it, so it is reset before each key
            // and again at the end.
            Application.quitRequested = false;
            Play.Run("key " + key);
            Assert.True(Application.quitRequested);
        }
        Application.quitRequested = false;
    }

    [Fact]
    public void ButtonFeedback_ShrinksAButtonAndLocksButtonsAndBoardClicks()
    {
        Play.Restart();
        GameObject question = GameObject.Find("question");
        Assert.NotEmpty(Play.Press("question"));
        // A pressed button shrinks to 2.0 / 1.3, about 1.538, and returns to 2.0 within 0.3
        // seconds of the press.
        Assert.Equal(2.0f / 1.3f, question.transform.localScale.x, 4);
        Play.Run("wait 0.2");
        Assert.Empty(Play.Press("backspace"));
        Play.Run("wait 0.1");
        Assert.Equal(2.0f, question.transform.localScale.x);
        Assert.NotEmpty(Play.Press("backspace"));
        Play.Clear();
        ACL a = Play.Put("red", 1, 1);
        ACL b = Play.Put("blue", 6, 6);
        Play.Click(Play.At(a));
        Play.Click(Play.At(b));
        // The board is locked straight after a selection, so the click on b is ignored and a stays
        // selected.
        Assert.Equal(a.text, Play.Get<ACL>("CJump").text);
        Play.Run("wait 0.18");
        Play.Click(Play.Cell(3, 3));
        Play.Click(Play.At(b));
        Assert.Equal(Play.Cell(3, 3), Play.At(a));
        // The click on b right after the move is ignored, and a move leaves nothing selected.
        Assert.Null(Play.Get<ACL>("CJump").text);
        Play.Run("wait 0.18");
        Play.Click(Play.At(b));
        Assert.Equal(b.text, Play.Get<ACL>("CJump").text);
    }

    [Fact]
    public void Touch_ATapDoesWhatAClickDoes()
    {
        Play.Restart();
        Play.Clear();
        ACL ball = Play.Put("pink", 0, 8);
        Play.Click(Play.At(ball), "tap");
        Assert.Equal(ball.text, Play.Get<ACL>("CJump").text);
        Play.Run("wait 0.2");
        Play.Click(Play.Cell(6, 2), "tap");
        Play.Run("wait 0.1");
        Assert.Equal(Play.Cell(6, 2), Play.At(ball));
    }

    [Fact]
    public void Errors_ShowTheStartBarAndTheUpdateBarOnce()
    {
        Play.Restart();
        GameObject camera = GameObject.Find("Main Camera");
        // With the camera gone and a second Init added, the start runs without a main camera, and
        // a bar appears at the error position checked below.
        GameObject.All.Remove(camera);
        GameObject second = new GameObject("Init");
        second.AddComponent<Init>();
        try
        {
            Play.Run("wait 0.02");
            Assert.Equal(new Vector3(0, 5, 1), GameObject.Find("repStart").transform.position);
            Play.Run("click 300 300");
            Assert.Equal(new Vector3(0, 4.9f, 1), GameObject.Find("repUpdate").transform.position);
            GameObject.All.Remove(second);
            // Putting the camera back at index 0 restores creation order, which Engine.Frame and
            // Show follow when they walk GameObject.All.
            GameObject.All.Insert(0, camera);
            Play.Restart();
            Assert.Null(Play.Shown("repStart"));
            Assert.Null(Play.Shown("repUpdate"));
            GameObject.All.Remove(camera);
            Play.Run("click 300 300");
            // When the start succeeded but the camera is gone by the time of the update, the
            // update bar appears at a different position from the one checked earlier.
            Assert.Equal(new Vector3(100, 10, 10), GameObject.Find("repUpdate").transform.position);
        }
        finally
        {
            // Cleans up even after a failed assertion, so the stray Init cannot run in later
            // frames and the camera is always back in the scene.
            GameObject.All.Remove(second);
            if (!GameObject.All.Contains(camera))
            {
                GameObject.All.Insert(0, camera);
            }
        }
    }
}
