/*
 * Holds a bare state machine: Update calls StateMethod every frame, and ChangeState maps a
 * GameManagerState value to its Enter method. On its first run, each Enter method replaces itself
 * with an empty per-frame method. None of the states does any work yet, so a state change only
 * changes which empty method runs. Start puts the machine in the waiting-for-level state.
 */
using UnityEngine;

public class LANROREX_GameManager : MonoBehaviour
{


    #region Enum

	public enum GameManagerState
	{		
		IDLE,
		WAITFORLEVELLOADED,
		STARTGAME,
		GAMERUNNING,
		GAMELOST,
		GAMEENDED,
		GAMERESULT,
	}

    #endregion


    #region Private Variables

	private delegate void	FState();
    FState                  StateMethod;

    #endregion


    #region Start

    void Awake()
    {
	}

	void Start()
    {
        StateMethod = EnterWaitForLevelLoaded;
	}

    #endregion


    #region Update

    void Update()
    {
        // There is no null check; this relies on Start having set StateMethod, and Unity runs
        // Start before the first Update.
        StateMethod();
	}

    #endregion


    #region State Change

    /// <summary>
    /// A value outside the enum matches no case and leaves the state unchanged. The chosen Enter
    /// method runs on the next Update, not during this call.
    /// </summary>
    public void ChangeState(GameManagerState _eState)
    {
        switch (_eState)
        {
            case GameManagerState.IDLE:
                StateMethod = EnterIdle;
                break;
            case GameManagerState.WAITFORLEVELLOADED:
                StateMethod = EnterWaitForLevelLoaded;
                break;
            case GameManagerState.STARTGAME:
                StateMethod = EnterStartGame;
                break;
            case GameManagerState.GAMERUNNING:
                StateMethod = EnterGameRunning;
                break;
            case GameManagerState.GAMELOST:
                StateMethod = EnterGameLost;
                break;
            case GameManagerState.GAMEENDED:
                StateMethod = EnterGameEnded;
                break;
            case GameManagerState.GAMERESULT:
                StateMethod = EnterGameResult;
                break;

        }
    }


    void EnterIdle()
    {
        StateMethod = Idle;
    }

    void Idle() { }


	void EnterWaitForLevelLoaded()
    {
        StateMethod = WaitForLevelLoaded;
    }

    void WaitForLevelLoaded() { }


    void EnterStartGame()
    {
        StateMethod = StartGame;
    }

    void StartGame() { }


    void EnterGameRunning()
    {
        StateMethod = GammeRunning;
    }

    void GammeRunning() { }


    void EnterGameLost()
    {
        StateMethod = GameLost;
    }

    void GameLost() { }


    void EnterGameEnded()
    {
        StateMethod = GameEnded;
    }

    void GameEnded() { }


    void EnterGameResult()
    {
        StateMethod = GameResult;
    }

    void GameResult() { }

    #endregion
}
