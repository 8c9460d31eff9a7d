/*
 * Lists three work modes, numbered 0 to 2 in declaration order.
 */
namespace MILETEC.Model
{
    public enum AutoThWorkMode : int
    {
        Increase,
        Cycle,
        Costum
    }
}
