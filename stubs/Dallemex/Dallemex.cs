// Stand-in for the Dallemex namespace (a library the game imports and does not use): a type makes the namespace exist.
namespace Dallemex
{
	static class Namespace { }
}
