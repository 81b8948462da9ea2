/*
 * Runs a lines-style puzzle on a 9 by 9 board. Three preview balls of random colours drop onto
 * random free cells. The player then selects a board ball and a free target cell, and the ball
 * moves only if a chain of free cells connects the two. After each drop or move, one straight run
 * of five or more same-coloured balls is cleared and its size is added to the score; reaching
 * max_count wins and raises the next target by ten. Update polls input, animates the selected ball
 * through Jump, then advances the string-keyed state machine in Stage, and all state is static and
 * shared. The free and busy coordinate lists must stay in step with the list of board balls, while
 * removed balls are parked in a reusable pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Unity drives everything through Start and Update; every other member is static, so all game
/// state is shared by every instance of this component.
/// </summary>
public class Init : MonoBehaviour
{
    /// <summary>
    /// Fixed camera position applied by InitCamera; the board balls are placed at z -2 and the
    /// panel at z 0, so a ray from this camera reaches a ball before the panel behind it.
    /// </summary>
    private static Vector3 beginCamera = new Vector3(0f, 0f, -10f);
    /// <summary>
    /// Digit sprites indexed by their value. Count and MaxCount turn each character of a
    /// zero-padded number into an index here, so the order c0 to c9 must be kept.
    /// </summary>
    public static List<byte[]> LstCif = new List<byte[]> { Res.c0, Res.c1, Res.c2, Res.c3, Res.c4, Res.c5, Res.c6, Res.c7, Res.c8, Res.c9 };
    /// <summary>
    /// Digit sprites of the current score. Count writes the ones digit to LstC[0], the tens to
    /// LstC[1] and the hundreds to LstC[2].
    /// </summary>
    private static ACL Ccount = new ACL();
    private static int count = 0;
    private static ACL Cmax_count = new ACL();
    /// <summary>
    /// Score needed to win. StageWin raises it by ten after each win and nothing resets it, so
    /// targets keep growing across restarts.
    /// </summary>
    private static int max_count = 100;
    /// <summary>
    /// Up to three preview balls waiting above the board; their n and l stay -1 while they wait.
    /// </summary>
    private static ACL CLstTitleBall = new ACL();
    /// <summary>
    /// Balls on the board, each holding its name in text, its colour in t and its cell in n
    /// (column) and l (row); SearchBallByName and SearchBallByCoord search only here.
    /// </summary>
    private static ACL CLstBall = new ACL();
    /// <summary>
    /// Empty cells as column/row pairs in n and l. An empty list means the board is full, and
    /// SearchTarget copies this list as the set of walkable cells.
    /// </summary>
    private static ACL CLstFreeCoord = new ACL();
    /// <summary>
    /// Occupied cells, each with its colour in text. RemoveBalls and IsNeighbour read colours from
    /// here rather than from the balls, so every change to CLstBall must be mirrored here.
    /// </summary>
    private static ACL CLstBusyCoord = new ACL();
    /// <summary>
    /// Button press feedback. While non-null it holds the pressed button in k, the time left in n
    /// and the original scale in l, and it blocks further button clicks.
    /// </summary>
    private static ACL CClick = null;
    /// <summary>
    /// Selection state: text is the selected ball's name, t the bounce step "0" to "9", n the time
    /// left in that step, l the resting position StopJump restores, and LstC holds the ball.
    /// </summary>
    private static ACL CJump = new ACL();
    private static GameObject panelGO = null;
    /// <summary>
    /// Panel scale, left cell x, top cell y, cell pitch and panel centre y. In each of SetPanel's
    /// three sets dPanel = sPanel / 4.8, xPanel = -4·dPanel, yPanel = 2.4·dPanel and cyPanel =
    /// -1.6·dPanel, so cell (4,4) lands on (0, cyPanel), the panel centre.
    /// </summary>
    private static float sPanel = 3.0f;
    private static float xPanel = -2.5f;
    private static float yPanel = 1.5f;
    private static float dPanel = 0.625f;
    private static float cyPanel = -1.0f;
    /// <summary>
    /// Cell index from the last panel click, or -1 for none; Stage3 consumes it and resets it.
    /// </summary>
    private static int targetColumn = -1;
    private static int targetRow = -1;
    /// <summary>
    /// Highest column and row index. SetLstFreeCoord's loops include these values, giving 9 × 9 =
    /// 81 cells.
    /// </summary>
    private const int maxColumn = 8;
    private const int maxRow = 8;
    /// <summary>
    /// Current state: "0" resets, "1" checks the target, "2" clears a line or drops new balls, and
    /// "3" waits for a move. "win" and "stop" remain until Refr sets "0".
    /// </summary>
    private static string stage = "0";
    /// <summary>
    /// Stage calls StageStop and StageWin every frame; these flags limit their work to the first of
    /// those frames.
    /// </summary>
    private static bool fStop = false;
    private static bool fWin = false;
    /// <summary>
    /// Limits Update's error handling to the first failure; nothing clears it.
    /// </summary>
    private static bool fErrorUpdate = false;
    /// <summary>
    /// Pool of every ball ever created. A ball's n and l are -2 while it is parked at heapPosBall
    /// and -1 once it has been handed out.
    /// </summary>
    private static ACL CHeapBall = new ACL();
    /// <summary>
    /// Parking spot for unused balls, well outside the area where the board and buttons are placed.
    /// </summary>
    private static Vector3 heapPosBall = new Vector3(100f, 10f, 10f);
    /// <summary>
    /// Only ever increased, so new names "ball0", "ball1", … stay unique, which ToHeapBall and
    /// SearchBallByName rely on.
    /// </summary>
    private static int iBall = 0;
    /// <summary>
    /// Debounce shared by panel and ball clicks. While non-null (n counts down from 0.18 s),
    /// further clicks of either kind are ignored.
    /// </summary>
    private static ACL CDelClick = null;
    private void Awake()
    {
    }
    private void Start()
    {
        try
        {
            // InitCamera must run first: it throws when no camera object exists, and SetPanel
            // below measures the screen through Camera.main.
            InitCamera();
            // These names are the ones OnClick compares against.
            GO.CreateSprite("backspace", Res.backspace, new Vector3(-2.0f, 3.8f, -1.0f), new Vector3(2.0f, 2.0f, 1.0f), true);
            GO.CreateSprite("question", Res.question, new Vector3(-0.5f, 3.8f, -1.0f), new Vector3(2.0f, 2.0f, 1.0f), true);
            GO.CreateSprite("refr", Res.refr, new Vector3(1.0f, 3.8f, -1.0f), new Vector3(2.0f, 2.0f, 1.0f), true);
            GO.CreateSprite("ver2", Res.c2, new Vector3(2.0f, 3.8f, 0.0f), new Vector3(0.9f, 0.9f, 0.0f), false);
            GO.CreateSprite("ver1", Res.point, new Vector3(2.1f, 3.8f, 0.0f), new Vector3(0.9f, 0.9f, 0.0f), false);
            GO.CreateSprite("ver0", Res.c2, new Vector3(2.2f, 3.8f, 0.0f), new Vector3(0.9f, 0.9f, 0.0f), false);
            // Three-digit score text: count 7 gives "007", so character 2 is the ones digit and
            // selects LstCif[7].
            string inscription = System.Convert.ToString(count).PadLeft(3, '0');
            Ccount = new ACL();
            // Digits are created ones, tens, hundreds from right to left (x 2.0, 1.7, 1.4),
            // matching how Count addresses LstC[0], [1] and [2].
            Ccount.C = new ACL { k = GO.CreateSprite("c0", LstCif[System.Convert.ToInt32(inscription.Substring(2, 1))], new Vector3(2.0f, 2.5f, 0.0f), new Vector3(2.0f, 2.0f, 0.0f), false) };
            Ccount.C = new ACL { k = GO.CreateSprite("c1", LstCif[System.Convert.ToInt32(inscription.Substring(1, 1))], new Vector3(1.7f, 2.5f, 0.0f), new Vector3(2.0f, 2.0f, 0.0f), false) };
            Ccount.C = new ACL { k = GO.CreateSprite("c2", LstCif[System.Convert.ToInt32(inscription.Substring(0, 1))], new Vector3(1.4f, 2.5f, 0.0f), new Vector3(2.0f, 2.0f, 0.0f), false) };
            // The same three-digit display for the target, one row higher (y 3.0); for example,
            // 100 gives "100" with hundreds digit 1.
            string max_inscription = System.Convert.ToString(max_count).PadLeft(3, '0');
            Cmax_count = new ACL();
            Cmax_count.C = new ACL { k = GO.CreateSprite("c0", LstCif[System.Convert.ToInt32(max_inscription.Substring(2, 1))], new Vector3(2.0f, 3.0f, 0.0f), new Vector3(2.0f, 2.0f, 0.0f), false) };
            Cmax_count.C = new ACL { k = GO.CreateSprite("c1", LstCif[System.Convert.ToInt32(max_inscription.Substring(1, 1))], new Vector3(1.7f, 3.0f, 0.0f), new Vector3(2.0f, 2.0f, 0.0f), false) };
            Cmax_count.C = new ACL { k = GO.CreateSprite("c2", LstCif[System.Convert.ToInt32(max_inscription.Substring(0, 1))], new Vector3(1.4f, 3.0f, 0.0f), new Vector3(2.0f, 2.0f, 0.0f), false) };
            // First layout; Stage0 calls SetPanel again at the start of every game.
            SetPanel();
        }
        catch
        {
            // A failure anywhere in setup lands here, and the exception itself is discarded.
            GO.ONrepStart();
        }
    }
    private void Update()
    {
        try
        {
            // Panel/ball debounce: 0.18 s at 60 frames per second lasts about 11 frames, after
            // which CDelClick is null and clicks count again.
            if (CDelClick != null)
            {
                float d = (float)CDelClick.n;
                d -= Time.deltaTime;
                if (d > 0f)
                {
                    CDelClick.n = d;
                }
                else
                {
                    CDelClick = null;
                }
            }
            // After 0.3 s the saved scale is put back and CClick cleared, which re-enables the
            // buttons.
            if (CClick != null)
            {
                float d = (float)CClick.n;
                d -= Time.deltaTime;
                if (d > 0f)
                {
                    CClick.n = d;
                }
                else
                {
                    (CClick.k as GameObject).transform.localScale = (Vector3)CClick.l;
                    CClick = null;
                }
            }
            
            // Touch takes priority. Only the first touch counts, and only in its Began phase, so
            // holding a finger does not repeat the click.
            if 
            (Input.touchCount > 0)
            {
                Touch t = Input.GetTouch(0);
                if 
                (t.phase == TouchPhase.Began)
                {
                    RaycastHit hit;
                    // The raycast reports the nearest collider, so a board ball at z -2 is hit
                    // instead of the panel at z 0 behind it.
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(t.position), out hit))
                    {
                        OnClick(hit.collider.gameObject);
                    }
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // The mouse is read only when no touch is present, so a tap that Unity also
                // reports as a mouse click is handled once.
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    OnClick(hit.collider.gameObject);
                }
            }
            // Escape and Q both quit, while Backspace and "?" do the same as the on-screen
            // buttons; at most one key is handled per frame.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Escape();
            }
            else if (Input.GetKeyDown(KeyCode.Q))
            {
                Quit();
            }
            else if (Input.GetKeyDown(KeyCode.Backspace))
            {
                Backspace();
            }
            else if (Input.GetKeyDown(KeyCode.Question))
            {
                Question();
            }
            // Runs after input, so a click recorded this frame is already visible to Stage3 in the
            // same frame.
            Jump();
            Stage();
        }
        catch
        {
            // An exception skips the rest of the frame, but later frames still run; only the first
            // failure is reported.
            if (!fErrorUpdate)
            {
                GO.ONrepUpdate();
                fErrorUpdate = true;
            }
        }
    }
    /// <summary>
    /// Dispatches on the hit object's name. Buttons are gated by CClick and get shrink feedback,
    /// panel and ball clicks share the CDelClick gate, and any other name is ignored.
    /// </summary>
    private static void OnClick(GameObject goClick)
    {
        if (goClick.name == "backspace")
        {
            if (CClick == null)
            {
                OnClickSetScale(goClick);
                Backspace();
            }
        }
        else if (goClick.name == "question")
        {
            if (CClick == null)
            {
                OnClickSetScale(goClick);
                Question();
            }
        }
        else if (goClick.name == "refr")
        {
            if (CClick == null)
            {
                OnClickSetScale(goClick);
                Refr();
            }
        }
        else if (goClick.name == null)
        {
        }
        else if (goClick.name == "panel")
        {
            // A panel click only records the target cell; Stage3 acts on it.
            if (CDelClick == null) { CDelClick = new ACL { n = 0.18f }; OnClickPanel(goClick); }
        }
        else if (goClick.name.Contains("ball"))
        {
            // Preview balls also carry "ball" names, but OnClickJump finds only board balls, so
            // clicking a preview does nothing.
            if (CDelClick == null) { CDelClick = new ACL { n = 0.18f }; OnClickJump(goClick.name); }
        }
    }
    /// <summary>
    /// Shrinks the button by a factor of 1.3 in x and y (2.0 becomes about 1.54) and saves the
    /// original scale, which Update restores after 0.3 s.
    /// </summary>
    private static void OnClickSetScale(GameObject goClick)
    {
        Vector3 localScale = goClick.transform.localScale;
        goClick.transform.localScale = new Vector3(localScale.x / 1.3f, localScale.y / 1.3f, localScale.y);
        CClick = new ACL { k = goClick, n = 0.3f, l = localScale };
    }
    /// <summary>
    /// Selects a board ball. Clicking the ball that is already selected returns early and keeps its
    /// bounce running; otherwise the previous ball goes back to rest and the new one starts at step
    /// "0".
    /// </summary>
    private static void OnClickJump(string name)
    {
        if (CJump.text == name)
        {
            return;
        }
        ACL ball = SearchBallByName(name);
        if (ball != null)
        {
            // Must run before CJump is refilled: it restores the old ball from CJump.l and empties
            // CJump.LstC, so LstC[0] becomes the new ball.
            StopJump();
            CJump.text = name;
            CJump.t = "0";
            CJump.n = 0.1f;
            // Resting position, restored by StopJump and replaced by MoveBall's new position.
            CJump.l = (ball.k as GameObject).transform.position;
            CJump.C = ball;
        }
    }
    private static void OnClickPanel(GameObject goClick)
    {
        // Rounds the click to the nearest cell centre. With xPanel -2.5 and dPanel 0.625, x = -1.2
        // gives 1.3 / 0.625 = 2.08, so column 2, whose centre is -2.5 + 2·0.625 = -1.25. Rows
        // count downward from yPanel, and an index outside 0 to 8 matches no free cell.
        Vector3 clickedPosition = Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(10.0f);
        targetColumn = Convert.ToInt32((clickedPosition.x - xPanel) / dPanel);
        targetRow = Convert.ToInt32(((yPanel - clickedPosition.y) / dPanel));
    }
    private static void SetPanel()
    {

        // Picks the layout from the world x of the screen's right edge: below 3 the small set,
        // above 3.6 the large set, otherwise the medium one.
        if (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x < 3f)
        {
            sPanel = 2.4f;
            xPanel = -2.0f;
            yPanel = 1.2f;
            dPanel = 0.5f;
            cyPanel = -0.8f;
        }
        else if (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x > 3.6f)
        {
            sPanel = 3.6f;
            xPanel = -3.0f;
            yPanel = 1.8f;
            dPanel = 0.75f;
            cyPanel = -1.2f;
        }
        else
        {
            sPanel = 3.0f;
            xPanel = -2.5f;
            yPanel = 1.5f;
            dPanel = 0.625f;
            cyPanel = -1.0f;
        }
        // The panel is created once and afterwards only moved and rescaled, so restarts never
        // stack panels.
        if (panelGO == null)
        {
            panelGO = GO.CreateSprite("panel", Res.panel_png, new Vector3(0, cyPanel, 0), new Vector3(sPanel, sPanel, 1), true);
        }
        else
        {
            panelGO.transform.position = new Vector3(0.0f, cyPanel, 0.0f);
            panelGO.transform.localScale = new Vector3(sPanel, sPanel, 1.0f);
        }
    }
    /// <summary>
    /// Bounces the selected ball in ten steps of 0.1 s. Offsets from rest run 0, -0.05, -0.1, -0.1,
    /// -0.05, 0, 0.05, 0.1, 0.1, 0.05 and back to 0, so each loop of about one second ends at the
    /// resting position.
    /// </summary>
    private static void Jump()
    {
        if (CJump.LstC.Count > 0)
        {
            GameObject jump = CJump.LstC[0].k as GameObject;
            // Time left in the current step. Leftover negative time is dropped, so a slow frame
            // never skips a step.
            float d = (float)CJump.n;
            d -= Time.deltaTime;
            if (d > 0f)
            {
                CJump.n = d;
            }
            else if (CJump.t == "0")
            {
                Vector3 temp = jump.transform.position;
                jump.transform.position = new Vector3(temp.x, temp.y - 0.05f, temp.z);
                CJump.n = 0.1f;
                CJump.t = "1";
            }
            else if (CJump.t == "1")
            {
                Vector3 temp = jump.transform.position;
                jump.transform.position = new Vector3(temp.x, temp.y - 0.05f, temp.z);
                CJump.n = 0.1f;
                CJump.t = "2";
            }
            else if (CJump.t == "2")
            {
                CJump.n = 0.1f;
                CJump.t = "3";
            }
            else if (CJump.t == "3")
            {
                Vector3 temp = jump.transform.position;
                jump.transform.position = new Vector3(temp.x, temp.y + 0.05f, temp.z);
                CJump.n = 0.1f;
                CJump.t = "4";
            }
            else if (CJump.t == "4")
            {
                Vector3 temp = jump.transform.position;
                jump.transform.position = new Vector3(temp.x, temp.y + 0.05f, temp.z);
                CJump.n = 0.1f;
                CJump.t = "5";
            }
            else if (CJump.t == "5")
            {
                Vector3 temp = jump.transform.position;
                jump.transform.position = new Vector3(temp.x, temp.y + 0.05f, temp.z);
                CJump.n = 0.1f;
                CJump.t = "6";
            }
            else if (CJump.t == "6")
            {
                Vector3 temp = jump.transform.position;
                jump.transform.position = new Vector3(temp.x, temp.y + 0.05f, temp.z);
                CJump.n = 0.1f;
                CJump.t = "7";
            }
            else if (CJump.t == "7")
            {
                CJump.n = 0.1f;
                CJump.t = "8";
            }
            else if (CJump.t == "8")
            {
                Vector3 temp = jump.transform.position;
                jump.transform.position = new Vector3(temp.x, temp.y - 0.05f, temp.z);
                CJump.n = 0.1f;
                CJump.t = "9";
            }
            else if (CJump.t == "9")
            {
                Vector3 temp = jump.transform.position;
                jump.transform.position = new Vector3(temp.x, temp.y - 0.05f, temp.z);
                CJump.n = 0.1f;
                CJump.t = "0";
            }
        }
    }
    /// <summary>
    /// Ends the selection. The ball returns to CJump.l unless its n is -2 (parked in the pool) or
    /// -1 (reissued as a preview), since then the saved board position no longer applies.
    /// </summary>
    private static void StopJump()
    {
        if (CJump.LstC.Count > 0)
        {
            if ((int)CJump.LstC[0].n != -1 && (int)CJump.LstC[0].n != -2)
            {
                (CJump.LstC[0].k as GameObject).transform.position = (Vector3)CJump.l;
            }
            // Clearing text also allows the same ball to be selected again, because OnClickJump
            // compares the clicked name against it.
            CJump.text = null;
            CJump.n = null;
            CJump.t = null;
            CJump.l = null;
            CJump.LstC.Clear();
        }
    }
    private static void Escape()
    {
        Application.Quit();
    }
    private static void Quit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Opens a fixed web page in the browser; Question does the same with a second page.
    /// </summary>
    private static void Backspace()
    {
        Application.OpenURL("https://portal.example/GP/GamePortal/index.html");
    }
    private static void Question()
    {
        Application.OpenURL("https://portal.example/Pg/Index/PgF-PgFGP_LinesAbout-GP");
    }
    /// <summary>
    /// Starts a new game on the next frame through stage "0"; Stage0 also clears fWin.
    /// </summary>
    private static void Refr()
    {
        fStop = false;
        stage = "0";
    }
    /// <summary>
    /// Writes the score into the three digit sprites. Count 105 gives "105", so LstC[2] shows 1,
    /// LstC[1] shows 0 and LstC[0] shows 5.
    /// </summary>
    private static void Count()
    {
        string inscription = System.Convert.ToString(count).PadLeft(3, '0');
        GO.SetSprite(LstCif[System.Convert.ToInt32(inscription.Substring(0, 1))], Ccount.LstC[2].k as GameObject);
        GO.SetSprite(LstCif[System.Convert.ToInt32(inscription.Substring(1, 1))], Ccount.LstC[1].k as GameObject);
        GO.SetSprite(LstCif[System.Convert.ToInt32(inscription.Substring(2, 1))], Ccount.LstC[0].k as GameObject);
    }
    /// <summary>
    /// Same layout for the target; after one win 110 shows 1, 1, 0.
    /// </summary>
    private static void MaxCount()
    {
        string inscription = System.Convert.ToString(max_count).PadLeft(3, '0');
        GO.SetSprite(LstCif[System.Convert.ToInt32(inscription.Substring(0, 1))], Cmax_count.LstC[2].k as GameObject);
        GO.SetSprite(LstCif[System.Convert.ToInt32(inscription.Substring(1, 1))], Cmax_count.LstC[1].k as GameObject);
        GO.SetSprite(LstCif[System.Convert.ToInt32(inscription.Substring(2, 1))], Cmax_count.LstC[0].k as GameObject);
    }
    /// <summary>
    /// Runs one state handler per frame; a handler's new state takes effect on the following frame.
    /// </summary>
    private static void Stage()
    {
        if (stage == "0")
        {
            Stage0();
        }
        else if (stage == "1")
        {
            Stage1();
        }
        else if (stage == "2")
        {
            Stage2();
        }
        else if (stage == "3")
        {
            Stage3();
        }
        else if (stage == "win")
        {
            StageWin();
        }
        else if (stage == "stop")
        {
            StageStop();
        }
    }
    /// <summary>
    /// Resets a game. Board and preview balls are parked before StopJump, so a selected ball keeps
    /// n -2 and stays parked instead of snapping back onto the board. All 81 cells then become
    /// free, and ResetHeap parks every pooled ball before three fresh previews are drawn.
    /// </summary>
    private static void Stage0()
    {
        fStop = false;
        fWin = false;

        // Runs before any ball is placed, so new positions use the current screen's layout.
        SetPanel();

        targetColumn = -1;
        targetRow = -1;
        GO.OFFrepStart();
        GO.OFFrepUpdate();
        GO.OFFrepStop();
        GO.OFFwin();
        count = 0;
        Count();
        MaxCount();
        // Parking the balls before ResetHeap matters only for emptying the lists; ResetHeap then
        // covers any pooled ball the lists missed.
        CLstBallToHeap();
        CLstTitleBallToHeap();
        StopJump();
        SetLstFreeCoord();
        ClearLstBusyCoord();
        ResetHeap();
        CreateTitleBalls();
        stage = "1";
    }
    /// <summary>
    /// Checks the target after each move, before anything new is dropped.
    /// </summary>
    private static void Stage1()
    {
        if (count >= max_count)
        {
            stage = "win";
        }
        else
        {
            stage = "2";
        }
    }
    /// <summary>
    /// A move that completes a line clears it and lets the player move again without new balls.
    /// Otherwise the three previews drop onto random free cells, new previews are drawn, and a line
    /// formed by the drop is cleared. A full board stops the game, and the final check lets a
    /// reached target override whatever state was chosen above.
    /// </summary>
    private static void Stage2()
    {
        if (RemoveBalls())
        {
            if (count > max_count)
            {
                stage = "win";
            }
            else
            {
                stage = "3";
            }
        }
        else if (TitleBallsToPanel())
        {
            CreateTitleBalls();
            // At most one line is cleared here; any further line waits for a later pass through
            // RemoveBalls.
            RemoveBalls();
            if (count >= max_count)
            {
                stage = "win";
            }
            else
            {
                stage = "3";
            }
        }
        else
        {
            StopJump();
            stage = "stop";
        }
        if (count >= max_count)
        {
            stage = "win";
        }
    }
    /// <summary>
    /// Waits for a panel click. With a ball selected and a reachable target, the ball moves and
    /// play returns to "1"; an unreachable target just discards the click. A full board, or a
    /// selected name no longer among the board balls, stops the game.
    /// </summary>
    private static void Stage3()
    {
        if (CLstFreeCoord.LstC.Count == 0)
        {
            stage = "stop";
        }
        else if (targetColumn != -1 && targetRow != -1)
        {
            if (CJump.LstC.Count > 0)
            {
                ACL ball = SearchBallByName(CJump.text);
                if (ball != null)
                {
                    if (MoveBall(ball))
                    {
                        StopJump();
                        if (count >= max_count)
                        {
                            stage = "win";
                        }
                        else
                        {
                            stage = "1";
                        }
                        return;
                    }
                }
                else
                {
                    StopJump();
                    stage = "stop";
                    return;
                }
            }
            // Clicks made with no ball selected, or to a cell no path reaches, are discarded here
            // so a new click can be made.
            targetColumn = -1;
            targetRow = -1;
        }
        if (count >= max_count)
        {
            stage = "win";
        }
    }
    /// <summary>
    /// Runs every frame in "stop", but fStop confines its work to the first frame until Refr or
    /// Stage0 clears the flag.
    /// </summary>
    private static void StageStop()
    {
        if (!fStop)
        {
            fStop = true;
            GO.ONrepStop();
        }
    }
    /// <summary>
    /// On the first frame of "win", raises the target by ten (100 becomes 110) for the next game;
    /// the display shows the new value once Stage0 runs MaxCount.
    /// </summary>
    private static void StageWin()
    {
        if (!fWin)
        {
            if (count >= max_count)
            {
                max_count += 10;
            }
            fWin = true;
            GO.ONwin();
        }
    }
    /// <summary>
    /// Hands out a ball of a random colour at the given position. A parked ball of that colour (n
    /// and l both -2) is reused if one exists; otherwise a new "ball" + iBall is created. Either
    /// way n and l become -1: in use, but not on a board cell.
    /// </summary>
    private static ACL FromHeapBall(Vector3 position)
    {
        string color = GetRandomColor();
        foreach (ACL temp in CHeapBall.LstC)
        {
            if (temp.t == color && (int)temp.n == -2 && (int)temp.l == -2)
            {
                temp.n = -1;
                temp.l = -1;
                (temp.k as GameObject).transform.position = position;
                return temp;
            }
        }
        // New balls go into the pool at once, so ToHeapBall and ResetHeap can later find them by
        // name.
        ACL CBall = new ACL { text = "ball" + iBall, t = color, n = -1, l = -1, k = GO.CreateBall("ball" + iBall, color, position) };
        iBall++;
        CHeapBall.C = CBall;
        return CBall;
    }
    /// <summary>
    /// Finds the pool entry by name and parks it with n and l set to -2, which makes it reusable by
    /// FromHeapBall; break ends the scan at the first match.
    /// </summary>
    private static void ToHeapBall(ACL CBall)
    {
        foreach (ACL temp in CHeapBall.LstC)
        {
            if (temp.text == CBall.text)
            {
                temp.n = -2;
                temp.l = -2;
                (temp.k as GameObject).transform.position = heapPosBall;
                break;
            }
        }
    }
    /// <summary>
    /// Parks every board ball and only then empties the list, since clearing inside the loop would
    /// change the list while it is enumerated.
    /// </summary>
    private static void CLstBallToHeap()
    {
        foreach (ACL temp in CLstBall.LstC)
        {
            ToHeapBall(temp);
        }
        CLstBall.LstC.Clear();
    }
    private static void CLstTitleBallToHeap()
    {
        foreach (ACL temp in CLstTitleBall.LstC)
        {
            ToHeapBall(temp);
        }
        CLstTitleBall.LstC.Clear();
    }
    /// <summary>
    /// Parks every pooled ball whatever its state, so no ball from the last game stays visible.
    /// </summary>
    private static void ResetHeap()
    {
        foreach (ACL temp in CHeapBall.LstC)
        {
            temp.n = -2;
            temp.l = -2;
            (temp.k as GameObject).transform.position = heapPosBall;
        }
    }
    /// <summary>
    /// For each occupied cell in turn, measures the same-coloured run through it along four lines:
    /// horizontal, vertical, the diagonal where column and row rise together, and the one where
    /// they move oppositely. Each run starts at the cell and extends up to eight cells each way,
    /// stopping at the first empty cell or other colour. The first run of five or more is removed
    /// and true returned, so one call clears at most one line.
    /// </summary>
    private static bool RemoveBalls()
    {
        foreach (ACL temp in CLstBusyCoord.LstC)
        {
            string color = temp.text;
            int column = (int)temp.n;
            int row = (int)temp.l;
            List<ACL> LstNeighbour = new List<ACL>();
            LstNeighbour.Add(SearchBallByCoord(column, row));
            if (IsNeighbour(color, column - 1, row))
            {
                LstNeighbour.Add(SearchBallByCoord(column - 1, row));
                if (IsNeighbour(color, column - 2, row))
                {
                    LstNeighbour.Add(SearchBallByCoord(column - 2, row));
                    if (IsNeighbour(color, column - 3, row))
                    {
                        LstNeighbour.Add(SearchBallByCoord(column - 3, row));
                        if (IsNeighbour(color, column - 4, row))
                        {
                            LstNeighbour.Add(SearchBallByCoord(column - 4, row));
                            if (IsNeighbour(color, column - 5, row))
                            {
                                LstNeighbour.Add(SearchBallByCoord(column - 5, row));
                                if (IsNeighbour(color, column - 6, row))
                                {
                                    LstNeighbour.Add(SearchBallByCoord(column - 6, row));
                                    if (IsNeighbour(color, column - 7, row))
                                    {
                                        LstNeighbour.Add(SearchBallByCoord(column - 7, row));
                                        if (IsNeighbour(color, column - 8, row))
                                        {
                                            LstNeighbour.Add(SearchBallByCoord(column - 8, row));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (IsNeighbour(color, column + 1, row))
            {
                LstNeighbour.Add(SearchBallByCoord(column + 1, row));
                if (IsNeighbour(color, column + 2, row))
                {
                    LstNeighbour.Add(SearchBallByCoord(column + 2, row));
                    if (IsNeighbour(color, column + 3, row))
                    {
                        LstNeighbour.Add(SearchBallByCoord(column + 3, row));
                        if (IsNeighbour(color, column + 4, row))
                        {
                            LstNeighbour.Add(SearchBallByCoord(column + 4, row));
                            if (IsNeighbour(color, column + 5, row))
                            {
                                LstNeighbour.Add(SearchBallByCoord(column + 5, row));
                                if (IsNeighbour(color, column + 6, row))
                                {
                                    LstNeighbour.Add(SearchBallByCoord(column + 6, row));
                                    if (IsNeighbour(color, column + 7, row))
                                    {
                                        LstNeighbour.Add(SearchBallByCoord(column + 7, row));
                                        if (IsNeighbour(color, column + 8, row))
                                        {
                                            LstNeighbour.Add(SearchBallByCoord(column + 8, row));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // More than four means at least five balls. Two matches to the left plus two to the
            // right give 1 + 2 + 2 = 5, which is cleared and scores 5.
            if (LstNeighbour.Count > 4)
            {
                RemoveNeighbour(LstNeighbour);
                // Returning at once is required: RemoveNeighbour has just removed entries from
                // CLstBusyCoord, and continuing this foreach over it would throw.
                return true;
            }
            // Each direction pair starts a fresh run from the same cell, so balls counted
            // horizontally never add to the vertical count.
            LstNeighbour.Clear();
            LstNeighbour.Add(SearchBallByCoord(column, row));
            if (IsNeighbour(color, column, row - 1))
            {
                LstNeighbour.Add(SearchBallByCoord(column, row - 1));
                if (IsNeighbour(color, column, row - 2))
                {
                    LstNeighbour.Add(SearchBallByCoord(column, row - 2));
                    if (IsNeighbour(color, column, row - 3))
                    {
                        LstNeighbour.Add(SearchBallByCoord(column, row - 3));
                        if (IsNeighbour(color, column, row - 4))
                        {
                            LstNeighbour.Add(SearchBallByCoord(column, row - 4));
                            if (IsNeighbour(color, column, row - 5))
                            {
                                LstNeighbour.Add(SearchBallByCoord(column, row - 5));
                                if (IsNeighbour(color, column, row - 6))
                                {
                                    LstNeighbour.Add(SearchBallByCoord(column, row - 6));
                                    if (IsNeighbour(color, column, row - 7))
                                    {
                                        LstNeighbour.Add(SearchBallByCoord(column, row - 7));
                                        if (IsNeighbour(color, column, row - 8))
                                        {
                                            LstNeighbour.Add(SearchBallByCoord(column, row - 8));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (IsNeighbour(color, column, row + 1))
            {
                LstNeighbour.Add(SearchBallByCoord(column, row + 1));
                if (IsNeighbour(color, column, row + 2))
                {
                    LstNeighbour.Add(SearchBallByCoord(column, row + 2));
                    if (IsNeighbour(color, column, row + 3))
                    {
                        LstNeighbour.Add(SearchBallByCoord(column, row + 3));
                        if (IsNeighbour(color, column, row + 4))
                        {
                            LstNeighbour.Add(SearchBallByCoord(column, row + 4));
                            if (IsNeighbour(color, column, row + 5))
                            {
                                LstNeighbour.Add(SearchBallByCoord(column, row + 5));
                                if (IsNeighbour(color, column, row + 6))
                                {
                                    LstNeighbour.Add(SearchBallByCoord(column, row + 6));
                                    if (IsNeighbour(color, column, row + 7))
                                    {
                                        LstNeighbour.Add(SearchBallByCoord(column, row + 7));
                                        if (IsNeighbour(color, column, row + 8))
                                        {
                                            LstNeighbour.Add(SearchBallByCoord(column, row + 8));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (LstNeighbour.Count > 4)
            {
                RemoveNeighbour(LstNeighbour);
                return true;
            }
            LstNeighbour.Clear();
            LstNeighbour.Add(SearchBallByCoord(column, row));
            // Diagonal where column and row change together: up-left, then down-right.
            if (IsNeighbour(color, column - 1, row - 1))
            {
                LstNeighbour.Add(SearchBallByCoord(column - 1, row - 1));
                if (IsNeighbour(color, column - 2, row - 2))
                {
                    LstNeighbour.Add(SearchBallByCoord(column - 2, row - 2));
                    if (IsNeighbour(color, column - 3, row - 3))
                    {
                        LstNeighbour.Add(SearchBallByCoord(column - 3, row - 3));
                        if (IsNeighbour(color, column - 4, row - 4))
                        {
                            LstNeighbour.Add(SearchBallByCoord(column - 4, row - 4));
                            if (IsNeighbour(color, column - 5, row - 5))
                            {
                                LstNeighbour.Add(SearchBallByCoord(column - 5, row - 5));
                                if (IsNeighbour(color, column - 6, row - 6))
                                {
                                    LstNeighbour.Add(SearchBallByCoord(column - 6, row - 6));
                                    if (IsNeighbour(color, column - 7, row - 7))
                                    {
                                        LstNeighbour.Add(SearchBallByCoord(column - 7, row - 7));
                                        if (IsNeighbour(color, column - 8, row - 8))
                                        {
                                            LstNeighbour.Add(SearchBallByCoord(column - 8, row - 8));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (IsNeighbour(color, column + 1, row + 1))
            {
                LstNeighbour.Add(SearchBallByCoord(column + 1, row + 1));
                if (IsNeighbour(color, column + 2, row + 2))
                {
                    LstNeighbour.Add(SearchBallByCoord(column + 2, row + 2));
                    if (IsNeighbour(color, column + 3, row + 3))
                    {
                        LstNeighbour.Add(SearchBallByCoord(column + 3, row + 3));
                        if (IsNeighbour(color, column + 4, row + 4))
                        {
                            LstNeighbour.Add(SearchBallByCoord(column + 4, row + 4));
                            if (IsNeighbour(color, column + 5, row + 5))
                            {
                                LstNeighbour.Add(SearchBallByCoord(column + 5, row + 5));
                                if (IsNeighbour(color, column + 6, row + 6))
                                {
                                    LstNeighbour.Add(SearchBallByCoord(column + 6, row + 6));
                                    if (IsNeighbour(color, column + 7, row + 7))
                                    {
                                        LstNeighbour.Add(SearchBallByCoord(column + 7, row + 7));
                                        if (IsNeighbour(color, column + 8, row + 8))
                                        {
                                            LstNeighbour.Add(SearchBallByCoord(column + 8, row + 8));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (LstNeighbour.Count > 4)
            {
                RemoveNeighbour(LstNeighbour);
                return true;
            }
            LstNeighbour.Clear();
            LstNeighbour.Add(SearchBallByCoord(column, row));
            // Opposite diagonal: column rises while row falls, then the reverse.
            if (IsNeighbour(color, column + 1, row - 1))
            {
                LstNeighbour.Add(SearchBallByCoord(column + 1, row - 1));
                if (IsNeighbour(color, column + 2, row - 2))
                {
                    LstNeighbour.Add(SearchBallByCoord(column + 2, row - 2));
                    if (IsNeighbour(color, column + 3, row - 3))
                    {
                        LstNeighbour.Add(SearchBallByCoord(column + 3, row - 3));
                        if (IsNeighbour(color, column + 4, row - 4))
                        {
                            LstNeighbour.Add(SearchBallByCoord(column + 4, row - 4));
                            if (IsNeighbour(color, column + 5, row - 5))
                            {
                                LstNeighbour.Add(SearchBallByCoord(column + 5, row - 5));
                                if (IsNeighbour(color, column + 6, row - 6))
                                {
                                    LstNeighbour.Add(SearchBallByCoord(column + 6, row - 6));
                                    if (IsNeighbour(color, column + 7, row - 7))
                                    {
                                        LstNeighbour.Add(SearchBallByCoord(column + 7, row - 7));
                                        if (IsNeighbour(color, column + 8, row - 8))
                                        {
                                            LstNeighbour.Add(SearchBallByCoord(column + 8, row - 8));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (IsNeighbour(color, column - 1, row + 1))
            {
                LstNeighbour.Add(SearchBallByCoord(column - 1, row + 1));
                if (IsNeighbour(color, column - 2, row + 2))
                {
                    LstNeighbour.Add(SearchBallByCoord(column - 2, row + 2));
                    if (IsNeighbour(color, column - 3, row + 3))
                    {
                        LstNeighbour.Add(SearchBallByCoord(column - 3, row + 3));
                        if (IsNeighbour(color, column - 4, row + 4))
                        {
                            LstNeighbour.Add(SearchBallByCoord(column - 4, row + 4));
                            if (IsNeighbour(color, column - 5, row + 5))
                            {
                                LstNeighbour.Add(SearchBallByCoord(column - 5, row + 5));
                                if (IsNeighbour(color, column - 6, row + 6))
                                {
                                    LstNeighbour.Add(SearchBallByCoord(column - 6, row + 6));
                                    if (IsNeighbour(color, column - 7, row + 7))
                                    {
                                        LstNeighbour.Add(SearchBallByCoord(column - 7, row + 7));
                                        if (IsNeighbour(color, column - 8, row + 8))
                                        {
                                            LstNeighbour.Add(SearchBallByCoord(column - 8, row + 8));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (LstNeighbour.Count > 4)
            {
                RemoveNeighbour(LstNeighbour);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Frees every cell of the run, sending its ball to the pool, then adds the run length to the
    /// score (+6 for a run of six) and redraws the digits.
    /// </summary>
    private static void RemoveNeighbour(List<ACL> LstNeighbour)
    {
        foreach (ACL temp in LstNeighbour)
        {
            RemoveBusyBallByCoord((int)temp.n, (int)temp.l);
        }
        count += LstNeighbour.Count;
        Count();
    }
    /// <summary>
    /// True when a busy cell at these coordinates has this colour; off-board coordinates never
    /// match, which ends runs at the edges.
    /// </summary>
    private static bool IsNeighbour(string color, int column, int row)
    {
        foreach (ACL temp in CLstBusyCoord.LstC)
        {
            if (temp.text == color && (int)temp.n == column && (int)temp.l == row)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Moves one cell from busy to free and parks its ball. The break right after Remove keeps the
    /// foreach from continuing over the changed list.
    /// </summary>
    private static void RemoveBusyBallByCoord(int column, int row)
    {
        foreach (ACL temp in CLstBusyCoord.LstC)
        {
            if ((int)temp.n == column && (int)temp.l == row)
            {
                CLstFreeCoord.C = new ACL { n = column, l = row };
                RemoveBallByCoord(column, row);
                CLstBusyCoord.LstC.Remove(temp);
                break;
            }
        }
    }
    /// <summary>
    /// Moves the ball only when SearchTarget finds a route of free cells; otherwise it returns
    /// false and nothing changes. StopJump must come before the new position is set, or it would
    /// put the ball back at its old resting position.
    /// </summary>
    private static bool MoveBall(ACL CBall)
    {
        int old_column = (int)CBall.n;
        int old_row = (int)CBall.l;
        if (!SearchTarget(old_column, old_row, targetColumn, targetRow))
        {
            return false;
        }
        StopJump();
        (CBall.k as GameObject).transform.position = new Vector3(xPanel + targetColumn * dPanel, yPanel - targetRow * dPanel, -2);
        CBall.n = targetColumn;
        CBall.l = targetRow;
        // Keeps the free and busy lists in step with the ball's new n and l.
        ChangeFreeBusy(CBall.t, old_column, old_row, targetColumn, targetRow);
        return true;
    }
    /// <summary>
    /// Searches a copy of the free list, because SearchPath deletes cells as it visits them.
    /// </summary>
    private static bool SearchTarget(int column, int row, int targetColumn, int targetRow)
    {
        return SearchPath(column, row, targetColumn, targetRow, new List<ACL>(CLstFreeCoord.LstC));
    }
    /// <summary>
    /// Depth-first search over free cells, trying right, down, left and up in that order. A cell
    /// leaves LstPath when entered, so it is never visited twice, and reaching the target succeeds
    /// only if the target is still free. Example: ball at (0,0), target (2,0), (1,0) free: right to
    /// (1,0), right to (2,0), true. A target equal to the ball's own busy cell is never free, so it
    /// fails.
    /// </summary>
    private static bool SearchPath(int column, int row, int targetColumn, int targetRow, List<ACL> LstPath)
    {
        if (column == targetColumn && row == targetRow)
        {
            return IsPath(column, row, LstPath);
        }
        RemoveFromPath(column, row, LstPath);
        if (IsPath(column + 1, row, LstPath))
        {
            if (SearchPath(column + 1, row, targetColumn, targetRow, LstPath))
            {
                return true;
            }
            else
            {
                RemoveFromPath(column + 1, row, LstPath);
            }
        }
        if (IsPath(column, row + 1, LstPath))
        {
            if (SearchPath(column, row + 1, targetColumn, targetRow, LstPath))
            {
                return true;
            }
            else
            {
                RemoveFromPath(column, row + 1, LstPath);
            }
        }
        if (IsPath(column - 1, row, LstPath))
        {
            if (SearchPath(column - 1, row, targetColumn, targetRow, LstPath))
            {
                return true;
            }
            else
            {
                RemoveFromPath(column - 1, row, LstPath);
            }
        }
        if (IsPath(column, row - 1, LstPath))
        {
            if (SearchPath(column, row - 1, targetColumn, targetRow, LstPath))
            {
                return true;
            }
            else
            {
                RemoveFromPath(column, row - 1, LstPath);
            }
        }
        return false;
    }
    /// <summary>
    /// Cells off the board are never in the list, which keeps the search inside columns and rows 0
    /// to 8.
    /// </summary>
    private static bool IsPath(int column, int row, List<ACL> LstPath)
    {
        foreach (ACL temp in LstPath)
        {
            if ((int)temp.n == column && (int)temp.l == row)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// break right after Remove avoids continuing the enumeration over the changed list.
    /// </summary>
    private static void RemoveFromPath(int column, int row, List<ACL> LstPath)
    {
        foreach (ACL temp in LstPath)
        {
            if ((int)temp.n == column && (int)temp.l == row)
            {
                LstPath.Remove(temp);
                break;
            }
        }
    }
    private static string GetRandomColor()
    {
        // With int arguments the upper bound is excluded, so nr runs 1 to 7 and each of the seven
        // colours is equally likely.
        int nr = UnityEngine.Random.Range(1, 8);
        if (nr == 1)
        {
            return "azure";
        }
        else if (nr == 2)
        {
            return "blue";
        }
        else if (nr == 3)
        {
            return "green";
        }
        else if (nr == 4)
        {
            return "brown";
        }
        else if (nr == 5)
        {
            return "yellow";
        }
        else if (nr == 6)
        {
            return "pink";
        }
        else
        {
            return "red";
        }
    }
    /// <summary>
    /// Tops the preview row up to three balls. The checks run in order, so with no previews all
    /// three are created, and with three none are.
    /// </summary>
    private static void CreateTitleBalls()
    {
        if (CLstTitleBall.LstC.Count < 1)
        {
            CLstTitleBall.C = FromHeapBall(new Vector3(-2, 2.53f, -1));
        }
        if (CLstTitleBall.LstC.Count < 2)
        {
            CLstTitleBall.C = FromHeapBall(new Vector3(-1, 2.53f, -1));
        }
        if (CLstTitleBall.LstC.Count < 3)
        {
            CLstTitleBall.C = FromHeapBall(new Vector3(0, 2.53f, -1));
        }
    }
    /// <summary>
    /// Drops the three previews one at a time, checking for a free cell before each. It returns
    /// false whenever none is left, including right after the third drop, which Stage2 treats as
    /// the end of the game.
    /// </summary>
    private static bool TitleBallsToPanel()
    {
        if (CLstFreeCoord.LstC.Count == 0)
        {
            return false;
        } 
        TitleBallToPanel();
        if (CLstFreeCoord.LstC.Count == 0)
        {
            return false;
        }
        TitleBallToPanel();
        if (CLstFreeCoord.LstC.Count == 0)
        {
            return false;
        }
        TitleBallToPanel();
        if (CLstFreeCoord.LstC.Count == 0)
        {
            return false;
        }
        return true;
    }
    private static void TitleBallToPanel()
    {
        // With int arguments the upper bound is excluded: 81 free cells give an index from 0 to
        // 80.
        int n = UnityEngine.Random.Range(0, CLstFreeCoord.LstC.Count);
        int column = (int)CLstFreeCoord.LstC[n].n;
        int row = (int)CLstFreeCoord.LstC[n].l;
        // Always the first preview; removing index 0 below moves the next preview into place for
        // the following call.
        ACL CBall = CLstTitleBall.LstC[0];
        CBall.n = column;
        CBall.l = row;
        string color = CBall.t;
        (CBall.k as GameObject).transform.position = new Vector3(xPanel + column * dPanel, yPanel - row * dPanel, -2);
        CLstBall.C = CBall;
        CLstTitleBall.LstC.RemoveAt(0);
        FromFreeToBusy(color, column, row);
    }
    /// <summary>
    /// Fills the free list with all 81 cells, row by row; the list is cleared first, so repeated
    /// calls never duplicate cells.
    /// </summary>
    private static void SetLstFreeCoord()
    {
        CLstFreeCoord.LstC.Clear();
        for (int row = 0; row <= maxRow; row++)
        {
            for (int column = 0; column <= maxColumn; column++)
            {
                CLstFreeCoord.C = new ACL { n = column, l = row };
            }
        }
    }
    private static void ClearLstBusyCoord()
    {
        CLstBusyCoord.LstC.Clear();
    }
    private static bool IsFreeCoord(int column, int row)
    {
        foreach (ACL temp in CLstFreeCoord.LstC)
        {
            if ((int)temp.n == column && (int)temp.l == row)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Moves one cell from free to busy with the given colour, returning right after Remove; a cell
    /// that is not free leaves both lists unchanged.
    /// </summary>
    private static void FromFreeToBusy(string color, int column, int row)
    {
        foreach (ACL temp in CLstFreeCoord.LstC)
        {
            if ((int)temp.n == column && (int)temp.l == row)
            {
                CLstBusyCoord.C = new ACL { text = color, n = column, l = row };
                CLstFreeCoord.LstC.Remove(temp);
                return;
            }
        }
    }
    /// <summary>
    /// Records a move: the target leaves the free list and the old cell leaves the busy list, each
    /// loop stopping at its Remove. Then the old cell is freed and the target marked busy with the
    /// ball's colour.
    /// </summary>
    private static void ChangeFreeBusy(string color, int old_column, int old_row, int new_column, int new_row)
    {
        foreach (ACL temp in CLstFreeCoord.LstC)
        {
            if ((int)temp.n == new_column && (int)temp.l == new_row)
            {
                CLstFreeCoord.LstC.Remove(temp); 
                break;
            }
        }

        foreach (ACL temp in CLstBusyCoord.LstC)
        {
            if ((int)temp.n == old_column && (int)temp.l == old_row)
            {
                CLstBusyCoord.LstC.Remove(temp);
                break;
            }
        }
        CLstFreeCoord.C = new ACL { n = old_column, l = old_row };
        CLstBusyCoord.C = new ACL { text = color, n = new_column, l = new_row };
    }
    /// <summary>
    /// Looks only at board balls, so preview and parked balls are never found; returns null when
    /// the name is absent.
    /// </summary>
    private static ACL SearchBallByName(string name)
    {
        foreach (ACL temp in CLstBall.LstC)
        {
            if (temp.text == name)
            {
                return temp;
            }
        }
        return null;
    }
    /// <summary>
    /// Parks the board ball at this cell and drops it from the board list; the caller keeps the
    /// coordinate lists in step.
    /// </summary>
    private static void RemoveBallByCoord(int column, int row)
    {
        foreach (ACL temp in CLstBall.LstC)
        {
            if ((int)temp.n == column && (int)temp.l == row)
            {
                ToHeapBall(temp);
                CLstBall.LstC.Remove(temp);
                break;
            }
        }
    }
    /// <summary>
    /// Returns null for an empty cell or for off-board coordinates.
    /// </summary>
    private static ACL SearchBallByCoord(int column, int row)
    {
        foreach (ACL temp in CLstBall.LstC)
        {
            if ((int)temp.n == column && (int)temp.l == row)
            {
                return temp;
            }
        }
        return null;
    }
    /// <summary>
    /// Requires an object named "Main Camera" and throws otherwise. The camera is made orthographic
    /// at a fixed position, which SetPanel and OnClickPanel depend on for their world-unit
    /// arithmetic.
    /// </summary>
    private static void InitCamera()
    {
        GameObject goCamera = GameObject.Find("Main Camera");
        if (goCamera == null)
        {
            throw new Exception("Camera is absent");
        }
        goCamera.isStatic = true;
        goCamera.transform.position = beginCamera;
        Camera camera = goCamera.GetComponent<Camera>();
        camera.orthographic = true;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = GO.Color_bg;
    }
}
