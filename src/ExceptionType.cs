/*
 * Enumerates error categories; the members take default ordinals, so MATHEMATICS is 0 and UNKNOWN
 * is 10.
 */
namespace obroren
{
    public enum ExceptionType
    {
        MATHEMATICS,                       //0
        STORAGE_REGISTER_OVERFLOW,
        STATISTICS,
        IRR_COMPLEX,
        MEMORY,
        COMPOUND_INTEREST,                //5
        STORAGE_REGISTERS,
        IRR_NOT_FOUND,
        CALENDAR,
        SERVICE,
        UNKNOWN
    }
}
