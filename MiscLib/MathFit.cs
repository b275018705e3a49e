/*
 * Least-squares curve fitting. PolyFit builds polynomial normal equations and hands them to
 * SolveMatrix, an in-place Gauss-Jordan elimination; Poly and PolyTransform evaluate the resulting
 * coefficients. For exponentials, QuickFitExp gets a first ratio p from a linear fit against
 * running sums. FitExp then refines p over five passes, each refitting a scale and an offset and
 * taking a Newton-style step. Failures surface only as a boolean out flag set by SolveMatrix.
 */
using MiscLib;
namespace MiscLib {
    /// <summary>
    /// math routines for polynomial or exponential curve fitting
    /// </summary>
    public class MathFit {

        public static void PolyFit(int num, double[] x, double[] y, out double[] sy, int deg, out bool FitError) {
            FitError = false;
            int i;
            int deg1 = deg + 1;
            // deg2 counts the power sums Σx^0..Σx^(2·deg) that the normal matrix needs; for deg 1
            // that is three sums for a 2×2 system.
            int deg2 = deg * 2 + 1;
            int j, k, m;
            double dtemp, dtemp1;
            double[] sx = new double[deg2];
            sy = new double[deg1];			// Solution vector
            var array = new double[deg1, deg1];		// Normal matrix

            for (i = 0; i < deg2; i++) {
                sx[i] = 0.0;
            }
            for (i = 0; i < deg1; i++) {
                sy[i] = 0.0;
            }

            // Calculate the matrix and the vector

            for (j = 0; j < num; j++) {
                dtemp = x[j];
                dtemp1 = 1.0; //temp variable for temporary value

                for (i = 0; i < deg2; i++) { // Matrix
                    sx[i] += dtemp1;
                    dtemp1 *= dtemp;
                }

                dtemp = x[j];
                dtemp1 = y[j];  // Y_Value

                for (i = 0; i < deg1; i++) { // Vector
                    sy[i] += dtemp1;
                    dtemp1 *= dtemp;
                }
            }

            for (k = 0; k < deg1; k++) {
                for (m = 0; m < deg1; m++) {
                    // Entry (k,m) of the normal matrix is Σx^(k+m), so the matrix is symmetric and
                    // each anti-diagonal repeats one power sum.
                    array[k, m] = sx[k + m];
                }
            }



            // Solution of the equation system

            SolveMatrix(ref array, ref sy, out FitError);

        }

        /// <summary>
        /// On success Mat is reduced to the identity and sy is overwritten with the solution. Rows
        /// are used in order without swapping, so a zero on the diagonal at any step throws, and
        /// the catch turns that, or any other exception, into DivError = true.
        /// </summary>
        public static void SolveMatrix(ref double[,] Mat, ref double[] sy, out bool DivError) {
            int i, j, k, z;
            int deg = sy.Length;
            DivError = false;
            try {
                for (j = 0; j < deg; j++) {
                    double dtemp = Mat[j, j];
                    if (dtemp == 0) { throw new System.DivideByZeroException(); }
                    for (z = 0; z < deg; z++) {
                        Mat[j, z] /= dtemp;
                    }
                    sy[j] /= dtemp;
                    double dtemp1 = sy[j];
                    // Clears column j from every other row using the already normalised row j, so
                    // no back-substitution is needed afterwards.
                    for (k = 0; k < deg; k++) {
                        if (k != j) {
                            dtemp = Mat[k, j];
                            for (i = 0; i < deg; i++) {
                                Mat[k, i] -= (dtemp * Mat[j, i]);
                            }
                            sy[k] -= (dtemp * dtemp1);
                        }
                    }
                }
            } catch {
                DivError = true;
            }
        }

        public static double Poly(double x, double[] co) {
            double y = 0.0;
            // Horner's rule with co[0] as the constant term, the order PolyFit returns; co =
            // {1,2,3} at x = 2 gives 3, then 8, then 17.
            for (int i = co.Length - 1; i >= 0; i--) {
                y = (y * x + co[i]);
            }
            return y;
        }

        public static void PolyTransform(double[] x, ref double[] y, int n, double[] co) {

            // For every x value, the function calculates the function value
            for (int i = 0; i < n; i++) {
                y[i] = Poly(x[i], co);
            }
        }

        /// <summary>
        /// Fit a sequence of data points as an exponential that decays from unity.
        /// </summary>
        /// <param name="num">number of points in the sequence</param>
        /// <param name="y">array of data points</param>
        /// <param name="FitError">returns true if an error occurred during the fit</param>
        /// <param name="p">think of this as Euler's number (2.71828...), this tau is a number calculated from the sequence</param>
        /// <param name="a1">multiplying factor</param>
        /// <param name="c">exponential gain</param>
        public static void FitExp(int num, double[] y, out bool FitError, out double p, out double a1, out double c) {

            QuickFitExp(num, y, out FitError,out p);
            
            a1 = 0;
            c = 0;
            if (FitError)
                return;

            // Each pass fits y[n] ≈ a1·p^(n+1) + c by linear least squares for the current p, then
            // moves p by the Newton step p − y1/y0, where y1 sums (n+1)·p^(n+1) times the residual
            // a1·p^(n+1) + c − y[n].
            for(int aa = 0;aa<5;aa++) {
	            double fb=1;
                double fc = 1;
                double fd = 0;
                double fe = 0;
                double ff = 0;
                double fg = 0;
                double fh = 0;
                double fi = 0;
                double fj = 0;
                double fk = 0;
                double fl = 0;
                double fm = 0;
                double fn = 0;
                double fo = 0;
                int nn;
                for(int n=0;n<num;n = nn) { nn = n + 1;
	                fd = nn * nn;
	                fb = fb * p;
	                fc = fb * fb;
	                fe = fe + fb;
	                ff = ff + fc;
	                fg = fg + nn * fb;
	                fh = fh + nn * fc;
	                fi = fi + fd * fb;
	                fj = fj + fd * fc;
	                fk = fk + y[n];
	                fl = fl + y[n] * fb;
	                fm = fm + nn * y[n] * fb;
	                fn = fn + fd * y[n] * fb;
                }
                fo = num * ff - fe * fe;
                // a1 and c solve the 2×2 normal equations for scale and offset in closed form; fo
                // is their determinant, and it is zero when every p^(n+1) is equal, for example at
                // p = 1.
                a1 = (num * fl - fk * fe) / fo;
                c = (fk * ff - fl * fe) / fo;
                double fya = (num * fm - fk * fg) / p;
	            double fyb = (num * fh - fe * fg) * 2 / p;
                double fyc = (2 * fk * fh * num * fh - fg * fl - fe * fm) / p;
	            double yd = ((fo * fya - (num * fl - fk * fe) * fyb) / (fo * fo));
                double yc = (fo * fyc - (fk * ff - fl * fe) * fyb) / (fo * fo);
	            double y0 = yd * fh + yc * fg + (2 * a1 * fj + c * fi - fn) / p;
                double y1 = a1 * fh + c * fg - fm;
                double fa = p - y1 / y0;
                // a1 is multiplied by this pass's p before p is replaced, so the returned a1
                // carries one factor of the last p used.
                a1 = a1 * p;
	            p = fa;
            }
        }

        /// <summary>
        /// Finds a first estimate of tau (p)
        /// </summary>
        public static void QuickFitExp(int num, double[] y, out bool FitError, out double p) {
            FitError = false;
            p = 0;

            double sum = 0.0;
            double[,] mat = new double[3, 3];
            double[] vec = new double[3];

            for (int i = 0; i < 3; i++) {
                vec[i] = 0.0;
                for (int j = 0; j < 3; j++) {
                    mat[i, j] = 0.0;
                }
            }

            // sum is the running total of y[0]..y[i], so each row regresses y[i] on that total,
            // the 1-based index i1 and a constant.
            for (int i = 0; i < num; i++) {
                int i1 = i + 1;
                sum += y[i];
                vec[0] += y[i] * sum;
                vec[1] += y[i] * i1;
                vec[2] += y[i];
                mat[0, 0] += sum * sum;
                mat[1, 0] += sum * i1;
                mat[2, 0] += sum;
                mat[1, 1] += i1 * i1;
                mat[2, 1] += i1;
            }

            // The normal matrix is symmetric, so the loop accumulates only the lower triangle and
            // it is mirrored here.
            mat[0, 1] = mat[1, 0];
            mat[0, 2] = mat[2, 0];
            mat[1, 2] = mat[2, 1];
            mat[2, 2] = num;

            SolveMatrix(ref mat, ref vec, out FitError);
            if (FitError) {
                return;
            }

            // For a geometric sequence with ratio p, y equals the running sum times (1 − 1/p) plus
            // a constant, so the first coefficient k gives p = 1/(1 − k); k = 0.5 gives p = 2.
            p = 1 / (1 - vec[0]);
        }
    }
}
