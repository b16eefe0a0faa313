/*
 * Declares an internal class with no members, visible only within its assembly.
 */
using Zenject;

internal class EmptyMarker
{
}
