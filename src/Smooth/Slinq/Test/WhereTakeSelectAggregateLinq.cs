/*
 * Benchmark component that chains System.Linq Where, Take, Select and Aggregate over a shared
 * tuple set every frame.
 */
using UnityEngine;
using System.Linq;
using Smooth.Algebraics;

namespace Smooth.Slinq.Test
{
	public class WhereTakeSelectAggregateLinq : MonoBehaviour
	{
		private void Update()
		{
			// Where passes all, Take(int.MaxValue) keeps all and Select is identity, so every
			// element crosses each stage, and Aggregate drives the enumeration.
			for (int iterations = 0; iterations < SlinqTest.loops; iterations++)
				SlinqTest.tuples1.Where(t => true).Take(int.MaxValue).Select(t => t).Aggregate(0, (acc, t) => 0);
		}
	}
}
