/*
 * Turns an arrow toward the next corner of a nav-mesh path to the current objective, and hides the
 * arrow while there is no target. Each frame, a point one unit below the arrow along the parent's
 * up and the target are both snapped to the nav mesh within 5 units. The path between them gives a
 * yaw-only heading, which is blended in with Slerp at speed times deltaTime.
 */
using System;
using UnityEngine;

public class Navigator : MonoBehaviour
{
    private void Update()
    {
        if (this.path == null)
        {
            this.path = new NavMeshPath();
        }
        if (ObjectiveManager.Target == null)
        {
            if (this.Arrow.activeSelf)
            {
                this.Arrow.SetActive(false);
                // This returns only on the frame the arrow is hidden; later frames with no target
                // do nothing.
                return;
            }
        }
        else
        {
            if (!this.Arrow.activeSelf)
            {
                this.Arrow.SetActive(true);
            }
            bool arrowOnNavMesh = NavMesh.SamplePosition(base.transform.position - base.transform.parent.up, out this.hitArrow, 5f, NavMesh.AllAreas);
            bool targetOnNavMesh = NavMesh.SamplePosition(ObjectiveManager.Target.position, out this.hitTarget, 5f, NavMesh.AllAreas);
            if (arrowOnNavMesh && targetOnNavMesh)
            {
                NavMesh.CalculatePath(this.hitArrow.position, this.hitTarget.position, NavMesh.AllAreas, this.path);
                // corners[0] is the start point, so corners[1] is the first point to head for. If
                // either sample or the path fails, the previous LookAt is kept, and pitch and roll
                // are dropped next.
                if (this.path.corners.Length > 1)
                {
                    this.LookAt = Quaternion.LookRotation(this.path.corners[1] - base.transform.position);
                    this.LookAt = Quaternion.Euler(0f, this.LookAt.eulerAngles.y, 0f);
                }
            }
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.LookAt, this.speed * Time.deltaTime);
        }
    }

    public GameObject Arrow;

    [Range(1f, 10f)]
    public float speed;

    private Quaternion LookAt;

    private NavMeshPath path;

    private NavMeshHit hitArrow;

    private NavMeshHit hitTarget;
}
