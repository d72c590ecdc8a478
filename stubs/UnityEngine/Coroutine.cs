// Stand-in for Unity's UnityEngine.Coroutine, YieldInstruction and WaitForSeconds (the engine is absent here),
// plus the coroutine scheduler that the frame loop runs after Update: yields of null (next frame),
// WaitForSeconds (scaled time: stalls while Time.timeScale is 0), a nested IEnumerator (runs to its end first),
// a Coroutine or AsyncOperation (waits until it is done).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;

		// what the coroutine waits for
		internal object m_Wait;
		internal double m_ResumeTime;
		internal int m_YieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_Stack.Push(routine);
		}
	}

	internal static class Coroutines
	{
		private static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			s_Running.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		internal static void Stop(Coroutine coroutine)
		{
			coroutine.m_Done = true;
			s_Running.Remove(coroutine);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in s_Running.ToArray())
			{
				if (ReferenceEquals(coroutine.m_Owner, owner))
				{
					Stop(coroutine);
				}
			}
		}

		// Runs the coroutine until its next yield that waits (or its end).
		private static void Step(Coroutine coroutine)
		{
			while (!coroutine.m_Done)
			{
				IEnumerator top = coroutine.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, coroutine.m_Owner);
					Stop(coroutine);
					return;
				}
				if (coroutine.m_Done)
				{
					return;
				}
				if (!moved)
				{
					coroutine.m_Stack.Pop();
					if (coroutine.m_Stack.Count == 0)
					{
						Stop(coroutine);
						ResumeWaiters(coroutine);
						return;
					}
					continue;
				}
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					coroutine.m_Stack.Push(nested);
					continue;
				}
				Coroutine awaited = current as Coroutine;
				if (awaited != null && awaited.m_Done)
				{
					continue;
				}
				coroutine.m_Wait = current;
				coroutine.m_YieldFrame = Time.frameCount;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
				{
					coroutine.m_ResumeTime = Time.s_Time + wait.m_Seconds;
				}
				return;
			}
		}

		// A coroutine that waits for a finished one goes on at once (yield return StartCoroutine(...)).
		private static void ResumeWaiters(Coroutine finished)
		{
			foreach (Coroutine waiter in s_Running.ToArray())
			{
				if (!waiter.m_Done && ReferenceEquals(waiter.m_Wait, finished) && Object.IsAlive(waiter.m_Owner))
				{
					Step(waiter);
				}
			}
		}

		private static bool IsReady(Coroutine coroutine)
		{
			if (coroutine.m_YieldFrame >= Time.frameCount)
			{
				return false;
			}
			object wait = coroutine.m_Wait;
			WaitForSeconds seconds = wait as WaitForSeconds;
			if (seconds != null)
			{
				return Time.s_Time + 1e-6 >= coroutine.m_ResumeTime;
			}
			Coroutine other = wait as Coroutine;
			if (other != null)
			{
				return other.m_Done;
			}
			AsyncOperation operation = wait as AsyncOperation;
			if (operation != null)
			{
				return operation.isDone;
			}
			return true;
		}

		// The frame loop's coroutine phase (after Update).
		internal static void RunPhase()
		{
			foreach (Coroutine coroutine in s_Running.ToArray())
			{
				if (coroutine.m_Done)
				{
					continue;
				}
				if (!Object.IsAlive(coroutine.m_Owner))
				{
					Stop(coroutine);
					continue;
				}
				if (IsReady(coroutine))
				{
					Step(coroutine);
				}
			}
		}
	}
}
