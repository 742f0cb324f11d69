using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	/// <summary>Starts scenes through the host as the commands do, and keeps the lines the game prints.</summary>
	public abstract class GameTest : IDisposable {
		protected readonly List<string> Lines = new List<string>();

		protected GameTest() { Engine.Output = Lines.Add; }
		public void Dispose() { Engine.Output = Console.WriteLine; }

		protected void Start(string scene = null) { Host.Start(scene); }

		/// <summary>Runs host command lines, as typed on standard input.</summary>
		protected void Run(params string[] commands) { foreach (string c in commands) Host.Execute(c); }

		protected bool Printed(string line) => Lines.Contains(line);
		protected int Count(string line) => Lines.Count(l => l == line);
		protected void NoException() => Assert.DoesNotContain(Lines, l => l.StartsWith("exception"));
	}
}
