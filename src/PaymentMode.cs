/*
 * Two payment timing choices; the g-shifted seven key selects Begin.
 */
namespace obroren
{
    public enum PaymentMode
    {
        Begin,
        End
    }
}
