/*
 * Runs in edit mode and builds, on demand, a table of hop counts between the child objects of this
 * object. The children are the nodes, and the links come from each node's Area.Links. BuildGraph
 * stores row i as the distances from Graph_Names[i] to every child, in child order. Find gives 0
 * for a node to itself and otherwise calls Branch. Branch returns 1 when the target is a direct
 * link; otherwise it returns 1 plus the smallest positive result from its links, not counting the
 * node it came from. iterator counts Branch calls.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class Graph_Builder : MonoBehaviour {

	[System.Serializable]
	public struct Entry{
	public List<GameObject> destination;
	public List<int>distance;
	}


	public List<GameObject> Graph_Names;
	
	public List<Entry> Graph;

	private List<GameObject>LoopProtector;
	private List<GameObject>LoopCount;
	public int LoopProtectionTreshold =2;
	

	private int _iterator;

	public int iterator{get{return _iterator;}}

	public void BuildGraph()
	{
		_iterator = 0;

		Graph_Names  = new List<GameObject>();

		Graph = new List<Entry>();

		LoopProtector = new List<GameObject>();
		LoopCount = new List<GameObject>();

		foreach(Transform t in this.gameObject.transform)
		{

			Graph_Names.Add(t.gameObject);
		}


		foreach(GameObject t in Graph_Names)
		{
			Entry e;
			e = new Entry();
			
			e.distance = new List<int>();
			e.destination = new List<GameObject>();
			foreach(Transform g in this.gameObject.transform)
			{
				
				// distance[j] and destination[j] pair up, in the same child order as Graph_Names.
				e.distance.Add(Find(t,g.gameObject));
				e.destination.Add(g.gameObject);				
			}
			
			Graph.Add(e);		
		}
	}


	int Find(GameObject source, GameObject destination)
	{
		LoopProtector.Clear ();

		if (source == destination) {
			return 0;		
			}	

		LoopProtector.Clear ();

		return Branch (source, destination, null);
	}

	int Branch(GameObject root, GameObject target, GameObject sender)
	{
		_iterator++;

		LoopCount.Clear ();

		// Counts how often this node was entered during the current Find; with threshold 2, the
		// fourth entry returns 0 and that path is dropped.
		LoopCount = LoopProtector.FindAll (delegate(GameObject Query) {
						return Query == root;
				});

		if (LoopCount.Count > LoopProtectionTreshold) {
						return 0;		
				}

		LoopProtector.Add (root);

		List<int> branch = new List<int>();
	
		Area SourceAspect = root.GetComponent<Area>();	

	
		foreach(GameObject g in SourceAspect.Links)
		{
			if(g == target)
			{

				return 1;			
			}
		}


		foreach(GameObject g in SourceAspect.Links)
		{


			if(g != sender)
			{
				int Result = Branch(g,target,root);
				if(Result > 0)
				{
					branch.Add(Result);
					
				}
			}
		}

		// If no link reaches the target, branch stays empty and the result is 999 + 1 = 1000.
		int temp= 999;



		foreach (int i in branch) {

			if(i < temp)
			{
				temp = i;		
			}				
			}
		
		return temp + 1;
	}
}
