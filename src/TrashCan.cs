/*
 * Slides the trash can in local space toward a show or hide position at two units per second. Show
 * and Hide change only the target.
 */
using UnityEngine;

public class TrashCan : MonoBehaviour 
{
    public static TrashCan Instance;

    public Vector3 ShowPosition;
    public Vector3 HidePosition;
    Vector3 Target;
    Transform Tr;

    void Awake()
    {
        Instance = this;

        Tr = transform;
        HideTrashCan();
    }

	void Update()
    {
        Tr.localPosition = Vector3.MoveTowards(Tr.localPosition, Target, Time.deltaTime * 2.0f);
    }
    
    public void ShowTrashCan()
    {
        Target = ShowPosition;
    }

    public void HideTrashCan()
    {
        Target = HidePosition;
    }

}
