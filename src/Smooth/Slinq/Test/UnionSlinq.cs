/*
 * Benchmark component that runs the Slinq Union with eq_1 over the same shared tuple sets every
 * frame.
 */
using UnityEngine;
using Smooth.Algebraics;

namespace Smooth.Slinq.Test
{
	public class UnionSlinq : MonoBehaviour
	{
		private void Update()
		{
			// Count forces the Slinq chain to run; the result is discarded.
			for (int iterations = 0; iterations < SlinqTest.loops; iterations++)
				SlinqTest.tuples1.Slinq().Union(SlinqTest.tuples2.Slinq(), SlinqTest.eq_1).Count();
		}
	}
}
