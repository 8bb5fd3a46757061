/*
 * A Dictionary under another name; it adds no members of its own.
 */
using System.Collections.Generic;

public class Map<K, V> : Dictionary<K, V>
{
}
