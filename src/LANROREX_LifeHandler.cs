/*
 * Keeps an integer life count between 0 and iMaxLifes and raises events when lives are gained,
 * lost or run out. Subclasses override the virtual methods to react after each change.
 */
#region

using UnityEngine;

#endregion

public class LANROREX_LifeHandler : MonoBehaviour
{
    #region Life

    protected int iInitLife;
    public int iMaxLifes = 4;

    public int iRemainingLifes = 2;

    #endregion

    #region Start

    private void Start()
    {
        Init();
    }

    protected virtual void Init()
    {
        // This starting count is what ResetLife restores, without raising any event.
        iInitLife = iRemainingLifes;
    }

    #endregion

    #region Damage

    public virtual void GainLife(int _lifes)
    {
        iRemainingLifes += _lifes;
        // For example, with 3 lives and a maximum of 4, GainLife(2) gives 4; gainLife fires even
        // when no life was added.
        if (iRemainingLifes > iMaxLifes)
        {
            iRemainingLifes = iMaxLifes;
        }

        if (gainLife != null)
        {
            gainLife(this);
        }
    }

    public virtual void LoseLife(int _lifes)
    {
        // At zero nothing happens, so Die fires once per depletion. For example, with 2 lives
        // LoseLife(3) gives -1, which is clamped to 0; evtDie fires, then loseLife.
        if (iRemainingLifes == 0)
        {
            return;
        }

        iRemainingLifes -= _lifes;
        if (iRemainingLifes <= 0)
        {
            iRemainingLifes = 0;
            Die();
        }

        if (loseLife != null)
        {
            loseLife(this);
        }
    }

    #endregion

    #region Events

    public event LifeHandler evtDie;
    public event LifeHandler gainLife;
    public event LifeHandler loseLife;

    #endregion

    #region Public Methods

    public virtual void Die()
    {
        if (evtDie != null)
        {
            evtDie(this);
        }
    }

    public virtual void ResetLife()
    {
        iRemainingLifes = iInitLife;
    }

    #endregion

    #region Getter

    public bool isFullLife()
    {
        return (iRemainingLifes >= iMaxLifes);
    }

    #endregion
}
