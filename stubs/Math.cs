// Stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework): the vector, matrix and rectangle
// math, with only the members this project calls.
namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public static Vector2 UnitY { get { return new Vector2(0, 1); } }

        /// <summary>
        /// Scales the vector to length one; a zero vector becomes NaN, as in XNA.
        /// </summary>
        public void Normalize()
        {
            float length = (float)Math.Sqrt(X * X + Y * Y);
            X /= length;
            Y /= length;
        }

        public static float Distance(Vector2 value1, Vector2 value2)
        {
            float x = value1.X - value2.X, y = value1.Y - value2.Y;
            return (float)Math.Sqrt(x * x + y * y);
        }

        public static float Dot(Vector2 value1, Vector2 value2)
        {
            return value1.X * value2.X + value1.Y * value2.Y;
        }

        /// <summary>
        /// Unlike XNA, whose Transform also adds the matrix's M41 and M42 translation, this stub
        /// applies only the 2x2 part; for a matrix from CreateRotationZ, whose translation is zero
        /// in XNA, the result is the same.
        /// </summary>
        public static Vector2 Transform(Vector2 position, Matrix matrix)
        {
            return new Vector2(position.X * matrix.M11 + position.Y * matrix.M21,
                               position.X * matrix.M12 + position.Y * matrix.M22);
        }

        public static Vector2 operator +(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X + value2.X, value1.Y + value2.Y);
        }

        public static Vector2 operator -(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X - value2.X, value1.Y - value2.Y);
        }

        public static Vector2 operator *(Vector2 value, float scaleFactor)
        {
            return new Vector2(value.X * scaleFactor, value.Y * scaleFactor);
        }

        public static Vector2 operator *(float scaleFactor, Vector2 value)
        {
            return value * scaleFactor;
        }

        public static Vector2 operator /(Vector2 value, float divider)
        {
            return new Vector2(value.X / divider, value.Y / divider);
        }
    }

    /// <summary>
    /// Only the two-dimensional part of XNA's 4x4 matrix, which is all a rotation about Z moves.
    /// </summary>
    public struct Matrix
    {
        public float M11, M12, M21, M22;

        public static Matrix CreateRotationZ(float radians)
        {
            Matrix matrix = new Matrix();
            matrix.M11 = matrix.M22 = (float)Math.Cos(radians);
            matrix.M12 = (float)Math.Sin(radians);
            matrix.M21 = -matrix.M12;
            return matrix;
        }
    }

    public static class MathHelper
    {
        public static float ToRadians(float degrees)
        {
            return degrees * (float)(Math.PI / 180);
        }

        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }
    }

    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }
        public int Right { get { return X + Width; } }
        public Point Center { get { return new Point(X + Width / 2, Y + Height / 2); } }
    }
}
