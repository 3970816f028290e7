namespace ChickenRoad.Utils
{
    /// <summary>
    /// Walks an array item by item, wrapping from the last back to the first.
    /// </summary>
    public class CycledArray<T>
    {
        private T[] _items;

        public CycledArray(T[] items)
        {
            _items = items;
        }

        public int Index { get; private set; }

        public T current { get { return _items[Index]; } }

        public void next()
        {
            Index = (Index + 1) % _items.Length;
        }

        public void Reset()
        {
            Index = 0;
        }
    }
}
