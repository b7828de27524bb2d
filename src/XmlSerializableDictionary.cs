using System.Collections.Generic;

/// <summary>
/// The dictionary AllGameTexts builds its text and font lookups in; it is filled with Add after
/// Clear and read through the indexer, which throws on a missing key.
/// </summary>
public class XmlSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
