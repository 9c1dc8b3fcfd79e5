/*
 * Names the two date-ordering choices, MDY and DMY.
 */
namespace obroren
{
    public enum DateFormat
    {
        MDY,
        DMY
    }
}
