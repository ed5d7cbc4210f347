/*
 * Callback signatures for node state changes, timeouts and log transfer progress, each keyed by
 * phyID.
 */
namespace CALLEMEX.JalviRen.Engine
{
    delegate void NodeStateChangedEventHandler(int phyID, NodeState newState);
    delegate void NodeTimeoutEventHandler(int phyID);
    delegate void NodeLogProgressEventHandler(int phyID, int percentage, int transmitted, int total, int duplicates);
}
