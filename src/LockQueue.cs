using System.Collections.Generic;

/// <summary>
/// A queue that several threads share.
/// </summary>
public class LockQueue<T>
{
    private Queue<T> m_queue = new Queue<T>();

    public int Count
    {
        get
        {
            lock (m_queue)
            {
                return m_queue.Count;
            }
        }
    }

    public void Enqueue(T item)
    {
        lock (m_queue)
        {
            m_queue.Enqueue(item);
        }
    }

    /// <summary>
    /// Takes every item out at once, in order.
    /// </summary>
    public List<T> DequeueList()
    {
        lock (m_queue)
        {
            List<T> list = new List<T>(m_queue);
            m_queue.Clear();
            return list;
        }
    }
}
