/*
 * Shared constants: a default program line, scientific number format pattern, cash-flow minimum,
 * iteration limit and tolerance.
 */
using obroren;

namespace obroren
{
    public static class Constants
    {
        public const string PROG_DEFAULT_LINE = "43 33 00";
        public const string SCIENTIFIC_FORMAT_PATTERN =  "0.000000E-00";
        public const int MIN_NO_CASH_FLOW_PERIODS = 2;
        public const int MAX_ITERATIONS = 300;
		public const double TOLERANCE = 0.00000001;
    }
}
