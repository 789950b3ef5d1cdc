using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Util {
    /// <summary>
    /// Evaluates a Bézier curve of any degree over a list of control points and gets its tangent
    /// direction.
    /// </summary>
    public static class BezierHelper {

        //Bezier Parameter
        public static float Bernstein(int n, int m, float t) {
            // n is the point index and m the degree. Example: n = 1, m = 2, t = 0.5 gives 2 * 0.5
            // * 0.5 = 0.5.
            return (float)(Binomial(n, m) * System.Math.Pow(t, n) * System.Math.Pow(1 - t, m - n));
        }

        /// <summary>
        /// Builds m(m-1)...(m-n+1) over n!; n = 2, m = 4 gives 12 / 2 = 6.
        /// </summary>
        private static int Binomial(int n, int m) {
            int a = 1, b = 1;
            for (int i = 0; i < n; i++) {
                a *= (m - i);
                b *= (i + 1);
            }
            return a / b;
        }

        public static Vector2 Bezier(this List<Vector2> Vector2s, float t) {
            Vector2 News = Vector2.zero;
            for (int i = 0; i < Vector2s.Count; i++) {
                News += Bernstein(i, Vector2s.Count - 1, t) * Vector2s[i];
            }
            return News;
        }

        public static float BezierSlope(this List<Vector2> Vector2s, float t) {
            int Vector2s_Lenth = Vector2s.Count;
            // The curve through the last points minus the curve through the first points points
            // along the tangent at t.
            List<Vector2> L1 = Vector2s.GetRange(0, Vector2s_Lenth - 1), L2 = Vector2s.GetRange(1, Vector2s_Lenth - 1);
            Vector2 L3 = L2.Bezier(t) - L1.Bezier(t);
            return L3.Radian();
        }

        public static float Radian(this Vector2 v) {
            // Asin gives -π/2 to π/2, and a negative x is reflected: (-1, 1) gives π/4, then π -
            // π/4 = 3π/4.
            Vector2 models = v / Mathf.Pow(Mathf.Pow(v.x, 2) + Mathf.Pow(v.y, 2), 0.5f);
            float M1 = (float)System.Math.Asin(models.y);
            if (models.x < 0) {
                M1 = (models.y > 0 ? 1 : -1) * Mathf.PI - M1;
            }
            return M1;
        }

        public static float Angle(this Vector2 v) {
            return Radian(v) * 180 / Mathf.PI;
        }
    }
}
