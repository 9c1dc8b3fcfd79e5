/*
 * An exception carrying an ExceptionType code beside its message; getCode returns that type as an
 * int, and the parameterless constructor marks it UNKNOWN.
 */
using System;

namespace obroren
{
    public class CalculationException : Exception
    {
        private ExceptionType type;
        private string message;

        public CalculationException()
        {
            type = ExceptionType.UNKNOWN;
        }

        public CalculationException(ExceptionType e, string msg) : base(msg)
        {
            type = e;
            message = msg;
        }

        public string getMessage()
        {
            return message;
        }

        public int getCode()
        {
            return (int)type;
        }
    }
}
