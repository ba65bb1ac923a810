// Stand-in for Unity's CrossPlatformInputManager (Standard Assets): the on-screen stick sets an
// axis with SetAxis, the game reads it with GetAxis.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	}
}
