/*
 * Holds a serializable two-float vector value whose x and y fields stay in declaration order in
 * memory.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenlaRen.GraphicsCore
{
    [StructLayout(LayoutKind.Sequential), Serializable]
    public struct NVector2D
    {
        public float x;
        public float y;
        public NVector2D(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

}
