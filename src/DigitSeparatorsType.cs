/*
 * Names the two digit-separator styles a number display can choose between.
 */
namespace obroren
{
    public enum DigitSeparatorsType
    {
        English,
        NoneEnglish
    }
}
