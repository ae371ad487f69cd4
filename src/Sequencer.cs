// Level.cs imports this namespace; the sequencer node classes (SequencerGraph, SequencerNode, ...)
// are global and nothing is declared in it.
namespace Sequencer
{
}
