namespace obroren
{
    /// <summary>
    /// constants for keys on the keypad
    /// </summary>
    public static class Keys
    {

        /// <summary>
        /// N number of periods
        /// </summary>
        public const string N = "11";

        /// <summary>
        /// I interest
        /// </summary>
        public const string I = "12";

        /// <summary>
        /// PV present value
        /// </summary>
        public const string PV = "13";

        /// <summary>
        /// PMT payment
        /// </summary>
        public const string PMT = "14";

        /// <summary>
        /// FV future value
        /// </summary>
        public const string FV = "15";

        /// <summary>
        /// chs change sign
        /// </summary>
        public const string CHS = "16";

        /// <summary>
        /// digit 7
        /// </summary>
        public const string SEVEN = "7";

        /// <summary>
        /// digit 8
        /// </summary>
        public const string EIGHT = "8";

        /// <summary>
        /// digit 9 
        /// </summary>
        public const string NINE = "9";

        /// <summary>
        /// divide by
        /// </summary>
        public const string DIV = "10";

        /// <summary>
        /// power of
        /// </summary>
        public const string yx = "21";

        /// <summary>
        /// 1 div by x (where x is the displayed value)
        /// </summary>
        public const string OneDIVbyX = "22";

        /// <summary>
        /// percentage of total
        /// </summary>
        public const string PerctT = "23";

        /// <summary>
        /// percentage change
        /// </summary>
        public const string DeltaPerct = "24";

        /// <summary>
        /// percentage
        /// </summary>
        public const string Perct = "25";

        /// <summary>
        /// enter exponent
        /// </summary>
        public const string EEX = "26";

        /// <summary>
        /// digit 4
        /// </summary>
        public const string  FOUR = "4";

        /// <summary>
        /// digit 5
        /// </summary>
        public const string FIVE = "5";

        /// <summary>
        /// digit 6
        /// </summary>
        public const string SIX = "6";

        /// <summary>
        /// multiple
        /// </summary>
        public const string MULTIPLY = "20";

        /// <summary>
        /// run/stop (R/S)
        /// </summary>
        public const string RDivByS = "31";

        /// <summary>
        /// single step - back step
        /// </summary>
        public const string SST = "32";

        /// <summary>
        /// rolldown
        /// </summary>
        public const string RDown = "33";

        /// <summary>
        /// x exchange with y
        /// </summary>
        public const string xy = "34";

        /// <summary>
        /// clear X
        /// </summary>
        public const string CLX = "35";

        /// <summary>
        /// enter
        /// </summary>
        public const string ENTER = "36";

        /// <summary>
        /// digit 1
        /// </summary>
        public const string ONE = "1";

        /// <summary>
        /// digit 2
        /// </summary>
        public const string TWO = "2";

        /// <summary>
        /// digit 3
        /// </summary>
        public const string THREE = "3";

        /// <summary>
        /// subtract
        /// </summary>
        public const string MINUS = "30";

        /// <summary>
        /// on
        /// </summary>
        public const string ON = "41";

        /// <summary>
        /// function key, mode of the keypad
        /// </summary>
        public const string f = "42";

        /// <summary>
        /// summa, alternative mode of the keypad
        /// </summary>
        public const string g = "43";

        /// <summary>
        /// store
        /// </summary>
        public const string STO = "44";

        /// <summary>
        /// recal
        /// </summary>
        public const string RCL = "45";

        /// <summary>
        /// digit zero
        /// </summary>
        public const string ZERO = "0";

        /// <summary>
        /// decimal point
        /// </summary>
        public const string DOT = "48";

        /// <summary>
        /// sigma + button
        /// </summary>
        public const string SIGMA = "49";

        /// <summary>
        /// plus sign
        /// </summary>
        public const string PLUS = "40";
    }

}
