/*
 * First-in first-out queue kept in a public List, which also allows reading any element by its
 * position without removing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AQueue<T>
{
    public List<T> elements;

    public AQueue()
    {
        elements = new List<T>();
    }

    public T this[int index]
    {
        get
        {
            return elements[index];
        }
    }

    public int Count
    {
        get
        {
            return elements.Count;
        }
    }

    //ENQUEUE
    public void Enqueue(T element)
    {
        elements.Add(element);
    }

    //DEQUEUE
    public T Dequeue()
    {
        // Throws on an empty queue. Removing index 0 shifts every remaining element down one
        // place, so the next call returns the following item.
        T element = elements[0];
        elements.RemoveAt(0);
        return element;
    }
}
