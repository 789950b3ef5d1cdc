/*
 * Converts a distance and an angle in radians into X and Y offsets through cosine and sine;
 * instances come only from DeltaXYFromAngle.
 */
namespace Assets.Scripts.Util
{
    public class AngleHelper
    {
        public double X;
        public double Y;
        private AngleHelper() { }

        public static AngleHelper DeltaXYFromAngle(double Distance, double Angle)
        {
            AngleHelper Result = new AngleHelper();
            double dblX, dblY;
            dblX = Distance * System.Math.Cos(Angle);
            dblY = Distance * System.Math.Sin(Angle);
            Result.X = dblX;
            Result.Y = dblY;
            return Result;
        }
    }
}
