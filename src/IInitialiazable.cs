/// <summary>
/// A part of a scene that SceneInitialiazer, or the part that owns it, starts by calling Initialize.
/// </summary>
public interface IInitialiazable
{
    void Initialize();
}
