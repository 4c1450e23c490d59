// Stand-in for the Unity engine's player loop: the host program calls Host.Step to run one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) => m_seconds = seconds;
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSecondsRealtime(float time) => m_seconds = time;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new();
		internal Func<bool>? m_waitUntil;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	/// <summary>
	/// isBatchMode can be set here, while in Unity it is read-only and shows how the player was
	/// started.
	/// </summary>
	public static class Application
	{
		/// <summary>Set by the host: true for a headless (batch mode) run.</summary>
		public static bool isBatchMode { get; set; }
	}

	public static class Debug
	{
		public static void LogWarning(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Resources
	{
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.s_all.OfType<T>().Where(o => o).ToArray();
	}

	/// <summary>The frame loop that the host drives, one Step per frame.</summary>
	public static class Host
	{
		private static readonly List<MonoBehaviour> s_behaviours = new();
		private static readonly List<Coroutine> s_coroutines = new();
		private static readonly List<(float at, Action action)> s_scheduled = new();
		private static readonly Queue<Action> s_mainThread = new();

		/// <summary>Runs what other threads queued for the main thread (ISynchronizeInvoke).</summary>
		public static ISynchronizeInvoke MainThread { get; } = new MainThreadInvoker();

		/// <summary>Runs one frame: time advances by dt, then queued work, FixedUpdate, Update, coroutines.</summary>
		public static void Step(float dt = 0.02f)
		{
			// Unlike Unity, where deltaTime is scaled by timeScale, deltaTime here is the raw step
			// while Time.time advances by dt times timeScale. realtimeSinceStartup also follows dt
			// rather than the wall clock.
			Time.deltaTime = dt;
			Time.fixedDeltaTime = dt;
			Time.time += dt * Time.timeScale;
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;

			while (true)
			{
				Action? queued;
				lock (s_mainThread) queued = s_mainThread.Count > 0 ? s_mainThread.Dequeue() : null;
				if (queued == null) break;
				queued();
			}

			foreach (var due in s_scheduled.Where(s => s.at <= Time.time).ToList())
			{
				s_scheduled.Remove(due);
				due.action();
			}

			s_behaviours.RemoveAll(b => !b);
			foreach (var behaviour in s_behaviours.ToList())
			{
				if (!behaviour || !behaviour.isActiveAndEnabled || behaviour.m_started) continue;
				behaviour.m_started = true;
				Call(behaviour, "Start");
			}

			// FixedUpdate runs exactly once per Step here, whereas Unity runs it zero or more
			// times per frame to keep pace with fixedDeltaTime.
			foreach (var behaviour in s_behaviours.ToList())
				if (behaviour && behaviour.isActiveAndEnabled) Call(behaviour, "FixedUpdate");
			foreach (var behaviour in s_behaviours.ToList())
				if (behaviour && behaviour.isActiveAndEnabled) Call(behaviour, "Update");
			foreach (var behaviour in s_behaviours.ToList())
				if (behaviour && behaviour.isActiveAndEnabled) Call(behaviour, "LateUpdate");

			foreach (var coroutine in s_coroutines.ToList())
			{
				if (coroutine.m_waitUntil != null && !coroutine.m_waitUntil()) continue;
				Advance(coroutine);
			}

			s_coroutines.RemoveAll(c => c.m_done);
		}

		/// <summary>Steps frames for the given seconds of game time.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (float t = 0; t < seconds; t += dt) Step(dt);
		}

		internal static void Register(MonoBehaviour behaviour) => s_behaviours.Add(behaviour);

		internal static void Schedule(float at, Action action) => s_scheduled.Add((at, action));

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			s_coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		private static void Advance(Coroutine coroutine)
		{
			coroutine.m_waitUntil = null;
			while (!coroutine.m_done)
			{
				// Only a destroyed owner ends a coroutine here, while Unity also stops a
				// behaviour's coroutines when its GameObject is deactivated.
				if (!coroutine.m_owner || coroutine.m_stack.Count == 0)
				{
					coroutine.m_done = true;
					return;
				}

				IEnumerator top = coroutine.m_stack.Peek();
				if (!top.MoveNext())
				{
					coroutine.m_stack.Pop();
					continue;
				}

				switch (top.Current)
				{
					case WaitForSeconds w:
						float until = Time.time + w.m_seconds;
						coroutine.m_waitUntil = () => Time.time >= until;
						return;
					case WaitForSecondsRealtime w:
						float realUntil = Time.realtimeSinceStartup + w.m_seconds;
						coroutine.m_waitUntil = () => Time.realtimeSinceStartup >= realUntil;
						return;
					case Coroutine other:
						coroutine.m_waitUntil = () => other.m_done;
						return;
					case IEnumerator nested:
						coroutine.m_stack.Push(nested);
						continue;
					default:
						coroutine.m_waitUntil = () => true;
						return;
				}
			}
		}

		/// <summary>Calls a message method (Awake, Start, Update, ...) the way the engine does, by name.</summary>
		internal static void Call(object target, string method)
		{
			for (Type? t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var mi = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
					null, Type.EmptyTypes, null);
				if (mi == null) continue;
				try
				{
					mi.Invoke(target, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError($"Exception in {target.GetType().Name}.{method}: {e.InnerException}");
				}

				return;
			}
		}

		private sealed class MainThreadInvoker : ISynchronizeInvoke
		{
			public bool InvokeRequired => true;

			public IAsyncResult BeginInvoke(Delegate method, object?[]? args)
			{
				lock (s_mainThread) s_mainThread.Enqueue(() => method.DynamicInvoke(args));
				return new Done();
			}

			public object? EndInvoke(IAsyncResult result) => null;

			public object? Invoke(Delegate method, object?[]? args)
			{
				BeginInvoke(method, args);
				return null;
			}

			private sealed class Done : IAsyncResult
			{
				public object? AsyncState => null;
				public System.Threading.WaitHandle AsyncWaitHandle => new System.Threading.ManualResetEvent(true);
				public bool CompletedSynchronously => false;
				public bool IsCompleted => true;
			}
		}
	}
}
