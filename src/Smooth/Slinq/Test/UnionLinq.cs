/*
 * Benchmark component that runs System.Linq Union with eq_1 over two shared tuple sets every
 * frame.
 */
using System.Linq;
using UnityEngine;
using Smooth.Algebraics;

namespace Smooth.Slinq.Test
{
	public class UnionLinq : MonoBehaviour
	{
		private void Update()
		{
			// Count forces the lazy Union to enumerate fully; the result is discarded.
			for (int iterations = 0; iterations < SlinqTest.loops; iterations++)
				SlinqTest.tuples1.Union(SlinqTest.tuples2, SlinqTest.eq_1).Count();
		}
	}
}
