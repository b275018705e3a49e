/*
 * A mutable value type for complex arithmetic on two public doubles. Its operators return new
 * values, and it adds polar helpers (magnitude, angle in radians or degrees, unit vector) and two
 * string forms. The | operator is built from the *, + and / operators.
 */
using System;


namespace MiscLib {

    public struct Complex {
        public double re;
        public double im;

        public Complex(double re, double im) {
            this.re = re;
            this.im = im;
        }

        public static Complex operator + (Complex c1, Complex c2) {
            return new Complex(c1.re + c2.re, c1.im + c2.im);
        }

        public static Complex operator - (Complex c1, Complex c2) {
            return new Complex(c1.re - c2.re, c1.im - c2.im);
        }

        public static Complex operator * (Complex c1, Complex c2) {
            return new Complex(c1.re * c2.re - c1.im * c2.im, c1.re * c2.im + c2.re * c1.im);
        }

        public static Complex operator * (double s, Complex c) {
            return new Complex(s * c.re, s * c.im);
        }

        public static Complex operator * (Complex c, double s) {
            return new Complex(s * c.re, s * c.im);
        }

        /// <summary>
        /// Multiplies c1 by the conjugate of c2, then divides by |c2|²; a zero divisor gives NaN or
        /// infinity in the parts, not an exception.
        /// </summary>
        public static Complex operator / (Complex c1, Complex c2) {
            double d2 = c2.re * c2.re + c2.im * c2.im;

            double re = c1.re * c2.re + c1.im * c2.im;

            double im = c1.im * c2.re - c1.re * c2.im;

            return new Complex(re / d2, im / d2);
        }

        public static Complex operator / (double s, Complex c2) {
            double d2 = c2.re * c2.re + c2.im * c2.im;
            return new Complex(s * c2.re / d2, -s * c2.im / d2);
        }

        public static Complex operator / (Complex c1, double s) {
            return new Complex(c1.re / s, c1.im / s);
        }

        /// <summary>
        /// Product over sum, (c1·c2)/(c1+c2); for 2+0i and 2+0i this gives 4/4 = 1.
        /// </summary>
        public static Complex operator | (Complex c1, Complex c2) {
            return (c1 * c2) / (c1 + c2);
        }

        public double DotProduct (Complex c) {
            return re * c.re + im * c.im;
        }

        /// <summary> magnitude</summary>
        public double Mag() {
            return Math.Sqrt(re * re + im * im);
        }

        /// <summary> phase angle</summary>
        public double Radians() {
            // Atan2 keeps the quadrant, so the result lies in -π..π; 0+1i gives π/2.
            return Math.Atan2(im, re);
        }

        public double Degrees() {
            return Radians() * 180 / Math.PI;
        }

        /// Normalize a complex number
        public Complex Norm() {
            // Zero is returned as is, because dividing by a zero magnitude would give NaN.
            if (re == 0.0 && im == 0.0) {
                return new Complex(0.0, 0.0);
            }
            double mag = Mag();
            return new Complex(re / mag, im / mag); 
        }

        /// return true is complex = 0 + 0j
        public bool EqualsZero() {
            return (re == 0.0 && im == 0.0); 
        }

        public override string ToString() {
            return String.Format("{0:0.000} + {1:0.000}i", re, im); 
        }

        public string ToString(string format) {
            string std = im.ToString(format);
            // A "+" is added unless the formatted imaginary part already starts with "-"; with
            // format "0.0", 1-2i gives "1.0-2.0i".
            if (std.Substring(0, 1) != "-") {
                std = "+" + std;
            }
            return re.ToString(format) + std + "i"; 
        }
    }
}
