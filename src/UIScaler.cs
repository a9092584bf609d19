using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales between the starting scale StartScale and StartScale * Size. It switches direction
/// within 0.025 of either end.
/// </summary>
public class UIScaler : MonoBehaviour 
{
    Image IMG;
    Transform TR;

    Vector3 StartScale;

    public float Size = 0.1f;
    public float Speed = 2;

    bool S;

    public bool Endless;

    float tim;

    public bool SinglePulseBool = false;
    bool Pulse_5 = false;
    bool Pulse_Single = false;

    public bool Shrink = false;

    float DistanceToStartScale;
    float DistanceToPulseScale;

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

            StartScale = transform.localScale;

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
        // Despite its name, Shrink true moves back toward the original scale StartScale.
        if (Shrink)
        {
            TR.localScale = Vector3.MoveTowards(TR.localScale, StartScale, Time.deltaTime * Speed);
        }
        else
        {
            TR.localScale = Vector3.MoveTowards(TR.localScale, StartScale * Size, Time.deltaTime * Speed);
        }

        DistanceToStartScale = Vector3.Distance(TR.localScale, StartScale);
        DistanceToPulseScale = Vector3.Distance(TR.localScale, StartScale * Size);

        if (DistanceToStartScale < 0.025f)
        {
            Shrink = false;
        }

        if (DistanceToPulseScale < 0.025f)
        {
            Shrink = true;
        }

        if (Pulse_5)
        {
            tim += Time.deltaTime;

            // Runs for at least 5 seconds and stops only when the scale is back near StartScale, so
            // it never freezes mid-pulse.
            if (tim > 5 && DistanceToStartScale < 0.025f)
            {
                tim = 0f;
                TR.localScale = StartScale;
                enabled = false;
            }
        }

        // Makes one trip down to StartScale * Size, then stops on the way back at StartScale.
        if (Pulse_Single)
        {
            if (DistanceToPulseScale < 0.025f)
            {
                SinglePulseBool = true;
            }

            if(SinglePulseBool && DistanceToStartScale < 0.025f)
            {
                TR.localScale = StartScale;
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
        TR.localScale = StartScale;
    }

    public void Pulse5()
    {
        Setup();

        if (TR == null)
            TR = transform;

        TR.localScale = StartScale;

        Pulse_5 = true;
        tim = 0f;

        enabled = true;
    }

    public void SinglePulse()
    {
        Setup();

        if(TR == null)
        TR = transform;

        TR.localScale = StartScale;

        Pulse_Single = true;
        tim = 0f;

        enabled = true;
    }
}
