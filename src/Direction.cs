namespace ChickenRoad.Const
{
    public enum Direction
    {
        Negative = -1,
        Zero = 0,
        Positive = 1
    }
}
