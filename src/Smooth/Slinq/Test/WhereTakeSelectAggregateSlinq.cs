/*
 * Benchmark component that runs the same Where, Take, Select, Aggregate chain through Slinq every
 * frame.
 */
using UnityEngine;
using Smooth.Algebraics;

namespace Smooth.Slinq.Test
{
	public class WhereTakeSelectAggregateSlinq : MonoBehaviour
	{
		private void Update()
		{
			// The filters keep every element, so each stage handles the whole set, and Aggregate
			// drives the run.
			for (int iterations = 0; iterations < SlinqTest.loops; iterations++)
				SlinqTest.tuples1.Slinq().Where(t => true).Take(int.MaxValue).Select(t => t).Aggregate(0, (acc, t) => 0);
		}
	}
}
