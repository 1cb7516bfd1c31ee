// Stand-in for the CnControls joystick plug-in: the host holds the stick by setting an axis.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// "Horizontal" or "Vertical": the value that the host set, 0 when untouched.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }
}
