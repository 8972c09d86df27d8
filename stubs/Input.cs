// Stand-in for Unity's input (UnityEngine): the host says which keys are held in each frame; no
// device is read. Axes are -1, 0 or 1 with no smoothing.
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Return, Space, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static KeyCode[] held = { }, before = { };

        internal static void Hold(params KeyCode[] keys)
        {
            before = held;
            held = keys;
        }

        static KeyCode[] Down => held.Except(before).ToArray();

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => Down.Length > 0;
        /// <summary>
        /// Gives only newly held letter keys, lowercase, in KeyCode order; Unity gives the
        /// characters typed, with their case.
        /// </summary>
        public static string inputString => string.Concat(Down.Where(k => k >= KeyCode.A).Select(k => k.ToString().ToLower()));

        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode key, KeyCode arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;
    }
}
