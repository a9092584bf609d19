using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales between the starting scale ls and ls * Size. It switches direction within 0.025 of either
/// end.
/// </summary>
public class UIScaler : MonoBehaviour 
{
    Image IMG;
    Transform TR;

    Vector3 ls;

    public float Size = 0.1f;
    public float Speed = 2;

    bool S;

    public bool Endless;

    float tim;

    public bool SinglePulseBool = false;
    bool Pulse_5 = false;
    bool Pulse_Single = false;

    public bool Shrink = false;

    float Dis1;
    float Dis2;

    bool SetupDone = false;

    void Awake()
    {
        Setup();
    }

    /// <summary>
    /// Guarded so it runs only once. The pulse methods call it too, in case they are used before
    /// Awake has run.
    /// </summary>
    void Setup()
    {
        if(!SetupDone)
        {
            TR = transform;

            IMG = GetComponent<Image>();

            ls = transform.localScale;

            // When Endless is off, Update only runs after Pulse5 or SinglePulse turns it on.
            if (!Endless)
            {
                enabled = false;
            }

            SetupDone = true;
        }
    }

    void Update()
    {
        // Despite its name, Shrink true moves back toward the original scale ls.
        if (Shrink)
        {
            TR.localScale = Vector3.MoveTowards(TR.localScale, ls, Time.deltaTime * Speed);
        }
        else
        {
            TR.localScale = Vector3.MoveTowards(TR.localScale, ls * Size, Time.deltaTime * Speed);
        }

        Dis1 = Vector3.Distance(TR.localScale, ls);
        Dis2 = Vector3.Distance(TR.localScale, ls * Size);

        if (Dis1 < 0.025f)
        {
            Shrink = false;
        }

        if (Dis2 < 0.025f)
        {
            Shrink = true;
        }

        if (Pulse_5)
        {
            tim += Time.deltaTime;

            // Runs for at least 5 seconds and stops only when the scale is back near ls, so it
            // never freezes mid-pulse.
            if (tim > 5 && Dis1 < 0.025f)
            {
                tim = 0f;
                TR.localScale = ls;
                enabled = false;
            }
        }

        // Makes one trip down to ls * Size, then stops on the way back at ls.
        if (Pulse_Single)
        {
            if (Dis2 < 0.025f)
            {
                SinglePulseBool = true;
            }

            if(SinglePulseBool && Dis1 < 0.025f)
            {
                TR.localScale = ls;
                Pulse_Single = false;
                SinglePulseBool = false;
                enabled = false;
            }
        }
    }

    /// <summary>
    /// Restores the original scale however the component gets disabled.
    /// </summary>
    void OnDisable()
    {
        TR.localScale = ls;
    }

    public void Pulse5()
    {
        Setup();

        if (TR == null)
            TR = transform;

        TR.localScale = ls;

        Pulse_5 = true;
        tim = 0f;

        enabled = true;
    }

    public void SinglePulse()
    {
        Setup();

        if(TR == null)
        TR = transform;

        TR.localScale = ls;

        Pulse_Single = true;
        tim = 0f;

        enabled = true;
    }
}
