// Stand-in for Prime31's P31RestKit namespace: imported by the game and unused; a type makes the namespace exist.
namespace P31RestKit
{
	static class Namespace { }
}
