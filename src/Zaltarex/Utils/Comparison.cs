/*
 * Names five relational comparison kinds that callers can select between.
 */
namespace Zaltarex.Utils
{
    public enum Comparison
    {
        LessThan,
        LessThanOrEqual,
        Equal,
        GreaterThan,
        GreaterThanOrEqual

    }
}
