using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public static class TimeSpanLogger
	{
		/// <summary>
		/// A stack lets Begin/End pairs nest; each End closes the latest Begin.
		/// </summary>
		static Stack<float> loggingStarts = new Stack<float>();

		public static void Begin()
		{
			loggingStarts.Push(Time.realtimeSinceStartup);
		}

		public static void End(string whatWasMeasured)
		{
			// Pop throws if End is called without a matching Begin.
			float loggingStart = loggingStarts.Pop();
			float time = Time.realtimeSinceStartup;
			float timeSpan = time - loggingStart;

			// 10,000,000 ticks per second.
			TimeSpan t = new TimeSpan((long)(10000000f * timeSpan));
			// Spans under a millisecond are not logged.
			if( t.TotalMilliseconds < 1 )
			{
				return;
			}
			Debug.Log( "TimeSpanLogger: " + whatWasMeasured + " took " + t.Minutes + "m " + t.Seconds + "s " + t.Milliseconds + "ms" );
		}
	}
}
