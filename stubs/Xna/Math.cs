// A stand-in for the XNA Framework 3.1.
using System;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(position.X * matrix.cos + position.Z * matrix.sin, position.Y,
                               position.Z * matrix.cos - position.X * matrix.sin);
        }
    }

    // Only a rotation about the Y axis is made, so only its cosine and sine are kept.
    public struct Matrix
    {
        internal float cos, sin;

        public static Matrix CreateRotationY(float radians)
        {
            return new Matrix { cos = MathF.Cos(radians), sin = MathF.Sin(radians) };
        }
    }

    public static class MathHelper
    {
        public static float ToRadians(float degrees)
        {
            return degrees * MathF.PI / 180;
        }
    }

    public struct Color
    {
        // Nothing is drawn, so the colour is not kept.
        public Color(byte r, byte g, byte b) { }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
    }

    public struct Rectangle
    {
        public int Width, Height;
    }
}
