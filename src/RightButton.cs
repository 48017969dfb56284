/// <summary>
/// Move button that exposes the last initialized copy through Instance.
/// </summary>
internal class RightButton : MoveButton
{

    public static RightButton Instance { get; private set; }

    public override void Initialize()
    {
        base.Initialize();
        Instance = this;
    }
}
