using System;

namespace obroren
{

    // http://www.codeproject.com/Articles/48018/Rounding-Decimal
    public static class MathExt
    {

        // The MidpointRounding enum specifies the behavior to be followed when rounding – either toEven (default) or AwayFromZero.
        // this allows us to round midway on an 'Away from Zero' basis, bypassing IEEE's use of default toEven behaviour
        public static decimal Round(decimal d, MidpointRounding mode)
        {
            // Rounds to a whole number.
            return Round(d, 0, mode);
        }

        public static decimal Round(decimal d, int decimals, MidpointRounding mode)
        {
            //if we are toEven behaviour, just return existing implemation of Round
            if (mode == MidpointRounding.ToEven) { return decimal.Round(d, decimals); }

            //first get the scaling factor for converting number into an int value
            decimal adjust = (decimal)Math.Pow(10, decimals);

            //next let's get the sign of the number.
            int sign = Math.Sign(d);
            
            //add .5 in the direction of the sign, then remove all fractional values
            return Decimal.Truncate(d * adjust + 0.5m * sign) / adjust;
        }
    }
}
