/*
 * Turns the touch-GUI buttons, the on-screen joystick and the Escape key into its own events for
 * gameplay code. It stays in init until LANROREX_Game reports isReady, then binds to the game and
 * options panels and switches to run. Each frame, run sends the joystick axes and checks Escape.
 * The pause button moves it to an idle state, and the options close or resume button brings it
 * back to run.
 */
#region

using UnityEngine;

#endregion

public class LANROREX_Input : MonoBehaviour
{
    #region Variables

    public delegate void FState();

    private FState StateMethod;

    private LANROREX_VariableStore scrptVariableStore;
    private bool bMobile;

    public GameObject _leftJoystick;
    public GameObject _actionButton;

    private UIJoystick _leftJoystickScript;

    #endregion

    #region Start

    private void Awake()
    {
        Debug.Log("if TOUCH 1");
        // Fetched in Awake so the store is ready when Start reads bMobile.
        scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
    }

    private void Start()
    {
        StateMethod = init;
        bMobile = scrptVariableStore.bMobile;
    }

    #endregion

    #region Update

    private void Update()
    {
        if (StateMethod != null)
        {
            StateMethod();
        }
    }

    #endregion

    #region State

    private void init()
    {
        LANROREX_Game gameScript = scrptVariableStore.scrptGame;
        // Polled until the game screen exists and has run GameResume; only then is the game panel
        // built and its joystick available.
        if (gameScript != null && gameScript.isReady)
        {
            Debug.Log("if TOUCH 2");

            _leftJoystick = gameScript.getGuiGame();
            _leftJoystickScript = _leftJoystick.GetComponentInChildren<UIJoystick>();


            gameScript.getGame().evtBtnAction += ActionHandler;
            gameScript.getGame().evtBtnActionRelease += ActionReleaseHandler;
            gameScript.getGame().evtBtnFire += FireHandler;
            gameScript.getGame().evtBtnFireRelease += FireReleaseHandler;
            gameScript.getGame().evtBtnPause += PauseHandler;

            // Escape reaches the game panel's EscListener through EscButton, alongside any other
            // subscribers.
            EscButton += gameScript.getGame().EscListener;

            gameScript.getOption().evtBtnClose += ResumeHandler;
            gameScript.getOption().evtBtnResume += ResumeHandler;


            StateMethod = run;
        }
    }


    private void run()
    {
        CheckActionButton();
        CheckFireButton();
        CheckMove();

        // GetKeyDown is true only in the frame the key goes down, so one press raises EscButton
        // once.
        if (Input.GetKeyDown(KeyCode.Escape) && EscButton != null)
        {
            EscButton(this);
        }
    }


    private void pause()
    {
    }

    private void resume()
    {
        StateMethod = run;
    }

    #endregion

    #region Input Handlers

    private void ActionHandler(object sender)
    {
        if (ActionButton != null)
        {
            ActionButton(this);
        }
    }

    private void ActionReleaseHandler(object sender)
    {
        if (ActionButtonRelease != null)
        {
            ActionButtonRelease(this);
        }
    }

    private void FireHandler(object sender)
    {
        if (FireButton != null)
        {
            FireButton(this);
        }
    }

    private void FireReleaseHandler(object sender)
    {
        if (StopFireButton != null)
        {
            StopFireButton(this);
        }
    }

    private void PauseHandler(object sender)
    {
        // While paused, the joystick and Escape are not polled until ResumeHandler runs.
        StateMethod = pause;
    }

    private void ResumeHandler(object sender)
    {
        StateMethod = resume;
    }

    #endregion

    #region Check State

    private void CheckActionButton()
    {
    }

    private void CheckFireButton()
    {
    }

    private void CheckMove()
    {
        if (HorizontalMove != null)
        {
            // The stick is split into two events raised every frame, even when centred: a position
            // of (0.5, -0.2) gives (0.5, 0, 0) horizontally and (0, -0.2, 0) vertically.
            LANROREX_EventArgs args = new LANROREX_EventArgs(new Vector3(_leftJoystickScript.position.x, 0f, 0f));
            HorizontalMove(this, args);
        }

        if (VerticalMove != null)
        {
            LANROREX_EventArgs args = new LANROREX_EventArgs(new Vector3(0f, _leftJoystickScript.position.y, 0f));
            VerticalMove(this, args);
        }
    }

    #endregion

    #region Methods

    public int GetTouchNumber()
    {
        if (bMobile)
        {
            return Input.touchCount;
        }


        return Input.GetMouseButton(0) ? 1 : 0;
    }

    public bool GetIsTouch()
    {
        // On mobile this is true only for exactly one touch, so two fingers count as no touch.
        if (bMobile)
        {
            if (Input.touchCount == 1)
            {
                return true;
            }
            return false;
        }
        return (Input.GetMouseButton(0));
    }

    public Vector2 GetTouchBeginPosition()
    {
        if (bMobile)
        {
            // Returns the first touch in the Began phase this frame, or Vector2.zero if none
            // began.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    return Input.GetTouch(i).position;
                }
            }
            return Vector2.zero;
        }
        if (Input.GetMouseButtonDown(0))
        {
            return Input.mousePosition;
        }
        return Vector2.zero;
    }


    public Vector2 GetTouchEndPosition()
    {
        if (bMobile)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    return Input.GetTouch(i).position;
                }
            }
            return Vector2.zero;
        }
        if (Input.GetMouseButtonUp(0))
        {
            return Input.mousePosition;
        }
        return Vector2.zero;
    }

    #endregion


    #region Events

    public event ButtonHandler ActionButton;
    public event ButtonHandler ActionButtonRelease;
    public event ButtonHandler FireButton;
    public event ButtonHandler StopFireButton;
    public event MoveHandler HorizontalMove;
    public event MoveHandler VerticalMove;
    public event ButtonHandler EscButton;

    #endregion
}
