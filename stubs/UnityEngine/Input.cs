// Stand-in for Unity's input manager (Input, KeyCode) over the OS keyboard of user32, and the loader of that library.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, End = 35, Home = 36,
        LeftArrow = 37, UpArrow = 38, RightArrow = 39, DownArrow = 40, Insert = 45, Delete = 46,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 112, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 160, RightShift = 161, LeftControl = 162
    }

    public static class Input
    {
        static bool[] s_Now = new bool[256], s_Before = new bool[256];

        [DllImport("user32.dll")]
        static extern short GetAsyncKeyState(int vKey);

        internal static void NewFrame()
        {
            (s_Before, s_Now) = (s_Now, s_Before);
            for (int k = 0; k < 256; k++)
            {
                s_Now[k] = (GetAsyncKeyState(k) & 0x8000) != 0;
            }
        }

        public static bool GetKey(KeyCode key) => s_Now[(int)key];

        public static bool GetKeyDown(KeyCode key) => s_Now[(int)key] && !s_Before[(int)key];

        public static bool GetKeyUp(KeyCode key) => !s_Now[(int)key] && s_Before[(int)key];

        public static float GetAxis(string axisName)
        {
            // Unknown axis names give 0 here, while Unity throws an ArgumentException. The value
            // also jumps straight to -1, 0 or 1, with none of the smoothing Unity's GetAxis
            // applies.
            return axisName == "Horizontal" ? Axis(KeyCode.A, KeyCode.D) : axisName == "MyHorizontal" ? Axis(KeyCode.J, KeyCode.L) : 0;
        }

        static float Axis(KeyCode minus, KeyCode plus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    static class User32Loader
    {
        [ModuleInitializer]
        internal static void Init()
        {
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, library) => library == "user32.dll" || library == "user32"
                ? NativeLibrary.Load(Path.Combine(Path.GetDirectoryName(typeof(Input).Assembly.Location), "libuser32.so"))
                : IntPtr.Zero;
        }
    }
}
