using UnityEngine;

/// <summary>
/// Pans the main camera to one of its positions: the bowls on the left, the grill in the center,
/// the trays on the right.
/// </summary>
public class CameraHandler : MonoBehaviour
{
    public static CameraHandler Instance;

    public enum CameraPositions
    {
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// One target per CameraPositions value, in enum order.
    /// </summary>
    public Transform[] Positions;
    public float DefaultMoveTime = 0.5f;

    Vector3 Target;
    float Speed;

    void Awake()
    {
        Instance = this;
        Target = Camera.main.transform.position;
    }

    public void MoveCamera(CameraPositions Position)
    {
        MoveCamera(Position, DefaultMoveTime);
    }

    /// <summary>
    /// The pan takes Seconds; 0 moves the camera at once.
    /// </summary>
    public void MoveCamera(CameraPositions Position, float Seconds)
    {
        Target = Positions[(int)Position].position;
        Speed = Vector3.Distance(Camera.main.transform.position, Target) / Seconds;

        if (Seconds <= 0f)
        {
            Camera.main.transform.position = Target;
        }
    }

    void Update()
    {
        Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, Target, Time.deltaTime * Speed);
    }
}
