/*
 * Runs one play session of a match-three board. Start resets shared static state and starts the
 * timers. Update then reads Escape and the pointer each frame: it selects a jewel, then an
 * adjacent one, and passes the pair to WaitToBack, which either fires a power-up combination or
 * makes a plain swap that is kept only if BackChecker finds a line. The board lives in the static
 * JewelSpawn.JewelList grid, walked here as 7 by 9; a kept swap updates that grid through ListSwap
 * and the jewels' X/Y through JewelSwap. Arcade mode drains GameState.time toward Lose unless Win
 * is called first; classic mode fills scorebar toward 5000 and then reloads the scene with the
 * next stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake by the first GameManager that finds it null. Because Unity's == treats a
    /// destroyed object as null, the instance in a freshly loaded scene replaces the one left from
    /// the previous scene.
    /// </summary>
    public static GameManager Instance;

    [Header("UI")]
    public GameObject Anchor;
    public GameObject UI_Pause;
    public GameObject UI_Lose;
    public GameObject UI_Win;
    public GameObject UI_Message;
    
    /// <summary>
    /// Indexed by GameState.Mode in Start, so it needs one entry for each mode value used.
    /// </summary>
    public GameObject[] Plasma;

    public UISprite BG_Play;    
    public GameObject BlackCamera;

    [Header("GAME PLAY")]
    private GameObject Pointer;
    private GameObject ObjPointer;
    public GameObject JewelSelected;
    public GameObject JewelMatch;
    public GameObject CellBorder;
    
    public GameObject NoMoreMove;
    /// <summary>
    /// Input cooldown after a swap. WaitToBack sets it, and Update clears it once clicktime has run
    /// down from 0.2 s, so clicks are ignored in between.
    /// </summary>
    private bool isMove;
    /// <summary>
    /// True while a first jewel is selected and the code is waiting for the pointer to reach a
    /// second one.
    /// </summary>
    private bool ishold;
    /// <summary>
    /// Makes the second pick be handled once per hold. It is cleared on every new first click.
    /// </summary>
    private bool isCheck;
    /// <summary>
    /// Latches so that the hint blink state is set once each time supportTime expires, not every
    /// frame afterwards.
    /// </summary>
    private bool isSP;
    /// <summary>
    /// Set by ShowWin and Lose. Update returns before its input handling when it is set, and only
    /// Start clears it again.
    /// </summary>
    private bool isLockClick;
    /// <summary>
    /// The hinted pair. Slot 0 being null means no hint is stored, which is what lets Supposter
    /// search again.
    /// </summary>
    private GameObject[] SupportObj = new GameObject[2];
    /// <summary>
    /// Scratch copies of local positions, truncated to int. Only JewelSwap reads them.
    /// </summary>
    private float obj1X = -1;
    private float obj2X = -1;
    private float obj1Y = -1;
    private float obj2Y = -1;   
    /// <summary>
    /// Seconds until the stored hint starts blinking. Start sets it to 7.5, and every frame with a
    /// jewel held resets it to 3.
    /// </summary>
    public static float supportTime = 3;
    private Supporter sp;
    /// <summary>
    /// Seconds until the next hint search. Start sets 5, each swap sets 1.5, a no-move pause sets
    /// 5, and ShowWin sets 100 to keep it far from zero during the win sequence.
    /// </summary>
    public static float supportTimeRp = 1.5f;
    
    [Header("PAUSE")]
    public GameObject btn_Restart;
    public static bool isPause;

    [Header("PLAY INFO")]
    public UILabel lbl_Score;
    public UILabel lbl_BestScore;
    public UILabel lbl_Level;
    public GameObject NumberLevel;
    public UISprite[] spr_NumberLevel;

    [Header("WIN")]
    private long score;
    public GameObject starwin;    
    public bool Starwin;
    public bool IsWin;
    public bool IsLose;        
    /// <summary>
    /// Classic progress. incscorepersecond raises it one point at a time and stops adding once it
    /// passes 5000.
    /// </summary>
    public long scorebar;
    /// <summary>
    /// Makes ScoreInc start ClassicUplevel only once per scene.
    /// </summary>
    private bool onetime;
    public UISlider TimeBar;
    /// <summary>
    /// Scale factor for TimeBar. In arcade it is 1 divided by the full time, so a full clock shows
    /// 1. In classic it is 0.0002, so 5000 points shows 1.
    /// </summary>
    private float value;
    /// <summary>
    /// Gates the countdowns and the hint timers. wait() sets it 5 s after Start, and pause, win and
    /// the no-move screen clear it.
    /// </summary>
    public bool isRun;
    public float time;
    public UILabel[] lbl_WinInfo;
    public UISprite[] spr_win_star;
    public GameObject JewelBonus;

    [Header("LOSE")]
    public UILabel[] lbl_LoseInfo;

    [Header("RATE")]
    public GameObject UI_RateUs;

    /// <summary>
    /// Cleared by ComboResetTicker unless isResetCombo was set false during the last 1.2 s window.
    /// </summary>
    public static int Combo;
    public GameObject Combo_Root;
    public GameObject Number_Root;
    public UISprite[] spr_Combo;

    private float clicktime = 0.2f;

    public static bool isResetCombo = true;
    private float ComboResetTime = 1.2f;

    /// <summary>
    /// Handle to the running DelayShowCombo, so that a newer combo stops the old fade before
    /// starting its own.
    /// </summary>
    private Coroutine comboRoutine;

    Vector3 vector_scale = new Vector3(1.2f, 1.2f, 1.2f);

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            // Random.Range with int bounds excludes the upper bound, so this picks BG_0 to BG_3.
            BG_Play.spriteName = "BG_" + (Random.Range(0, 4));
        }
    }

    /// <summary>
    /// Unity runs this Start as a coroutine. Everything before the yield happens in the first
    /// frame; respawning and UtilityProcess wait 1.8 s longer.
    /// </summary>
    IEnumerator Start()
    {
        GameState.scene = ObjectTag.PLAY;

        if (GameState.Mode == (int)PlayMode.SINGLE)
        {
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.ARCADE_LEVEL, GameState.currentPlayer.Level.ToString());            
        }
        else
        {
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.CLASSIC_LEVEL, GameState.currentPlayer.Name.ToString());            
        }

        StartCoroutine(OnLoading());

        // A pause sets the time scale to 0. Resetting it here keeps the WaitForSeconds calls below
        // from stalling.
        Time.timeScale = 1;

        // Gives the player 7.5 s before the first hint blinks; later holds shorten this to 3.
        supportTime = 7.5f;
        if (GameState.Mode == (int)PlayMode.SINGLE)
        {
            starwin = null;
            score = 0;
            Starwin = false;
        }
        // Refills the arcade clock. UtilityEditor gets a copy of the same value.
        GameState.time = GameState.TIMEPLAYER;
        UtilityEditor.time = GameState.time;
        IsWin = false;
        isPause = false;
        IsLose = false;
        isLockClick = false;
        // Effect counters are static, so they would carry over from the previous scene without
        // this reset.
        Effect.SetCount = 0;//reset so lan an 6 hang hoac cot
        Effect.bonusLighting = 0;

        StartCoroutine(UpdateLevel());
        sp = new Supporter();
        UtilityEditor.down = false;

        supportTimeRp = 5;
        onetime = false;
        if (GameState.Mode == (int)PlayMode.SINGLE) //arcade mode
        {
            // Example: with a TIMEPLAYER of 60, value is 1/60, and TimeBar.value = value * time
            // falls from 1 to 0 as the clock runs out.
            this.value = 1f / GameState.time;
            
        }
        else
        {
            TimeBar.value = 0;
            // 0.0002 × 5000 = 1, so the bar is full exactly when scorebar reaches the classic
            // threshold.
            this.value = 0.0002f;
            scorebar = 0;
        }

        GameState.score = 0;
        lbl_Score.text = GameState.score.ToString();

        //combo
        Combo = 0;
        // Runs for the whole life of this object, zeroing Combo on a 1.2 s beat.
        StartCoroutine(ComboResetTicker());
        // isRun stays false for 5 s, so neither the clock nor the hints run during the level
        // intro.
        StartCoroutine(wait());

        yield return new WaitForSeconds(1.8f);
        JewelSpawn.isRespawn = true;

        // UtilityProcess is enabled only after the 1.8 s delay. That gives JewelSpawn time to act
        // on isRespawn first.
        GetComponent<UtilityProcess>().enabled = true;
        Plasma[GameState.Mode].SetActive(true);
    }

    /// <summary>
    /// The branch order matters. Escape first closes the store, otherwise pauses, otherwise
    /// resumes. Board input and timers run only when the game is neither paused, won nor lost.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && StoreHandler.Instance.isOpen)
        {
            StoreHandler.Instance.OnCloseStore_Click();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !isPause && !IsLose && !IsWin)
        {
            isPause = true;
            isRun = false;
            UtilityEditor.down = true;
            StartCoroutine(WaitToPause());
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && isPause)
        {
            Sound.Instance.click();
            UtilityEditor.down = false;
            isPause = false;
            isRun = true;
            Time.timeScale = 1;
            TweenAlpha.Begin(UI_Pause, 0.15f, 0, 0);
        }
        else if (!isPause && !IsWin && !IsLose)
        {
            //Check = check rule 
            //anti-click
            //check su Click!
            if (isMove)
            {
                // The cooldown ticks down before the isLockClick check, so it still expires while
                // clicks are locked.
                if (clicktime > 0)
                {
                    clicktime -= Time.deltaTime;
                }
                if (clicktime <= 0)
                {
                    isMove = false;
                    clicktime = 0.2f;
                }
            }

            // This return also skips the hint timers and the countdown below, which freezes the
            // clock after a win or loss.
            if (isLockClick)
            {
                return;
            }

            if (!UtilityEditor.down && !isMove)
            {
                // A first pick is only possible when no selection exists and UtilityEditor.down is
                // false; pause, win, lose and the no-move screen set that flag.
                if (Input.GetMouseButtonDown(0) && !ishold && JewelSelected == null)
                {//case: chon dau tien
                    // CheckTouch returns whatever 2D collider is under the pointer, so the name
                    // tests below decide what was hit.
                    Pointer = CheckTouch(Input.mousePosition);

                    if (Pointer != null)
                    {//co chon!
                        //if game object is jewel
                        if (Pointer.name.Contains("Jewel"))
                        {
                            Jewel jew = Pointer.GetComponent<Jewel>();
                            if (!jew.isMove && !jew.isDestroy)
                            {
                                // Boosters take precedence over selection in this order: destroy,
                                // enchant, super. Each one spends a charge, clears its armed flag
                                // and returns without selecting the jewel.
                                if (BoosterHandler.Instance.isDestroy)//neu Booster phan huy thi day con chim ra khoi ABYSS ^.^
                                {
                                    Effect.Instance.SpawnEffect(Pointer.transform.position, EFFECT_TYPE.TIA, Pointer.GetComponent<Jewel>().type);
                                    jew.Destroying();
                                    BoosterHandler.Instance.number_destroy -= 1;
                                    BoosterHandler.Instance.isDestroy = false;
                                    return;
                                }
                                else if (BoosterHandler.Instance.isEnchant)
                                {
                                    // A jewel that already has any PowerUp is refused. The booster
                                    // stays armed and no charge is spent.
                                    if (jew.PowerUp != 0) return;
                                    Effect.Instance.SpawnEffect(Pointer.transform.position, EFFECT_TYPE.NO_1, Pointer.GetComponent<Jewel>().type);
                                    jew.DoPowerUp(1);
                                    Sound.Instance.boom();
                                    BoosterHandler.Instance.number_enchant -= 1;
                                    BoosterHandler.Instance.isEnchant = false;
                                    return;
                                }
                                else if (BoosterHandler.Instance.isSuper)
                                {
                                    if (jew.PowerUp != 0) return;
                                    Effect.Instance.SpawnEffect(Pointer.transform.position, EFFECT_TYPE.NO_1, Pointer.GetComponent<Jewel>().type);
                                    jew.DoPowerUp(9);
                                    Sound.Instance.boom();
                                    BoosterHandler.Instance.number_super -= 1;
                                    BoosterHandler.Instance.isSuper = false;
                                    return;
                                }
                                else
                                {
                                    // A normal selection: the cell border is shown and ishold
                                    // starts the second-pick phase on the following code path.
                                    JewelSelected = Pointer;
                                    AddSelectEffect(JewelSelected);
                                    ishold = true;
                                    Pointer = null;
                                }
                            }
                        }
                        else if (Pointer.name.Contains("Cell-") && BoosterHandler.Instance.isDestroy)//neu Booster phan huy thi day con chim ra khoi ABYSS ^.^
                        {
                            Effect.Instance.SpawnEffect(Pointer.transform.position, EFFECT_TYPE.TIA, 0);
                            Cell cell = Pointer.GetComponentInParent<Cell>();
                            cell.RemoveCellEffect();
                            BoosterHandler.Instance.number_destroy -= 1;
                            BoosterHandler.Instance.isDestroy = false;
                            return;
                        }
                        
                    }

                    // Reset after every first click, hit or miss, so that the next hold gets a
                    // fresh second-pick check.
                    isCheck = false;
                }

                //case: dang co chon!, dang chon thu 2
                if (ishold)
                {
                    //tg off support
                    supportTime = 3.0f;

                    // Clearing SupportObj here hides the current hint and lets the next search
                    // pick a new pair.
                    RemoveSupportEffect(SupportObj);

                    ObjPointer = CheckTouch(Input.mousePosition);

                    // Only a different jewel counts. Hovering over the selected jewel or a
                    // non-jewel collider keeps waiting.
                    if (ObjPointer != null && ObjPointer.name.Contains("Jewel") && JewelSelected != ObjPointer)
                    {
                        if (!isCheck)
                        {
                            isCheck = true;
                            JewelMatch = ObjPointer;
                            //check match
                            if (DistanceCheck(JewelSelected, JewelMatch))//true
                            {
                                //doi hai thang
                                //kiem tra
                                WaitToBack(JewelSelected, JewelMatch);
                            }
                            else
                            {
                                // A non-adjacent second jewel cancels the whole selection, and the
                                // player starts over with a new first click.
                                RemoveSelectEffect(JewelSelected);
                                JewelSelected = null;
                                JewelMatch = null;
                                isCheck = false;
                                ishold = false;
                            }
                            ishold = false;//bo chon = 2                                
                        }

                    }
                }
            }

            // The hint and mode timers run only on unpaused, undecided frames that were not
            // stopped by the lock above.
            SupposterTimeCountdown();
            if (isRun && GameState.Mode == (int)PlayMode.SINGLE)//arcade
                TimeCountdown();
            else if (isRun && GameState.Mode == (int)PlayMode.CLASSIC)
                ScoreInc();
        }
        
  
    }
    /// <summary>
    /// cho xuat hien con hien thi goi y
    /// duyet ma tran tim supporter
    /// </summary>
    void Supposter()
    {
        // Searches only when no hint is stored. If the search still leaves slot 0 null, arcade
        // shows the no-move screen and respawns the board, while classic ends the game.
        if (SupportObj[0] == null)
        {
            sp.SetVirtualJewel();
            SupportObj = sp.MoveSupportGameObject();
            if (SupportObj[0] == null)
            {
                if (GameState.Mode == (int)PlayMode.SINGLE)
                {
                    TweenAlpha.Begin(NoMoreMove, 0.15f, 1, 0);
                    StartCoroutine(waitnomove());
                    supportTimeRp = 5;
                }
                else
                {
                    Lose();
                }
            }
        }
    }

    /// <summary>
    /// Plays the hinted pair in the same order WaitToBack uses for a kept swap: grid first, then
    /// JewelProcessing, then X/Y. When the first jewel's type is 9, it first clears every jewel of
    /// the partner's type.
    /// </summary>
    void AutoPlay()
    {
        if (SupportObj[0] != null && SupportObj[1] != null)
        {
            if (SupportObj[0].GetComponent<Jewel>().type == 9)
            {
                StartCoroutine(UtilityEditor.DestroyAllType(SupportObj[1]));
                JewelSwap(SupportObj[0], SupportObj[1]);
                SupportObj[0].GetComponent<Jewel>().Destroying();
                SupportObj[1].GetComponent<Jewel>().Destroying();
            }
            ListSwap(SupportObj[0], SupportObj[1]);
            SupportObj[0].GetComponent<Jewel>().JewelProcessing();
            SupportObj[1].GetComponent<Jewel>().JewelProcessing();
            JewelSwap(SupportObj[0], SupportObj[1]);            
        }
    }

    //hoan doi vi tri luon project
    void JewelSwap(GameObject obj1, GameObject obj2)
    {
        this.obj1X = (int)obj1.transform.localPosition.x;
        this.obj2X = (int)obj2.transform.localPosition.x;
        this.obj1Y = (int)obj1.transform.localPosition.y;
        this.obj2Y = (int)obj2.transform.localPosition.y;

        obj1.GetComponent<Jewel>().X = (int)this.obj2X;
        obj2.GetComponent<Jewel>().X = (int)this.obj1X;

        //y - 2
        obj1.GetComponent<Jewel>().Y = (int)this.obj2Y;
        obj2.GetComponent<Jewel>().Y = (int)this.obj1Y;
    }

    /// <summary>
    /// Swaps the two grid slots and the PosMap values, so that JewelList[x, y] and each jewel's
    /// PosMap stay consistent. Example: jewels at (1, 4) and (2, 4) end up at (2, 4) and (1, 4).
    /// </summary>
    void ListSwap(GameObject obj1, GameObject obj2)
    {
        Vector2 pos1 = obj1.GetComponent<Jewel>().PosMap;
        Vector2 pos2 = obj2.GetComponent<Jewel>().PosMap;
        JewelSpawn.JewelList[(int)pos1.x, (int)pos1.y] = null;
        JewelSpawn.JewelList[(int)pos2.x, (int)pos2.y] = null;
        JewelSpawn.JewelList[(int)pos1.x, (int)pos1.y] = obj2;
        JewelSpawn.JewelList[(int)pos2.x, (int)pos2.y] = obj1;
        obj1.GetComponent<Jewel>().PosMap = pos2;
        obj2.GetComponent<Jewel>().PosMap = pos1;
    }

    /// <summary>
    /// True if any cell holds a jewel with a PowerUp above 0 other than 99. ShowWin loops on this
    /// until no such jewel is left.
    /// </summary>
    bool CheckPowerObject()
    {
        //7 8
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (JewelSpawn.JewelList[i, j] != null &&
                    JewelSpawn.JewelList[i, j].GetComponent<Jewel>().PowerUp != 99 &&
                    JewelSpawn.JewelList[i, j].GetComponent<Jewel>().PowerUp > 0)                
                {
                    return true;
                }
            }
        }
        return false;
    }

    GameObject CheckTouch(Vector3 mouseposition)
    {
        // Converts the screen point through the main camera and keeps x and y only for the 2D
        // overlap test. OverlapPoint is called twice, and the second call supplies the hit object.
        Vector3 tmp = Camera.main.ScreenToWorldPoint(mouseposition);
        Vector2 mousePos = new Vector2(tmp.x, tmp.y);
        if (Physics2D.OverlapPoint(mousePos))
        {
            return Physics2D.OverlapPoint(mousePos).gameObject;
        }
        return null;
    }

    /// <summary>
    /// Adjacency rule: both axis gaps must be under 2 and must differ from each other. (3,4)-(4,4)
    /// gives 1 and 0, so true. A diagonal (3,4)-(4,5) gives 1 and 1, so false. The same spot gives
    /// 0 and 0, so false. (3,4)-(5,4) has a gap of 2, so false.
    /// </summary>
    bool DistanceCheck(GameObject obj1, GameObject obj2)
    {
        if (obj1 != null && obj2 != null)
        {
            float x;
            x = Mathf.Abs(obj1.transform.localPosition.x - obj2.transform.localPosition.x);
            float y;
            y = Mathf.Abs(obj1.transform.localPosition.y - obj2.transform.localPosition.y);
            if (x < 2 && y < 2)
            {//2 x
                if ((x - y) != 0)
                {//
                    return true;
                }
                return false;
            }
            return false;
        }
        return false;
    }
    //obj1 giu co dinh lai, xem xet obj2
    //chi duoc tra ve true khi obj2 match voi obj1
    bool BackChecker(GameObject obj1, GameObject obj2)
    {
        //check jewel
        Vector2 j1pos = obj1.GetComponent<Jewel>().PosMap;
        // Runs JewelController's row and column checks for obj1's type at obj2's cell. Removing
        // both positions from the results leaves only the other jewels that would line up with
        // obj1.
        Vector2 j2pos = obj2.GetComponent<Jewel>().PosMap;
        int type1 = obj1.GetComponent<Jewel>().type;

        List<Vector2> temprow = JewelController.RowChecker(type1, (int)j2pos.y, (int)j2pos.x);
        List<Vector2> tempcolumn = JewelController.ColumnChecker(type1, (int)j2pos.x, (int)j2pos.y);

        temprow.Remove(j2pos);
        tempcolumn.Remove(j2pos);
        temprow.Remove(j1pos);
        tempcolumn.Remove(j1pos);

        // A result of exactly two jewels is kept only if d_cheker finds them close together.
        // Otherwise it is discarded and cannot count as a match.
        if (temprow.Count == 2)
        {
            if (!d_cheker(temprow))
            {
                temprow.Clear();
            }
        }

        if (tempcolumn.Count == 2)
        {
            if (!d_cheker(tempcolumn))
            {
                tempcolumn.Clear();
            }
        }

        // Two other jewels plus the moved one make at least three in a row or column. WaitToBack
        // calls this in both directions.
        if (temprow.Count >= 2 || tempcolumn.Count >= 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads only r[0] and r[1]; callers pass exactly two entries. (1,4) and (3,4) differ by 2, so
    /// true; (0,4) and (3,4) differ by 3, so false.
    /// </summary>
    bool d_cheker(List<Vector2> r)
    {
        Vector2 tmp = r[0];
        if (Mathf.Abs(tmp.x - r[1].x) <= 2 && Mathf.Abs(tmp.y - r[1].y) <= 2)
        {
            return true;
        }

        return false;
    }

    //remove hieu ung supporter
    void RemoveSupportEffect(GameObject[] obj)
    {
        // Sets animator state 100 on each slot's "Render" child and nulls the slot. Since
        // SupportObj is the array passed in, this clears the stored hint itself.
        if (obj[0] != null)
        {
            obj[0].transform.FindChild("Render").GetComponent<Animator>().SetInteger("state", 100);
            obj[0] = null;
        }

        if (obj[1] != null)
        {
            obj[1].transform.FindChild("Render").GetComponent<Animator>().SetInteger("state", 100);
            obj[1] = null;
        }
    }

    /// <summary>
    /// Takes a pooled CellBorder and parents it to the cell under the jewel's PosMap. The z of -1.1
    /// places it at its own depth within that cell.
    /// </summary>
    void AddSelectEffect(GameObject obj)
    {
        if (obj != null)
        {
            Vector2 pos = obj.GetComponent<Jewel>().PosMap;
            //1
            GameObject tmp;
            tmp = SimplePool.Spawn(CellBorder);
            tmp.name = CellBorder.name;
            tmp.transform.parent = CellScript.Cells[(int)pos.x, (int)pos.y].transform;
            tmp.transform.localPosition = new Vector3(0, 0, -1.1f);
        }
    }

    /// <summary>
    /// Despawns the cell's first child. The border must therefore be child 0 of that cell for the
    /// selection to be removed correctly.
    /// </summary>
    void RemoveSelectEffect(GameObject obj)
    {
        if (obj != null)
        {
            Vector2 pos;
            GameObject tmp = null;
            pos = obj.GetComponent<Jewel>().PosMap;
            if (CellScript.Cells[(int)pos.x, (int)pos.y].transform.childCount > 0)
            {
                tmp = CellScript.Cells[(int)pos.x, (int)pos.y].transform.GetChild(0).gameObject;
            }
            if (tmp != null)
            {
                SimplePool.Despawn(tmp);
            }            
        }
    }

    /// <summary>
    /// Adds arcade time gradually through inctimepersecond.
    /// </summary>
    public void timeinc(float _time)
    {
        if (!IsLose && !IsLose)
            StartCoroutine(inctimepersecond(_time));
    }

    /// <summary>
    /// After 0.5 s, adds 0.4 s to the clock every 0.01 s until _time has been used up. Example:
    /// _time = 2 gives five steps. The cap is tested before each step, so time can end up to 0.4
    /// above TIMEPLAYER.
    /// </summary>
    IEnumerator inctimepersecond(float _time)
    {
        yield return new WaitForSeconds(0.5f);
        float tmptime = _time;
        float dif = 0.4f;
        while (tmptime > 0)
        {
            yield return new WaitForSeconds(0.01f);            
            if (GameState.time < GameState.TIMEPLAYER)
            {
                GameState.time = GameState.time + dif;
            }
            tmptime -= dif;
        }

    }

    /// <summary>
    /// Two timers. supportTimeRp triggers a hint search once it is at or below 0 and spawning has
    /// started; it does not count down further while waiting for that. supportTime starts the blink
    /// when it runs out.
    /// </summary>
    void SupposterTimeCountdown()
    {
        if (isRun && supportTimeRp <= 0 && JewelSpawn.spawnStart)
        {
            Supposter();
        }
        else if (isRun)
        {
            supportTimeRp -= Time.deltaTime;
        }

        if (supportTime > 0 && isRun)
        {
            isSP = false;
            supportTime -= Time.deltaTime;
        }
        else if (!isSP && isRun)
        {
            isSP = true;
            // The blink targets the stored hint slots. The empty catch ignores the case where no
            // hint is stored and a slot is null.
            try
            {
                //nhap nhay
                SupportObj[0].transform.FindChild("Render").GetComponent<Animator>().SetInteger("state", 101);
                SupportObj[1].transform.FindChild("Render").GetComponent<Animator>().SetInteger("state", 101);
            }
            catch
            {

            }
        }
    }

    /// <summary>
    /// The bar is drawn from the time before this frame's decrement. Lose runs only once, because
    /// IsLose stops Update from reaching here again.
    /// </summary>
    void TimeCountdown()
    {
        TimeBar.value = this.value * GameState.time;
        GameState.time -= Time.deltaTime;
        time = GameState.time;
        if (GameState.time <= 0 && !IsWin)
        {
            isRun = false;
            Lose();
        }
    }

    

    IEnumerator wait()
    {
        yield return new WaitForSeconds(5);
        isRun = true;
    }

    void WaitToBack(GameObject obj1, GameObject obj2)
    {
        
        //RemoveSelectEffect
        RemoveSelectEffect(obj1);
        // Schedules a hint search 1.5 s after every swap attempt, so that a changed board gets a
        // fresh hint soon.
        supportTimeRp = 1.5f;

        // Starts the 0.2 s input cooldown that Update counts down.
        isMove = true;
        #region chim boom
        // The branches are tested in order, and the first pair of PowerUp values that matches
        // wins. Values 1, 2 or 3, and 9 have special combinations; everything else falls through
        // to the plain swap check at the end.
        if (obj1 != null && obj2 != null && obj1.GetComponent<Jewel>().PowerUp == 1 && obj2.GetComponent<Jewel>().PowerUp == 1)
        {
            UtilityEditor.DestroyAround_X2(obj2);
            JewelSwap(obj1, obj2);
        }
        else if (obj1 != null && obj2 != null && (obj1.GetComponent<Jewel>().PowerUp == 2 || obj1.GetComponent<Jewel>().PowerUp == 3)
                 && (obj2.GetComponent<Jewel>().PowerUp == 2 || obj2.GetComponent<Jewel>().PowerUp == 3))
        {
            // The PowerUp values are zeroed before the lighting call, which stops the two jewels
            // from also firing their single effects.
            obj1.GetComponent<Jewel>().PowerUp = 0;
            obj2.GetComponent<Jewel>().PowerUp = 0;

            Effect.Instance.SpawnEffect(obj2.transform.position, EFFECT_TYPE.NO_DOC, obj2.GetComponent<Jewel>().type);
            Effect.Instance.SpawnEffect(obj2.transform.position, EFFECT_TYPE.NO_NGANG, obj2.GetComponent<Jewel>().type);
            UtilityEditor.RowAndColumnLighting(obj2);

            JewelSwap(obj1, obj2);
        }
        else if (obj1 != null && obj2 != null && obj1.GetComponent<Jewel>().PowerUp == 1 && (obj2.GetComponent<Jewel>().PowerUp == 2 || obj2.GetComponent<Jewel>().PowerUp == 3)
                 || (obj1.GetComponent<Jewel>().PowerUp == 2 || obj1.GetComponent<Jewel>().PowerUp == 3) && obj2.GetComponent<Jewel>().PowerUp == 1)
        {
            obj1.GetComponent<Jewel>().PowerUp = 0;
            obj2.GetComponent<Jewel>().PowerUp = 0;

            UtilityEditor.RowAndColumnLighting_X3(obj2);
            int x,y;
            x= (int)obj2.transform.position.x;
            y = (int)obj2.transform.position.y;

            // Neighbour rows and columns come from obj2's truncated world position. Extra effects
            // spawn only inside the 0..6 and 0..8 range of the grid. Example: x = 0 gives xg = -1,
            // which is skipped.
            int xg = x - 1;
            int xb = x + 1;
            int yg = y - 1;
            int yb = y + 1;

            Effect.Instance.SpawnEffect(obj2.transform.position, EFFECT_TYPE.NO_DOC, obj2.GetComponent<Jewel>().type);
            Effect.Instance.SpawnEffect(obj2.transform.position, EFFECT_TYPE.NO_NGANG, obj2.GetComponent<Jewel>().type);

            if (xg >= 0)
            {
                Effect.Instance.SpawnEffect(new Vector3(xg, obj2.transform.position.y, -2), EFFECT_TYPE.NO_DOC, obj2.GetComponent<Jewel>().type);
            }

            if (xb <= 6)
            {
                Effect.Instance.SpawnEffect(new Vector3(xb, obj2.transform.position.y, -2), EFFECT_TYPE.NO_DOC, obj2.GetComponent<Jewel>().type);
            }
                       
            if (yg >= 0)
            {
                Effect.Instance.SpawnEffect(new Vector3(obj2.transform.position.x, yg, -2), EFFECT_TYPE.NO_NGANG, obj2.GetComponent<Jewel>().type);
            }

            if (yb <= 8)
            {
                Effect.Instance.SpawnEffect(new Vector3(obj2.transform.position.x, yb, -2), EFFECT_TYPE.NO_NGANG, obj2.GetComponent<Jewel>().type);
            }
            
            JewelSwap(obj1, obj2);
            
        }
        #endregion
        //2 cau vong
        else if (obj1 != null && obj2 != null && obj1.GetComponent<Jewel>().PowerUp == 9 && obj2.GetComponent<Jewel>().PowerUp == 9)
        {
            Sound.Instance.No_9();
            StartCoroutine(UtilityEditor.DestroyAll());

            JewelSwap(obj1, obj2);
            obj1.GetComponent<Jewel>().Destroying();
            obj2.GetComponent<Jewel>().Destroying();
        }
        else if (obj1 != null && obj2 != null && obj1.GetComponent<Jewel>().PowerUp == 9 && (obj2.GetComponent<Jewel>().PowerUp == 0 || obj2.GetComponent<Jewel>().PowerUp == 4))
        {
            Sound.Instance.No_9();
            StartCoroutine(UtilityEditor.DestroyAllType(obj2));
            JewelSwap(obj1, obj2);
            obj1.GetComponent<Jewel>().Destroying();
        }
        else if (obj1 != null && obj2 != null && (obj1.GetComponent<Jewel>().PowerUp == 0 || obj1.GetComponent<Jewel>().PowerUp == 4) && obj2.GetComponent<Jewel>().PowerUp == 9)
        {
            Sound.Instance.No_9();
            StartCoroutine(UtilityEditor.DestroyAllType(obj1));
            JewelSwap(obj1, obj2);
            obj2.GetComponent<Jewel>().Destroying();
        }
        else if (obj1 != null && obj2 != null && obj1.GetComponent<Jewel>().PowerUp == 9 && obj2.GetComponent<Jewel>().PowerUp == 1)
        {
            StartCoroutine(UtilityEditor.DestroyAllType_Power_Boom(obj2));
            JewelSwap(obj1, obj2);
            obj1.GetComponent<Jewel>().Destroying();
        }
        else if (obj1 != null && obj2 != null && obj1.GetComponent<Jewel>().PowerUp == 1 && obj2.GetComponent<Jewel>().PowerUp == 9)
        {
            StartCoroutine(UtilityEditor.DestroyAllType_Power_Boom(obj1));
            JewelSwap(obj1, obj2);
            obj2.GetComponent<Jewel>().Destroying();
        }
        else if (obj1 != null && obj2 != null && obj1.GetComponent<Jewel>().PowerUp == 9 && (obj2.GetComponent<Jewel>().PowerUp == 2 || obj2.GetComponent<Jewel>().PowerUp == 3))
        {
            StartCoroutine(UtilityEditor.DestroyAllType_Power_NgangDoc(obj2));
            JewelSwap(obj1, obj2);
            obj1.GetComponent<Jewel>().Destroying();
        }
        else if (obj1 != null && obj2 != null && (obj1.GetComponent<Jewel>().PowerUp == 2 || obj1.GetComponent<Jewel>().PowerUp == 3) && obj2.GetComponent<Jewel>().PowerUp == 9)
        {
            StartCoroutine(UtilityEditor.DestroyAllType_Power_NgangDoc(obj1));
            JewelSwap(obj1, obj2);
            obj2.GetComponent<Jewel>().Destroying();
        }
        else
        {
            // A plain swap is tried both ways. If either jewel would complete a line, the grid and
            // X/Y are swapped and both jewels are processed. Otherwise each jewel plays a move
            // animation toward the other's PosMap, and the grid is left unchanged.
            bool backc = BackChecker(obj1, obj2);
            bool backc2 = BackChecker(obj2, obj1);
            if (backc || backc2) //true
            {
                ListSwap(obj1, obj2);
                obj1.GetComponent<Jewel>().JewelProcessing();
                obj2.GetComponent<Jewel>().JewelProcessing();

                JewelSwap(obj1, obj2);

            }
            else
            {
                obj1.GetComponent<Jewel>().PlayMoveAnimation(obj2.GetComponent<Jewel>().PosMap);
                obj2.GetComponent<Jewel>().PlayMoveAnimation(obj1.GetComponent<Jewel>().PosMap);
                Sound.Instance.unSwap();
            }
        }
        // Every branch ends here, so the selection is fully released whatever the outcome.
        ishold = false;
        JewelSelected = null;
        JewelMatch = null;
    }

    /// <summary>
    /// In arcade, input and timers stop for 2.5 s while the no-move notice shows. The notice then
    /// fades, the board respawns, and play resumes 1 s later.
    /// </summary>
    IEnumerator waitnomove()
    {        
        RemoveSelectEffect(JewelSelected);
        if (GameState.Mode == (int)PlayMode.SINGLE)
        {
            UtilityEditor.down = true;
            isRun = false;
            yield return new WaitForSeconds(2.5f);
            TweenAlpha.Begin(NoMoreMove, 0.15f, 0, 0);
            JewelSpawn.isRespawn = true;
            yield return new WaitForSeconds(1f);
            isRun = true;
            UtilityEditor.down = false;
        }
        else
        {
            JewelSpawn.spawnStart = false;
        }        
    }

    /// <summary>
    /// Draws the classic bar until scorebar passes 5000. After that, onetime makes ClassicUplevel
    /// start only once.
    /// </summary>
    void ScoreInc()
    {
        //check score
        if (scorebar <= 5000)
        {
            TimeBar.value = this.value * scorebar;
        }
        else
        {
            if (!onetime)
            {
                onetime = true;
                StartCoroutine(ClassicUplevel());
            }
        }
    }

    public void scoreinc(long _score)
    {
        StartCoroutine(incscorepersecond(_score));
    }

    /// <summary>
    /// Adds one point every 0.02 s, so 100 points take about 2 s. Past 5000 the points are still
    /// counted off but no longer added, so scorebar stops at 5001.
    /// </summary>
    IEnumerator incscorepersecond(long _score)
    {
        long tmpscore = _score;
        long dif = 1;
        while (tmpscore > 0)
        {
            yield return new WaitForSeconds(0.02f);
            if (scorebar <= 5000)
            {
                scorebar = scorebar + dif;
            }
            tmpscore -= dif;
        }
    }

    /// <summary>
    /// Every 1.2 s, zeroes Combo unless something set isResetCombo to false in the meantime, then
    /// re-arms the flag.
    /// </summary>
    IEnumerator ComboResetTicker()
    {
        while (true)
        {
            yield return new WaitForSeconds(ComboResetTime);
            if (isResetCombo)
                Combo = 0;
            isResetCombo = true;
        }
    }

    IEnumerator OnLoading()
    {
        // Waiting for the end of the first frame lets the panels fade in from 0 after they have
        // been set up.
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, 0.5f, 1, 0);
        TweenAlpha.Begin(UI_Message, 0.5f, 1, 0);
        TweenAlpha.Begin(StoreHandler.Instance.UI_Booster, 0.5f, 1, 0);
    }

    IEnumerator WaitToPause()
    {
        yield return new WaitForEndOfFrame();
        Sound.Instance.click();
        TweenAlpha.Begin(UI_Pause, 0.15f, 1, 0);
        yield return new WaitForSeconds(0.15f);
        // Time scale is zeroed only after the fade has finished, and only if the game was not
        // resumed meanwhile. WaitForSeconds uses scaled time, so with a time scale of 0 the 0.15 s
        // fade could never be waited out.
        if (isPause)
            Time.timeScale = 0;
    }

    /// <summary>
    /// Fades out every panel while fading the black cover in, then loads the scene after the 0.5 s
    /// fade. The level, world and play loaders below differ only in the target scene.
    /// </summary>
    IEnumerator OnLoadingHome()
    {
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Pause, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Win, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Lose, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Message, 0.5f, 0, 0);
        TweenAlpha.Begin(BlackCamera, 0.5f, 1, 0);
        TweenAlpha.Begin(StoreHandler.Instance.UI_Booster, 0.5f, 0, 0);

        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadSceneAsync(ObjectTag.HOME);
    }

    IEnumerator OnLoadingLevel()
    {
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Pause, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Win, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Lose, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Message, 0.5f, 0, 0);
        TweenAlpha.Begin(BlackCamera, 0.5f, 1, 0);
        TweenAlpha.Begin(StoreHandler.Instance.UI_Booster, 0.5f, 0, 0);

        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadSceneAsync(ObjectTag.LEVEL);
    }

    IEnumerator OnLoadingWorld()
    {
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Pause, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Win, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Lose, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Message, 0.5f, 0, 0);
        TweenAlpha.Begin(BlackCamera, 0.5f, 1, 0);
        TweenAlpha.Begin(StoreHandler.Instance.UI_Booster, 0.5f, 0, 0);

        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadSceneAsync(ObjectTag.WORLD);
    }

    IEnumerator OnLoadingPlay()
    {
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Pause, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Win, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Lose, 0.5f, 0, 0);
        TweenAlpha.Begin(UI_Message, 0.5f, 0, 0);
        TweenAlpha.Begin(BlackCamera, 0.5f, 1, 0);
        TweenAlpha.Begin(StoreHandler.Instance.UI_Booster, 0.5f, 0, 0);

        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadSceneAsync(ObjectTag.PLAY);
    }

    #region Info Play
    public void UpdateScore()
    {
        lbl_Score.text = GameState.score.ToString();
    }
    #endregion

    #region Level Intro
    /// <summary>
    /// Splits Name into tens and units for the two digit sprites. Example: 27 gives "2" and "7",
    /// while 100 would give "10" and "0". In classic, the best score is stored in PlayerPrefs as a
    /// string and parsed back as long.
    /// </summary>
    public IEnumerator UpdateLevel()
    {
        //show level
        int chuc = GameState.currentPlayer.Name / 10;
        int dv = GameState.currentPlayer.Name % 10;

        if (GameState.Mode == (int)PlayMode.SINGLE)//arcade !
        {
            lbl_BestScore.text = GameState.currentPlayer.HightScore.ToString();
            lbl_Level.text = GameState.currentPlayer.Name.ToString();
        }
        else//classic!
        {
            //set pref hight score
            if (GameState.score > long.Parse(PlayerPrefs.GetString("ClassicHightScore", "0")))
            {
                PlayerPrefs.SetString("ClassicHightScore", GameState.score.ToString());
            }
            lbl_BestScore.text = PlayerPrefs.GetString("ClassicHightScore", "0");
            lbl_Level.text = GameState.currentPlayer.Name.ToString();
        }
        spr_NumberLevel[0].spriteName = chuc.ToString();
        spr_NumberLevel[1].spriteName = dv.ToString();

        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(NumberLevel, 0.5f, 1, 0);
        yield return new WaitForSeconds(1.5f);
        TweenAlpha.Begin(NumberLevel, 0.5f, 0, 0);
    }
    #endregion


    //show combo UI
    public void ShowCombo()
    {
        // Each 3 combo steps count as one shown combo, and only shown values above 1, meaning
        // Combo of 6 or more, appear. Example: Combo 7 shows "2" with the second sprite "none";
        // Combo 36 shows "1" and "2".
        int comboshow = Combo / 3;
        if (comboshow > 1)
        {
            if (comboshow < 10)
            {
                spr_Combo[0].spriteName = comboshow.ToString();
                spr_Combo[1].spriteName = "none";
            }
            else
            {
                spr_Combo[0].spriteName = (comboshow / 10).ToString();
                spr_Combo[1].spriteName = (comboshow % 10).ToString();
            }
            if (comboRoutine != null)
                StopCoroutine(comboRoutine);
            comboRoutine = StartCoroutine(DelayShowCombo());
        }
    }

    IEnumerator DelayShowCombo()
    {
        // Disables any running fade, so that the new fade-in is not overridden by an older one.
        if (Combo_Root.GetComponent<TweenAlpha>() != null)
        {
            Combo_Root.GetComponent<TweenAlpha>().enabled = false;
        }
        TweenAlpha.Begin(Combo_Root, 0.2f, 1, 0);

        yield return new WaitForSeconds(0.2f);
        DG.Tweening.ShortcutExtensions.DOShakePosition(Number_Root.transform, 0.7f, 20, 100, 90f, true);
        yield return new WaitForSeconds(0.7f);
        TweenAlpha.Begin(Combo_Root, 0.2f, 0, 0);
    }

    #region Win

    /// <summary>
    /// Level 297 is skipped entirely. Otherwise the best score and stars are raised, never lowered.
    /// DataPlayer is indexed by Level - 1 for this level, and index Level holds the next one, which
    /// is unlocked here.
    /// </summary>
    void SavePlayer()
    {
        if (GameState.currentPlayer.Level != 297)
        {
            if (GameState.currentPlayer.HightScore < score)
            {
                GameState.currentPlayer.HightScore = score;
            }
            int numStar = CalculateStar(score);
            if (GameState.currentPlayer.Stars < numStar)
            {
                GameState.currentPlayer.Stars = numStar;
            }
            GameState.DataPlayer[GameState.currentPlayer.Level - 1] = GameState.currentPlayer;
            // Loads the saved maps and writes this level's record. It then takes the map entry at
            // index Level, clears its Locked flag and writes it under Level + 1.
            PlayerPrefsSerializer prefs = new PlayerPrefsSerializer();
            prefs.Maps = prefs.LoadPref();
            prefs.Update(GameState.currentPlayer.Level, GameState.currentPlayer);
            Player tmp = prefs.Maps[GameState.currentPlayer.Level];
            tmp.Locked = false;
            if (GameState.currentPlayer.Level < 297)
            {
                prefs.Update(GameState.currentPlayer.Level + 1, tmp);
                GameState.DataPlayer[GameState.currentPlayer.Level].Locked = false;
            }
        }

    }

    /// <summary>
    /// Pausing and resuming mirror the Escape branches in Update. Time scale is set to 0 only in
    /// WaitToPause, after the fade.
    /// </summary>
    public void btn_Pause_Click()
    {
        Sound.Instance.click();
        if (!isPause && !IsLose && !IsWin)
        {
            isPause = true;
            isRun = false;
            UtilityEditor.down = true;
            StartCoroutine(WaitToPause());
        }
    }

    public void btn_Resume_Click()
    {
        Sound.Instance.click();
        UtilityEditor.down = false;
        isPause = false;
        isRun = true;
        Time.timeScale = 1;
        TweenAlpha.Begin(UI_Pause, 0.15f, 0, 0);
    }

    public void btn_Menu_Click()
    {
        // The time scale must be 1 before loading; the scene-loading coroutines wait with scaled
        // time and would stall while it is paused.
        Time.timeScale = 1;
        Sound.Instance.click();
        if (GameState.Mode == (int)PlayMode.SINGLE)
        {
            StartCoroutine(OnLoadingLevel());
        }
        else
        {
            StartCoroutine(OnLoadingHome());
        }

    }

    public void btn_Restart_Click()
    {
        if (GameState.Mode == (int)PlayMode.SINGLE)
        {
            Time.timeScale = 1;
            Sound.Instance.click();
            StartCoroutine(OnLoadingPlay());
        }
        else
        {
            // A classic restart builds a fresh stage with Name 1 and the stored best score, then
            // reloads the play scene.
            Time.timeScale = 1;
            Player stage = new Player();
            stage.HightScore = long.Parse(PlayerPrefs.GetString("ClassicHightScore", "0"));
            stage.Level = 0;
            stage.Name = 1;
            stage.Stars = 0;
            stage.Locked = false;
            GameState.currentPlayer = stage;
            GameState.Mode = (int)PlayMode.CLASSIC;
            GameState.score = 0;
            StartCoroutine(OnLoadingPlay());
        }
    }

    public void btn_Next_Click()
    {
        Sound.Instance.click();
        if (GameState.currentPlayer.Level != 297)
        {
            // nextLevel holds the current player's Name and currentLevel holds the Name at
            // DataPlayer index Level. When currentLevel is smaller (for example 1 < 30), the saved
            // WORLD counter goes up and the world scene loads; otherwise the next entry is played
            // directly.
            int nextLevel = GameState.currentPlayer.Name;
            int currentLevel = GameState.DataPlayer[GameState.currentPlayer.Level].Name;
            
            GameState.current_Level += 1;
            if (currentLevel < nextLevel)
            {
                PlayerPrefs.SetInt("WORLD", PlayerPrefs.GetInt("WORLD") + 1);
                PlayerPrefs.Save();
                StartCoroutine(OnLoadingWorld());
            }
            else
            {
                GameState.currentPlayer = GameState.DataPlayer[GameState.currentPlayer.Level];
                StartCoroutine(OnLoadingPlay());
            }
            
        }
        else
        {
            StartCoroutine(OnLoadingHome());
        }
    }

    public void btn_Rate_Click()
    {
        Sound.Instance.click();
        Application.OpenURL("market://details?id=com.example.jewelgalaxyquest");
    }

    public void btn_WatchVideo_Click()
    {
        Sound.Instance.click();
        AdMobHandler.Instance.OnShowRewardVideo();
    }

    /// <summary>
    /// Has no effect in classic mode or after a loss. Calling it again starts another ShowWin.
    /// </summary>
    public void Win()
    {
        if (GameState.Mode == (int)PlayMode.CLASSIC)
        {
            return;
        }
        if (!IsLose)
        {
            StartCoroutine(ShowWin());
        }
    }
    

    /// <summary>
    /// Locks input and stops the timers first. supportTimeRp is set to 100 so that no hint search
    /// starts during the bonus animation.
    /// </summary>
    IEnumerator ShowWin()
    {
        isLockClick = true;
        isRun = false;
        UtilityEditor.down = false;
        supportTimeRp = 100f;

       
        yield return new WaitForSeconds(1f);
        TweenAlpha.Begin(JewelBonus, 0.2f, 1, 0);
        TweenAlpha.Begin(JewelBonus, 0.2f, 1, 0);
        yield return new WaitForSeconds(1f);
        TweenAlpha.Begin(JewelBonus, 0.2f, 0, 0);
        ////cac chim sang len
        yield return new WaitForSeconds(0.2f);
        // One addLighting call per 20 whole seconds left. Example: 65.4 s gives 3 calls, 0.1 s
        // apart.
        int bonus = ((int)GameState.time / 20);
        if (bonus > 0)
        {
            for (int i = 0; i < bonus; i++)
            {
                UtilityEditor.addLighting();
                yield return new WaitForSeconds(0.1f);
            }
        }
        yield return new WaitForSeconds(1f);
        // Repeats full board passes until no power jewel is left, since destroying one can create
        // another. A type-9 jewel clears a random type in the range 0..5, one jewel every 0.15 s;
        // cells with a map value above 10 lose their effect, not their jewel.
        while (CheckPowerObject())
        {
            //7 8
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (JewelSpawn.JewelList[i, j] != null && JewelSpawn.JewelList[i, j].GetComponent<Jewel>().PowerUp != 99)
                    {
                        if (JewelSpawn.JewelList[i, j].GetComponent<Jewel>().PowerUp == 9)
                        {
                            JewelSpawn.JewelList[i, j].GetComponent<Jewel>().Destroying();

                            int _type = Random.Range(0, 6);
                            for (int jj = 0; jj < 9; jj++)
                            {
                                for (int ii = 0; ii < 7; ii++)
                                {
                                    if (JewelSpawn.JewelList[ii, jj] != null && JewelSpawn.JewelList[ii, jj].GetComponent<Jewel>().type == _type &&
                                        !JewelSpawn.JewelList[ii, jj].GetComponent<Jewel>().isMove)
                                    {
                                        GameObject tmp = JewelSpawn.JewelList[ii, jj];
                                        if (CellScript.map[ii, jj] > 10)
                                        {
                                            CellScript.Cells[ii, jj].GetComponent<Cell>().RemoveCellEffect();
                                        }
                                        else
                                        {
                                            JewelSpawn.JewelList[ii, jj].GetComponent<Jewel>().Destroying();
                                        }
                                        Effect.Instance.SpawnEffect(tmp.transform.position, EFFECT_TYPE.TIA, tmp.GetComponent<Jewel>().type);
                                        yield return new WaitForSeconds(0.15f);
                                    }
                                }
                            }
                            yield return new WaitForSeconds(1.3f);
                        }
                        else if (JewelSpawn.JewelList[i, j].GetComponent<Jewel>().PowerUp > 0)
                        {
                            JewelSpawn.JewelList[i, j].GetComponent<Jewel>().Destroying();
                            yield return new WaitForSeconds(1.3f);
                        }
                    }
                }
            }
        }
        
        yield return new WaitForSeconds(1f);


        UtilityEditor.down = true;
        IsWin = true;
        // The clock is frozen since isRun went false. Example: 40000 points with 45.7 s left gives
        // 40000 + 45 × 500 = 62500, which is 2 stars.
        score = GameState.score + ((int)GameState.time * 500);
        //APIManager
        if (APIManager.isLogin)
        {
            APIService.SetScore(APIManager.token, "A_L_" + GameState.currentPlayer.Level.ToString(), score.ToString());
        }

        lbl_WinInfo[0].text = score.ToString();
        // Shows the larger of the new score and the stored best. This comparison happens before
        // SavePlayer raises the stored value.
        if (GameState.currentPlayer.HightScore < score)
        {
            lbl_WinInfo[1].text = score.ToString();
        }
        else
        {
            lbl_WinInfo[1].text = GameState.currentPlayer.HightScore.ToString();
        }
        lbl_WinInfo[2].text = ((int)GameState.time * 500).ToString();
        SavePlayer();
        TweenAlpha.Begin(UI_Win, 0.4f, 1, 0);

        int numStar = CalculateStar(score);
        Sound.Instance.pass();
        StartCoroutine(ShowStar(numStar));
        APIService.Tracking(SystemInfo.deviceModel, TRACKING.ARCADE_LEVEL_DONE, GameState.currentPlayer.Level.ToString() + "/" + numStar.ToString());
        
        yield return new WaitForSeconds(0.3f);

        ShowRateUs();

        AdMobHandler.Instance.OnShowInterstitial();
    }

    /// <summary>
    /// Sets the three stars 0.5 s apart. The first num are lit, scaled to 1.2 and spun; the rest
    /// are set to off at normal size.
    /// </summary>
    IEnumerator ShowStar(int num)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 3; i++)
        {
            if (i < num)
            {
                spr_win_star[i].spriteName = "star_on";
                TweenScale.Begin(spr_win_star[i].gameObject, 0.5f, vector_scale);
                TweenRotation.Begin(spr_win_star[i].gameObject, 0.5f, Quaternion.Euler(new Vector3(0, 0, 359)));
            }
            else
            {
                spr_win_star[i].spriteName = "star_off";
                TweenScale.Begin(spr_win_star[i].gameObject, 0.2f, Vector3.one);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Stops spawning, reports the stage, clears every jewel on the board, then rebuilds the player
    /// record with Name + 1 and reloads the play scene.
    /// </summary>
    IEnumerator ClassicUplevel()
    {
        JewelSpawn.spawnStart = false;
        //APIManager
        if (APIManager.isLogin)
        {
            APIService.SetScore(APIManager.token, "C_L", GameState.currentPlayer.Name.ToString());            
        }
        APIService.Tracking(SystemInfo.deviceModel, TRACKING.CLASSIC_LEVEL_DONE, GameState.currentPlayer.Name.ToString());

        yield return new WaitForSeconds(0.5f);
        supportTimeRp = 5;
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (JewelSpawn.JewelList[i, j] != null)
                {
                    JewelSpawn.JewelList[i, j].GetComponent<Jewel>().Destroying();
                }
            }
        }
        yield return new WaitForSeconds(1.5f);
        AdMobHandler.Instance.OnShowInterstitial();

        //Restart 
        Player stage = new Player();
        stage.HightScore = long.Parse(PlayerPrefs.GetString("ClassicHightScore", "0"));
        stage.Level = 0;
        stage.Name = GameState.currentPlayer.Name + 1;
        stage.Stars = 0;
        stage.Locked = true;
        GameState.currentPlayer = stage;
        GameState.Mode = (int)PlayMode.CLASSIC;
        
        StartCoroutine(OnLoadingPlay());

    }

    /// <summary>
    /// The bounds are exclusive: 80000 exactly gives 2 stars and 60000 exactly gives 1. No score
    /// gives fewer than 1.
    /// </summary>
    int CalculateStar(long _score)
    {
        int numStar = 1;
        if (_score > 80000)
        {
            numStar = 3;
        }
        else if (_score > 60000)
        {
            numStar = 2;
        }
        else
        {
            numStar = 1;
        }

        return numStar;
    }


    #endregion

    #region lose
    //khi het thoi gian
    void Lose()
    {
        // IsLose stops Update's gameplay branch, and isLockClick also makes Win a no-op. In
        // classic, the best score is raised in PlayerPrefs before it is shown.
        IsLose = true;
        isLockClick = true;
        UtilityEditor.down = true;
        lbl_LoseInfo[0].text = GameState.score.ToString();
        if (GameState.Mode == (int)PlayMode.SINGLE)
        {
            lbl_LoseInfo[1].text = GameState.currentPlayer.HightScore.ToString();
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.ARCADE_LEVEL_LOSE, GameState.currentPlayer.Level.ToString());
        }
        else
        {
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.CLASSIC_LEVEL_LOSE, GameState.currentPlayer.Name.ToString());
            if (GameState.score > long.Parse(PlayerPrefs.GetString("ClassicHightScore", "0")))
            {
                PlayerPrefs.SetString("ClassicHightScore", GameState.score.ToString());
            }
            lbl_LoseInfo[1].text = PlayerPrefs.GetString("ClassicHightScore", "0");
        }
        TweenAlpha.Begin(UI_Lose, 0.15f, 1, 0);
        Sound.Instance.fail();
        AdMobHandler.Instance.OnShowInterstitial();
    }
    #endregion

    #region Rate Us

    /// <summary>
    /// Never shown again once rated. Otherwise the counter rises on each win and the panel appears
    /// on every sixth call, after which the counter restarts at 0.
    /// </summary>
    void ShowRateUs()
    {
        if (PlayerPrefs.GetInt("isRateUs", 0) == 1)
        {
            return;
        }

        GameState.countShowRate++;
        if (GameState.countShowRate > 5)
        {
            GameState.countShowRate = 0;
            TweenAlpha.Begin(UI_RateUs, 0.15f, 1, 0);
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.RATE_SHOW, string.Empty);
        }
    }

    public void btn_RateUs_Click()
    {
        APIService.Tracking(SystemInfo.deviceModel, TRACKING.RATE_CLICK, string.Empty);
        // Storing the flag makes ShowRateUs return early from then on.
        PlayerPrefs.SetInt("isRateUs", 1);
        PlayerPrefs.Save();
        TweenAlpha.Begin(UI_RateUs, 0.15f, 0, 0);
        Sound.Instance.click();
        Application.OpenURL("market://details?id=com.example.jewelgalaxy");
    }

    public void btn_CloseRateUs_Click()
    {
        // Closing only hides the panel, so the counter keeps running and the panel can appear
        // again.
        TweenAlpha.Begin(UI_RateUs, 0.15f, 0, 0);
    }

    #endregion
}
