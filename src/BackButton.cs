/// <summary>
/// Move button that exposes the last initialized copy through Instance.
/// </summary>
internal class BackButton : MoveButton
{

    public static BackButton Instance { get; private set; }

    public override void Initialize()
    {
        base.Initialize();
        Instance = this;
    }
}
