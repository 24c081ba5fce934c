using System.Collections.Generic;

namespace PixelEngine
{
    /// <summary>
    /// Hands out released objects again before it makes new ones.
    /// </summary>
    public class PixPool<T> where T : new()
    {
        private Stack<T> free = new Stack<T>();

        public T ObtainObject()
        {
            return free.Count > 0 ? free.Pop() : new T();
        }

        public void ReleaseObject(T obj)
        {
            free.Push(obj);
        }
    }
}
