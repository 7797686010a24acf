/*
 * Measures real elapsed time between paired Begin and End calls and logs spans of a millisecond or
 * more. A stack of start times lets measurements nest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public static class TimeSpanLogger
	{
		static Stack<float> loggingStarts = new Stack<float>();

		public static void Begin()
		{
			loggingStarts.Push(Time.realtimeSinceStartup);
		}

		public static void End(string whatWasMeasured)
		{
			// Pop throws if End is called without a matching Begin.
			float loggingStart = loggingStarts.Pop();
			float seconds = Time.realtimeSinceStartup - loggingStart;

			TimeSpan span = new TimeSpan((long)(TimeSpan.TicksPerSecond * seconds));
			// Spans under a millisecond are not logged.
			if( span.TotalMilliseconds < 1 )
			{
				return;
			}
			Debug.Log( "TimeSpanLogger: " + whatWasMeasured + " took " + span.Minutes + "m " + span.Seconds + "s " + span.Milliseconds + "ms" );
		}
	}
}
