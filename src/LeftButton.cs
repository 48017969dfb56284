/// <summary>
/// Move button that exposes the last initialized copy through Instance.
/// </summary>
internal class LeftButton : MoveButton
{
    public static LeftButton Instance { get; private set; }

    public override void Initialize()
    {
        base.Initialize();
        Instance = this;
    }
}
