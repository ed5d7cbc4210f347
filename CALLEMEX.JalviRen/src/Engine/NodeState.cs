/*
 * Node modes with explicit values 0 to 2, with Normal as 0.
 */
namespace CALLEMEX.JalviRen.Engine
{
    enum NodeState
    {
        Normal = 0,
        Diagnostics = 1,
        TxLog = 2,
    }
}
