/*
 * Comparison operators for alarms, each stored in one byte.
 */
namespace CALLEMEX.JalviRen.Data
{
    public enum AlarmOperatorEnum : byte
    {
        LessThan,
        LessThanEqualTo,
        Equal,
        NotEqual,
        GreaterThanEqualTo,
        GreaterThan
    }
}
