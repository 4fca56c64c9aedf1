// Stand-in for the touch input package (ControlFreak2.CF2Input): it hands on to the engine's
// Input.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        public static void ResetInputAxes()
        {
            Input.ResetInputAxes();
        }
    }
}
