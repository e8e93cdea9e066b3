/// <summary>
/// These are the keys a move row can name, with Fly parsed like the rest.
/// </summary>
public enum MyKeyCode
{
    A,
    D,
    W,
    S,
    J,
    K,
    U,
    I,
    LeftShift,
    Fly
}
