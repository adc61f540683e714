using System;

/// <summary>
/// Keeps the last max items added. Count is every item ever added, and index i is the (i + 1)th item added,
/// which can be read while it is still among the last max.
/// </summary>
public class CycleList<T>
{
    private T[] m_items;
    private int m_count = 0;

    public int Count { get { return m_count; } }

    public void Init(int max)
    {
        m_items = new T[max];
        m_count = 0;
    }

    public void Add(T item)
    {
        m_items[m_count % m_items.Length] = item;
        m_count++;
    }

    public T this[int index]
    {
        get
        {
            if (index < 0 || index >= m_count || index < m_count - m_items.Length)
            {
                throw new IndexOutOfRangeException("CycleList index = " + index + " count = " + m_count + " max = " + m_items.Length);
            }
            return m_items[index % m_items.Length];
        }
    }
}
