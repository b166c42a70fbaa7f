/*
 * Builds a random difficulty curve, then thins and grades the scene's SpawnPoint objects with it.
 * GenerateLevel measures each point from the StartPoint-tagged object, maps that share of the
 * largest distance through HardnessOverDistance to a hardness, drops crowded neighbours and sets
 * each survivor's spawn limit. Awake runs the curve step first because the level step reads the
 * curve.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIDirector : MonoBehaviour
{
    public enum GenerationType
    {
        GenerateCurve,
        GenerateLevel,
        GenerateBoth
    }
    public AnimationCurve HardnessOverDistance;

    NavMeshHit starthit;
    NavMeshHit pointhit;

    public GenerationType Generate = GenerationType.GenerateBoth;
    [Tooltip("Bigger raduis cause zombie grouping")]
    public float searchRadius = 10f;
    
    [Tooltip("Increase group size")]
    public int maxNeighbors = 4;

    public List<SpawnPoint> Points = new List<SpawnPoint>();

    public void GenerateCurve()
    {
        // Eleven keys from 0 to 1 with fixed ends at 0.3 and 1; the key at 0.8, for example, lands
        // anywhere from 0.4 to 1.0.
        Keyframe[] steps = {
            new Keyframe(0, .3f),
            new Keyframe(.1f, Random.Range(-.1f,.5f) + .3f),
            new Keyframe(.2f, Random.Range(-0,.3f) + .3f),
            new Keyframe(.3f, Random.Range(0,.4f) + .4f),
            new Keyframe(.4f, Random.Range(0,.4f) + .6f),
            new Keyframe(.5f, Random.Range(0,.4f) + .6f), 
            new Keyframe(.6f, Random.Range(0,.3f) +.5f),
            new Keyframe(.7f, Random.Range(0,.1f) +.5f),
            new Keyframe(.8f, Random.Range(-.3f,.3f) +.7f),
            new Keyframe(.9f, Random.Range(0,.1f) + .7f),
            new Keyframe(1f, 1f),
        };
        HardnessOverDistance = new AnimationCurve(steps);
    }

    public void GenerateLevel(bool destroy = false)
    {
        Points.Clear();
        Points.AddRange(FindObjectsOfType<SpawnPoint>());
        GameObject startpoint = GameObject.FindGameObjectWithTag("StartPoint");


	    // Snaps the start onto the navmesh within 10 units; starthit.position is the origin for
	    // every distance below.
	    NavMesh.SamplePosition(startpoint.transform.position, out starthit, 10, NavMesh.AllAreas);

        // DistanceFromStart is the path distance as a share of the farthest point's, the curve's 0..1.
        float farthest = 0;
        for (int i = 0; i < Points.Count; i++)
            farthest = Mathf.Max(farthest, Points[i].MagnitudeFromStart = Mathf.Sqrt(Utils.NavMeshDistance(starthit.position, Points[i].transform.position)));

        for(int i =0;i <Points.Count; i++)
        {
            // Magnitudes 3, 6 and 12 give 0.25, 0.5 and 1; with no points or all at zero, every
            // share is 0.
            Points[i].DistanceFromStart = farthest > 0 ? Points[i].MagnitudeFromStart / farthest : 0;
            Points[i].Hardness = Mathf.Clamp(HardnessOverDistance.Evaluate(Points[i].DistanceFromStart), 0, 1);
            
            Points[i].MagnitudeFromStart = Mathf.Sqrt(Utils.NavMeshDistance(starthit.position, Points[i].transform.position));
        }

        // FoundPoints follow list order, so shuffling varies which point acts first and which
        // neighbours it keeps.
        Utils.Shuffle(ref Points);
        for (int i = 0; i < Points.Count; i++)
        {
            // Points removed here shrink the list while it is being walked, so the walk goes on
            // from the current point's new index.
            SpawnPoint current = Points[i];
            RemoveExtraPoints(ref Points, current, destroy);
            i = Points.IndexOf(current);

        }


        for (int i = 0; i < Points.Count; i++)
        {
            // Hardness 0.5 gives 3, hardness 1 gives 7, and anything under 1/7 still gives 1.
            Points[i].spawnlimit = Mathf.Max((int)(Points[i].Hardness * 7), 1);
        }
    }


    /// <summary>
    /// With GenerateLevel alone, the curve set in the inspector is used.
    /// </summary>
    private void Awake()
    {
        if (Generate == GenerationType.GenerateCurve || Generate == GenerationType.GenerateBoth)
        {
            GenerateCurve();
        }
        if (Generate == GenerationType.GenerateLevel || Generate == GenerationType.GenerateBoth)
        {
            GenerateLevel(true);
        }
    }

    /// <summary>
    /// Keeps the first (int)(maxNeighbors * Hardness) points within searchRadius of currentpoint,
    /// in list order, and removes the rest from the list. With maxNeighbors 4 and hardness 0.6 the
    /// cap is 2.4, so five neighbours are cut from index 2, keeping two. currentpoint itself is
    /// never removed here.
    /// </summary>
    void RemoveExtraPoints(ref List<SpawnPoint> points, SpawnPoint currentpoint, bool destroy = false)
    {
        var FoundPoints = points.FindAll(query =>
          Vector3.SqrMagnitude(query.transform.position - currentpoint.transform.position) < searchRadius * searchRadius &&
          query != currentpoint);
        if (FoundPoints.Count > maxNeighbors * currentpoint.Hardness)
        {
            for(int i= (int)( maxNeighbors * currentpoint.Hardness); i < FoundPoints.Count; i++)
            {
                points.Remove(FoundPoints[i]);
                if(destroy)
                {
                    // Removed points stay in the scene; with destroy they only lose their
                    // SphereCollider.
                    FoundPoints[i].gameObject.GetComponent<SphereCollider>().enabled = false;
                }
            }
        }
    }
}
