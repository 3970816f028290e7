public enum PlayerPosition
{
    Start,
    CenterToStart,
    CenterToEnd,
    End
}
