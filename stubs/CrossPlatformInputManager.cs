// Small replacement for the Standard Assets' CrossPlatformInputManager: reads the engine stand-in's Input, as its standalone input does.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Always reads Input, unlike the library on mobile, which reads its registered virtual buttons
    /// and axes.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        public static bool GetButton(string name) => Input.GetButton(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
        /// <summary>
        /// Tests share static state: Program, PlayerPrefs, Time.timeScale and
        /// Object_Gatherer.ammoNumber. Running them in parallel would mix their frames.
        /// </summary>
        public static bool GetButtonUp(string name) => Input.GetButtonUp(name);
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}
