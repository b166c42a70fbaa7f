// Stand-in for Smooth.Pools.Pool<T> (Smooth.Foundations): a plain object pool with create/reset delegates, a prewarm size and a name.
using System;
using System.Collections.Generic;

namespace Smooth.Pools
{
    public class Pool<T>
    {
        public readonly string name;

        private readonly Func<T> create;
        private readonly Action<T> reset;
        private readonly int size;
        private readonly Stack<T> values = new Stack<T>();

        public Pool(Func<T> create, Action<T> reset, int size, string name)
        {
            this.create = create;
            this.reset = reset;
            this.size = size;
            this.name = name;
        }

        public void ForcePrewarm()
        {
            while (values.Count < size)
            {
                T value = create();
                reset(value);
                values.Push(value);
            }
        }

        public T Borrow()
        {
            return values.Count > 0 ? values.Pop() : create();
        }

        public void Release(T value)
        {
            reset(value);
            values.Push(value);
        }
    }
}
